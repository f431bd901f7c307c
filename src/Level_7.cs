using UnityEngine;

public class Level_7 : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// A null Player reference in LevelManager throws here when the stage loads.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
