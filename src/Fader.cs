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
		speed = seconds > 0 ? 1 / seconds : 0;
		if (seconds <= 0)
			GetComponent<CanvasGroup> ().alpha = alpha;
	}

	void Update () {
		GetComponent<CanvasGroup> ().alpha = Mathf.MoveTowards (GetComponent<CanvasGroup> ().alpha, target, speed * Time.deltaTime);
	}
}
