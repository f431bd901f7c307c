// Stand-in for PlayerPrefsX, the PlayerPrefs extension: a bool is kept through PlayerPrefs as 1 or 0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }
}
