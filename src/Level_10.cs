using UnityEngine;

public class Level_10 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Needs a GameController-tagged object holding a LevelManager, or Start throws.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
