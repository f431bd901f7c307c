/*
 * Once its level object runs Start, turns on the Player that LevelManager holds, found by tag.
 */
using UnityEngine;

public class Level_One : MonoBehaviour {
	public GameObject TypingHero;
	// Use this for initialization
	void Start () {
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
	}
}
