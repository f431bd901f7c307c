/*
 * Holds the background music object as one serializable field.
 */
using UnityEngine;

[System.Serializable]
public class SFX_Objects {
	public GameObject Background_SFX;
}
