/*
 * Groups the timer text and the failed, complete and loading panels into one serializable field.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Game_Dialogues {
	public Text Timer_txt;
	public GameObject LevelFailed;
	public GameObject LevelComplete;
	public GameObject LoadingScreen;
}
