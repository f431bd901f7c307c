using UnityEngine;

public class Gm : MonoBehaviour {
	public static Gm G_instance;
	public int level;
	public int[] Time;

	// The first one carries the chosen level across scene loads; a later copy removes itself.
	void Awake () {
		if (G_instance != null) {
			Destroy (gameObject);
			return;
		}
		G_instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
