using UnityEngine;

public class Level_9 : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// This stage shows no mission message; it only switches the player on.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
