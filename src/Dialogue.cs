using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Dialogue : MonoBehaviour {
public float speed;
	// Use this for initialization
    void Start()
    {
        // Scene 1 types at 0.03 s per character; every other scene at 0.08 s.
        if (Application.loadedLevel == 1)
            speed = 0.03f;
        else
            speed = 0.08f;
    
    }

    /// <summary>
    /// Reached by name through SendMessage from FinalDestination, so renaming it breaks that call.
    /// </summary>
    IEnumerator PrintMessage(string dialogue)
    {

        if (GetComponent<Text>().text != null)
        {
            yield return new WaitForSeconds(0.3f);
            GetComponent<Text>().text = null;
        }
        char[] str = dialogue.ToCharArray();

        for (int i = 0; i < str.Length; i++)
        {
            yield return new WaitForSeconds(speed);
            GetComponent<Text>().text += str[i];
        }
        // In scene 2 the line fades out in 0.1 alpha steps every 0.05 s, about 0.45 s from full, then
        // alpha and text reset.
        if(Application.loadedLevel == 2)
        {
            while (GetComponent<Text>().color.a > 0.1f){
                yield return new WaitForSeconds(0.05f);
            GetComponent<Text>().color = new Color(1, 1, 1, GetComponent<Text>().color.a - 0.1f);
            }
            GetComponent<Text>().color = new Color(1, 1, 1, 1);
            GetComponent<Text>().text = null;
             
        }
    
    
    
    }
    void Update()
    {
    
    
    
    }
	
}
