/*
 * Runs a three-lock alignment puzzle where one lock shows at a time and checkPosition tests
 * whether the given lock sits within 65 units of vertical centre. A hit lights the current glow
 * and shows the next lock, while a miss after the first lock is hidden steps back one. Once three
 * locks match, the door opens.
 */
using UnityEngine;
using DG.Tweening;

public class securitymatcher : MonoBehaviour {
	public GameObject WhichDoor;
	public GameObject WHichLock;
	public GameObject[] Locks;
	public GameObject[] Glows;
	private int counter;

	void Start () {
		Locks [counter].SetActive (true);
	}

	void Update () {

	}
	public void Matched(GameObject passedScript)
	{
		passedScript.GetComponent<SecutiySystem> ().Animator.enabled = true;
	}
	public void checkPosition (int locker) {
Debug.Log (Locks [locker].GetComponent<RectTransform> ().localPosition.y);
		if (Locks[locker].GetComponent<RectTransform>().localPosition.y > -65 && Locks[locker].GetComponent<RectTransform>().localPosition.y < 65 ) {
			Locks [counter].SetActive (false);
Glows[counter].SetActive(true);
			counter++;
			if (counter < 3) {
				Locks [counter].SetActive (true);
			}
		}
		else if (!Locks [0].activeInHierarchy) {
			Locks [counter].SetActive (false);
			Glows [counter].SetActive (false);
			counter--;
			Locks [counter].SetActive (true);
			Glows [counter].SetActive (true);
		}
		// Counter reaches 3 only after the third hit; the reset hides this puzzle and leaves lock
		// 0 showing with every glow off for reuse.
		if (counter == 3) {
GameObject.Find("DoorOpen").GetComponent<AudioSource>().Play();
			WhichDoor.GetComponent<Animator> ().enabled = true;
			gameObject.SetActive (false);
			transform.parent.gameObject.SetActive (false);
			WHichLock.SetActive (false);
			counter = 0;
			Locks [0].SetActive (true);
			Locks [1].SetActive (false);
			Locks [2].SetActive (false);
			for (int i = 0; i < 3; i++) {
				Glows [i].SetActive (false);
			}
		}
	}
}
