/*
 * Starts Umeng analytics with the configured app key and channel, with logging on only in debug
 * builds. Awake keeps the first instance across scene loads and destroys any duplicate.
 */
using UnityEngine;

public class UI_Umeng : Singleton<UI_Umeng>
{    
    public string umengId;
    public string channelName;//渠道名
    // Use this for initialization

    private void Awake()
    {
        if (Instance.gameObject != gameObject)
        {
            DestroyObject(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    public void Start ()
	{
        Debug.Log("UI_Umeng");
        Umeng.Analytics.StartWithAppKeyAndChannelId(umengId, channelName);
        Umeng.Analytics.SetLogEnabled(Debug.isDebugBuild);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
