using UnityEngine;

public class Level_3 : MonoBehaviour {
	public GameObject TypingHero;
	// Use this for initialization
	void Start () {
		// Start runs once on load; an untagged or missing GameController throws here.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
