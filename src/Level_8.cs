using UnityEngine;

public class Level_8 : MonoBehaviour {
	public GameObject TypingHero;
	// Use this for initialization
	void Start () {
		// If several objects carry the GameController tag, any one may be used.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
