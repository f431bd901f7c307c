using UnityEngine;

public class Fader : MonoBehaviour {
	public static Fader Instance;
	float target;
	float speed;

	void Awake () {
		Instance = this;
	}

	// Covers the screen over the given seconds.
	public void FadeIn (float seconds) {
		Fade (1, seconds);
	}

	// Uncovers the screen over the given seconds.
	public void FadeOut (float seconds) {
		Fade (0, seconds);
	}

	void Fade (float alpha, float seconds) {
		target = alpha;
		if (seconds > 0)
			speed = 1 / seconds;
		else
			GetComponent<CanvasGroup> ().alpha = alpha;
	}

	void Update () {
		GetComponent<CanvasGroup> ().alpha = Mathf.MoveTowards (GetComponent<CanvasGroup> ().alpha, target, speed * Time.deltaTime);
	}
}
