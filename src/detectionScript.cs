/*
 * Every 0.1 seconds, checks the enemies tagged at start and tells each nearby one that has
 * detected this object to shoot at it.
 */
using UnityEngine;

public class detectionScript : MonoBehaviour {
public GameObject[] Enemies;
private Vector3 distance;
	// Use this for initialization
	void Start () {
		Enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		InvokeRepeating ("EnemyCheckers", 0f, 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void EnemyCheckers () {
		foreach (GameObject a in Enemies) {
			if (a != null) {
				// A squared distance under 100 means within 10 units; clearing detected afterward
				// makes each detection trigger one shot.
				if ((gameObject.transform.position - a.transform.position).sqrMagnitude < 100 && a.GetComponent<DeadlyEnemies> ().detected == true) {
					Debug.Log ("inside");
					a.SendMessage ("ShootThePlayer", gameObject);
					a.GetComponent<DeadlyEnemies> ().detected = false;
				}
			}
		}
	}
}
