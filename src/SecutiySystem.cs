/*
 * Shows a hacking panel while an object tagged Player stays in this trigger. It tells the
 * securitymatcher on the panel's second child which Animator's object is the door and which object
 * is the lock. Leaving the trigger hides that child, then the panel.
 */
using UnityEngine;
using SWS;
public class SecutiySystem : MonoBehaviour {
    public Animator Animator;
    public GameObject Hack;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter(Collider Player)
    {
        if (Player.tag == "Player")
        {
            Hack.SetActive(true);
            Hack.transform.GetChild(1).GetComponent<securitymatcher>().WhichDoor = Animator.gameObject;
            Hack.transform.GetChild(1).GetComponent<securitymatcher>().WHichLock = gameObject;

        }

    }

    void OnTriggerExit(Collider Player)
    {
        if (Player.tag == "Player")
        {
            if(Hack.transform.GetChild(1).gameObject.activeInHierarchy)
                Hack.transform.GetChild(1).gameObject.SetActive(false);
            
            Hack.SetActive(false);
        }
    }
}
