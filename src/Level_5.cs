using UnityEngine;

public class Level_5 : MonoBehaviour {
	public GameObject TypingHero;
	
	// Use this for initialization
	void Start () {
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
		// SendMessage needs a PrintMessage method on Dialogue, or Unity logs an error.
		GameObject.Find("Dialogue").SendMessage("PrintMessage","Get furthur inside the facility and kill all the enemies.");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
