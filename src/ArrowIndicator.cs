using UnityEngine;

public class ArrowIndicator : MonoBehaviour {
    public float Up;
    public float down;
    float movement = 0.5f;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Flips direction once past Up or down; 0.5 * 3 moves 1.5 units per second.
        if (transform.localPosition.y > Up)
            movement = -0.5f;
        else if (transform.localPosition.y < down)
            movement = 0.5f;
        transform.Translate(new Vector3(0, movement, 0) * (3 * Time.deltaTime), Space.World);
	}
}
