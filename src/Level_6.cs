using UnityEngine;

public class Level_6 : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
		// The scene needs an active object named Dialogue, or this line throws.
		GameObject.Find("Dialogue").SendMessage("PrintMessage","Save your comrade before the enemies kill him");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
