using UnityEngine;


public class PlayerBullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider c)
    {

        // Hits on objects tagged Enemy are only logged.
        if (c.CompareTag("Enemy"))
        {
            Debug.Log("I hit enemy");
        }
    
    
    }
}
