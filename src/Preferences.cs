using UnityEngine;

public class Preferences {
	public static readonly Preferences Instance = new Preferences ();

	// 1 once "remove ads" is bought; nothing in these scripts buys it.
	public int RemoveAds {
		get { return PlayerPrefs.GetInt ("RemoveAds"); }
	}

	public int Level {
		get { return PlayerPrefs.GetInt ("Level"); }
		set { PlayerPrefs.SetInt ("Level", value); }
	}
}
