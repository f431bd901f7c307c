/*
 * Turns a path-following enemy into a stationary shooter. ShootThePlayer stops and disables its
 * splineMove, plays a firing animation and stores the target. It then schedules ShootHero every 2
 * s and LookatPlayer every 0.4 s, both starting at once.
 */
using UnityEngine;
using SWS;
public class DeadlyEnemies : MonoBehaviour {
    GameObject Hero;
    public GameObject Bullet;
    public GameObject Muzzle;
    public bool detected = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Shoots the player 
    /// </summary>
    /// <param name="Player">Player.</param>
    public void ShootThePlayer(GameObject Player)
    {
        GetComponent<splineMove>().Stop();
        GetComponent<splineMove>().enabled = false;
        GetComponent<Animation>().Play("stand_Fshot");
        Hero = Player;
        InvokeRepeating("ShootHero",0,2f);
        InvokeRepeating("LookatPlayer",0f,0.4f);
    }

    public void LookatPlayer()
    {
        // Once the target is inactive in the hierarchy, CancelInvoke stops both repeating calls,
        // so the firing stops too.
        if(Hero.activeInHierarchy)
          transform.LookAt(Hero.transform);
        else
            CancelInvoke();

    }

    public  void ShootHero()
    {
        Instantiate(Bullet, Muzzle.transform.position, Muzzle.transform.rotation);
    }
}
