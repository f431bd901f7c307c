using UnityEngine;

public class Level_4 : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
		// Find skips inactive objects, so the Dialogue box must be active here.
		GameObject.Find("Dialogue").SendMessage("PrintMessage","You have to find you friend he is somewhere near");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
