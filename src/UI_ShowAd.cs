/*
 * A persistent singleton that drives native ads through the current Android activity by calling
 * its LoadMyNativeAd, ShowMyNativeAd and HideAllAds methods. LoadNShow loads an ad and then
 * schedules Invoke_ShowNativeAd. The ad is shown only if isShowNative is on and at least 60
 * seconds have passed since the last shown ad. When a delay is requested, the time stored in
 * strDateTime must also have passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UI_ShowAd : Singleton<UI_ShowAd>
{
    public bool isShowNative = true;//Native开关
    public bool isShowInterstitial = true;//Interstitial开关(失效)
    public bool isVideoAd;//是否为观看广告



    AndroidJavaObject ajc;

    private string strDateTime = "2019-10-16 18:00:00";//弹出广告的时间
    public bool NextAdDelay;//下一次弹窗的广告是否延时播放

    private DateTime lastTimeInterval; //上一个弹窗的时间
    void Awake()
    {
        if (Instance.gameObject != this.gameObject)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    //隐藏Native
    public void HideNative()
    {

        // Each call fetches the activity again before calling into Java, and these calls only work
        // on an Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajc.Call("HideAllAds");
    }
    //加载Native
    void LoadNative()
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajc.Call("LoadMyNativeAd");
    }
    //显示Native
    void ShowNative()
    {
        if (!isShowNative)
        {
            Debug.Log("已禁止广告");
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajc.Call("ShowMyNativeAd");
    }

    //广告弹窗的时间间隔
    void ShowNativeInterval(bool isDelay,float seconds)
    {
        if (!isShowNative)
        {
            Debug.Log("已禁止广告");
            return;
        }

        // MinValue means no ad has been shown yet, so the first request skips the interval check.
        // For example, an ad shown 45 seconds ago blocks a request with seconds set to 60.
        if (lastTimeInterval != DateTime.MinValue)
        {
            TimeSpan sp = DateTime.Now - lastTimeInterval;
            if (sp.TotalSeconds <= seconds)
                return;
        }

        Debug.Log("这里弹出广告");
        if (isDelay)
        {
            // Convert.ToDateTime parses the stored text using the current culture. A result above
            // zero means that moment is still in the future.
            DateTime dateTime = Convert.ToDateTime(strDateTime);
            int result = DateTime.Compare(dateTime, DateTime.Now);
            if (result > 0)
                return;
        }

        //弹插屏广告(好文字弹广告,形状弹广告)
        Debug.Log("弹插屏");
        ShowNative();
        // The timestamp is set only when an ad is actually shown, so rejected requests do not
        // restart the interval.
        lastTimeInterval = DateTime.Now;
    }


    public void LoadNShow(bool nextAdDelay=false )
    {
        NextAdDelay = nextAdDelay;
        LoadNative();
        // A zero-delay Invoke runs the show later, not inside this call, after the load request
        // has been issued.
        Invoke("Invoke_ShowNativeAd", 0.0f);
    }



    
	public void Invoke_ShowNativeAd()
	{
		ShowNativeInterval(NextAdDelay,60);
	}


}
