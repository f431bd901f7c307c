/*
 * Ends a level when an object tagged Player enters this trigger. It hides the arrow and controls,
 * sends CancelMyInvokes to the GameController object, disables the player's capsule collider and
 * starts the closing coroutine. That coroutine fades, switches on this object's Camera, and hides
 * the toggle and minimap. It then picks a closing line and scene actions by Gm.G_instance.level
 * and passes the line to the Dialogue object. After a final wait it hides the camera and sends
 * LevelComplete to the GameController.
 */
using UnityEngine;
using System.Collections;

public class FinalDestination : MonoBehaviour {

    public GameObject Player,Camera,Arrow;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider C)
    {
        if (C.tag == "Player")
        {
            Arrow.SetActive(false);
            // Setting the CanvasGroup alpha to 0 hides the controls without deactivating their
            // object.
            GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Controls.GetComponent<CanvasGroup>().alpha = 0;
            GameObject.FindGameObjectWithTag("GameController").SendMessage("CancelMyInvokes");
            Player.GetComponent<CapsuleCollider>().enabled = false;
            StartCoroutine(LevelCompleteDialogue());
        }
    
    }

    IEnumerator LevelCompleteDialogue()
    {
        // The view changes below happen only after FadeIn is called and 1 s has passed.
        Fader.Instance.FadeIn(1);
        yield return new WaitForSeconds(1);
        Fader.Instance.FadeOut(1);
        // GetChild(1) depends on the child order under this object, so reordering children in the
        // scene changes what gets hidden.
        transform.GetChild(1).gameObject.SetActive(false);
        Camera.SetActive(true);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Toggle.gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("MiniMap").SetActive(false);

        // Level numbers are zero-based here, so case 2 uses the object named Level-3. Those cases
        // show a TypingHero and hide the Player before printing. Any level outside 0 to 9 prints
        // an empty string.
        switch (Gm.G_instance.level)
        {
            case 0: sendMessage("So this facility was built to perform terrorism activities");
                GameObject.Find("Level-1").GetComponent<Level_One>().TypingHero.SetActive(true);
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(false);

                break;
            case 1: sendMessage("That was tough but i made it inside.");
                break;
            case 2: GameObject.Find("Level-3").GetComponent<Level_3>().TypingHero.SetActive(true);
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(false);
                sendMessage("yes, We found the intel about the terrorist named jack.");
                break;
            case 3: GameObject.FindGameObjectWithTag("Survivor").GetComponent<Animator>().SetBool("Talk",true);
                sendMessage("Thank you for saving my life, they were going to kill me.");
                break;
            case 4: GameObject.Find("Level-5").GetComponent<Level_5>().TypingHero.SetActive(true);
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(false);
                sendMessage("I killed all the enemies comming in my way now i can move on.");
                break;
            case 5: GameObject.FindGameObjectWithTag("Survivor").GetComponent<Animator>().SetBool("Talk", true);
                sendMessage("Thank you for saving my life, i thought no one comming to rescue me.");
                break;
                case 6: GameObject.FindGameObjectWithTag("Survivor").GetComponent<Animator>().Play("Terrified");
                sendMessage("Ok, please dont't hurt me i will tell you everything.");
                break;
                case 7: GameObject.FindGameObjectWithTag("Survivor").GetComponent<Animator>().SetBool("Die",true);
                GameObject.Find("Level-8").GetComponent<Level_8>().TypingHero.SetActive(true);
                GameObject.Find("Level-8").GetComponent<Level_8>().TypingHero.GetComponent<Animator>().SetBool("SingleShot",true);
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(false);
                sendMessage("It's over for you now. you have cause so much trouble.");
                break;
            case 8: GameObject.FindGameObjectWithTag("Survivor").GetComponent<Animator>().SetBool("Talk", true);
                sendMessage("You must hurry,reinforcement has arrived .");
                break;
            case 9: GameObject.FindGameObjectWithTag("Survivor").GetComponent<Animator>().SetBool("Talk", true);
                sendMessage("You finally made it in time get on board and leave this facility once and for all.");
                // Level 9 waits 6 s, fades, enables splineMove on Level-10's first child and shows
                // that child's tenth child. Counting the shared 7 s wait, about 1 + 6 + 1 + 10 + 7
                // = 25 s pass before LevelComplete.
                yield return new WaitForSeconds(6);
                Fader.Instance.FadeIn(1);
                yield return new WaitForSeconds(1);
                Fader.Instance.FadeOut(0);
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().Player.SetActive(false);
                GameObject.Find("Level-10").transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
                GameObject.Find("Level-10").transform.GetChild(0).GetChild(9).gameObject.SetActive(true);
                yield return new WaitForSeconds(10);
                break;
            default : sendMessage(string.Empty);
                break;
        
        
        }
        // This 7 s wait follows every case before the camera is hidden and LevelComplete is sent.
        yield return new WaitForSeconds(7);
        Camera.SetActive(false);
        GameObject.FindGameObjectWithTag("GameController").SendMessage("LevelComplete");
        
    }

    /// <summary>
    /// SendMessage looks up PrintMessage by name at runtime, so renaming it or the Dialogue object
    /// breaks this link without a compile error.
    /// </summary>
    void sendMessage(string Message)
    {
        GameObject.Find("Dialogue").SendMessage("PrintMessage", Message);
    }
}
