/*
 * Registers one notification component on a given GameObject and parses a region lookup reply.
 * RegNotification adds the component once, and later calls only log a warning. When the reply text
 * mentions country, OnHttpBack stores 中国 or 其他 in StorageTool.g_Country and then starts ads
 * through LoadingMgr.InitAds. The report method, Start and Update have empty bodies.
 */
using UnityEngine;
using System;
using PushNotifications;
using Tools;
using Utils;

public class ThirdPartNotifacation : MonoBehaviour
{
    const string m_cfg_TestTokenUrl = "https://test-fb-mini.studio.example/miniGameFB/option.do";
    const string m_cfg_TokenUrl = "https://fb-mini.studio.example/miniGameFB/option.do";
    const string m_cfg_CNTokenUrl = "https://appgame.studio.example/miniGameFB/option.do"; 
    const string m_cfg_TestCNTokenUrl = "https://test-appgame.studio.example/miniGameFB/option.do";

    static string cfg_TokenUrl;
     static ThirdPartNotifacation g_Notice= null;
    public static void RegNotification(Transform trans = null)
    {
        if (g_Notice != null)
        {
            Debug.LogWarning("已经注册过了");
            return;
        }
        // A null transform leaves g_Notice null, so a later call with a transform can still
        // register.
        if (trans != null)
        {
            g_Notice = trans.gameObject.AddMissingComponent<ThirdPartNotifacation>();
        }
    }
    struct SendLogOutDesc
    {
        public string opType;
        public string sync;
        public string playerID;
        public string score;
        public string delayTime;
        public string GameID;
        public string gains;
        public string currentTime;
    }

    public static void ReportTurnTableLastTime(float fLastTime, decimal gains,System.Action<WWW> SuccessCallback = null, System.Action<string> ErrorCallBack = null)
    {
    }

    private static void OnHttpBack(WWW www)
    {
        // These are plain substring checks on the raw text: any reply containing country and 中国
        // anywhere is treated as China. A reply without country changes nothing and skips InitAds,
        // but is still logged.
        if (www.text.Contains("country"))
        {
            if (www.text.Contains("中国"))
            {
                StorageTool.g_Country = "中国";
            }
            else
            {
                StorageTool.g_Country = "其他";
            }
            LoadingMgr.InitAds();
        }
        Debug.Log("Http Back:" + www.text);
    }

    private static void OnHttpFail(string error)
    {
        Debug.Log("Http fail" + error);
    }

    //////////////////////////////////////////
    /* token 相关代码*/
    //////////////////////////////////////////

    struct SendTokenDesc
    {
        public string opType;
        public string sync;
        public string playerID;
        public string playerName;
        public string gameID;
        public string os;
        public string device;
        public string token;
    }

    bool isRecivingNotification;
    bool tokenSent = true;
    void Start()
    {


    }

    void Update()
    {

    }
}
