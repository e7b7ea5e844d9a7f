using UnityEngine;

public class UI_UmengEndLevel : MonoBehaviour
{
    public string levelName;
	// Use this for initialization
	void Start () {
        // Reports the level as finished when this object starts.
        Umeng.GA.FinishLevel(levelName);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
