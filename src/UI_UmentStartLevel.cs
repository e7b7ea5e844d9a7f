using UnityEngine;

public class UI_UmentStartLevel : MonoBehaviour
{   
    public string levelName;
	// Use this for initialization
	void Start ()
    {       
        // Reports the level as started when this object starts.
        Umeng.GA.StartLevel(levelName);
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
