/*
 * Boots the game as a persistent Unity object. Awake closes the loading page and publishes g_Init.
 * Start then sets up sound, the map, the starting car, tasks and spin timing, and shows the main
 * page. Every frame, Update either drives the main page or keeps car earnings running, and it
 * counts down the timers stored in player data. On losing focus, pausing or quitting, the current
 * local time is saved as the offline time together with the player data.
 */
using UnityEngine;
using System;

public class GameInit : MonoBehaviour
{
	/// <summary>
	/// When set, InitData places an AI car at the map origin instead of creating the normal car.
	/// </summary>
	public bool isTest;

	public bool IsPlay;

	/// <summary>
	/// Stays null until Awake runs on the first instance.
	/// </summary>
	public static GameInit g_Init = null;

	void Awake()
	{

		PageMgr.ClosePage<UILoading>();
		gameObject.name = "GameInit";
        g_Init = this;
    }

	// Use this for initialization
	void Start () {
		InitData();
		// Keeps this object and its per-frame timers alive across scene loads.
		DontDestroyOnLoad(gameObject);
		PageMgr.ShowPage<UIGameMain>();
	}

	void InitData()
	{
		SoundMgr.GetInstance().Init(transform);
	    // The map must exist before the cars, because the test branch asks the map for its origin
	    // vector.
	    NewMapRoad.Inst().CreateMap(0);
		if(isTest)
		{
			CarMgr.GetInstance().CreateAICar(NewMapRoad.Inst().GetOriginVector(),false,true);
		}else
		{
			CarMgr.GetInstance().CreateCar();
		}
		TaskMgr.GetInstance().Init();
		SpinMgr.RefreshTime();
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey( KeyCode.Escape))
		{
			Application.Quit();
		}
		float deltaTime = Time.deltaTime;

		// While the main page is inactive, earnings still accrue through PowerUpMgr, so time off
		// that page is not lost.
		if (UIGameMain.Instance != null) {
			if (UIGameMain.Instance.isActive) {
				UIGameMain.Instance.OnUpdate (deltaTime);
			} else {
				PowerUpMgr.RefreshAllCarEarnings (deltaTime);
			}
		}

		// Each timer only runs while positive and is clamped to zero once it crosses. For example,
		// 0.01 left with a 0.016 delta gives -0.006, which becomes 0, and the event fires exactly
		// once.
		if(Global.gPlayerData.fFreeGetCarTime>0)
		{
			Global.gPlayerData.fFreeGetCarTime-=deltaTime;
			if(Global.gPlayerData.fFreeGetCarTime<=0)
			{
                Global.gPlayerData.fFreeGetCarTime = 0;                
				EventManager.Trigger(EventEnum.RefreshShopRedPoint);
			}
		}
		if (Global.gPlayerData.FreeBonusTime > 0) {
			Global.gPlayerData.FreeBonusTime -= deltaTime;
			if (Global.gPlayerData.FreeBonusTime <= 0) {
				Global.gPlayerData.FreeBonusTime = 0;
				EventManager.Trigger (EventEnum.FreeBonusTime);
			}
		}
		if (Global.gPlayerData.Money5Time > 0) {
			Global.gPlayerData.Money5Time -= deltaTime;
			if (Global.gPlayerData.Money5Time <= 0) {
                Global.gPlayerData.Money5Time = 0;
				EventManager.Trigger (EventEnum.Refresh_5_SpeedUp);
			}
		}
		if (Global.gPlayerData.ShowFreeBonusTime > 0) {
			Global.gPlayerData.ShowFreeBonusTime -= deltaTime;
			if (Global.gPlayerData.ShowFreeBonusTime <= 0) {
                Global.gPlayerData.ShowFreeBonusTime = 0;
				EventManager.Trigger (EventEnum.ShowFreeBonusTime);
			}
		}

		if (Global.gPlayerData.speedUp != null && Global.gPlayerData.speedUp.durationTime > 0) {
			if (Global.gPlayerData.speedUp.durationTime > 0) {
				Global.gPlayerData.speedUp.durationTime -= deltaTime;
			}
			if (Global.gPlayerData.speedUp.durationTime <= 0) {
                Global.gPlayerData.speedUp.durationTime = 0;
				EventManager.Trigger (EventEnum.StopSpeedUp);
			}
		}
		// This timer is not clamped, so it stays negative after crossing, but the event still
		// fires only on the crossing frame.
		if(Global.gPlayerData.SpinFreeTime>0)
		{
			Global.gPlayerData.SpinFreeTime -=deltaTime;
			if (Global.gPlayerData.SpinFreeTime <= 0) {
				EventManager.Trigger (EventEnum.SpinTimeComplete);
			}
		}
	}

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            EventManager.Trigger(EventEnum.RefreshLineReward);
            AppLog.OnResume();
        }
        else
        {
            Global.gPlayerData.LastOffLineTime = System.DateTime.Now;
            Global.gPlayerData.SaveData();
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            EventManager.Trigger(EventEnum.RefreshLineReward);
            if (UIGameMain.Instance != null)
            {
                UIGameMain.Instance.m_MergeCarMgr.ResetDrag();
            }
        }
        else
        {
            // The report reads the merge manager's items, so it is only sent while the main page
            // exists.
            if (UIGameMain.Instance != null)
            {
                SendReportTurnTableLastTime();
            }

            Global.gPlayerData.LastOffLineTime = System.DateTime.Now;
            Global.gPlayerData.SaveData();
        }
    }
    void OnApplicationQuit()
    {
        Global.gPlayerData.LastOffLineTime = System.DateTime.Now;
        Global.gPlayerData.SaveData();
    }

	private void SendReportTurnTableLastTime()
	{
		// With SPIN_MaxTimes at 3 and one reward used, two remain, giving SpinFreeTime + 28800. If
		// all three are used, the result stays -1.
		int remainRewardNum = GameDefine.SPIN_MaxTimes - Global.gPlayerData.SpinRewardNum;
		float lastRestTime = -1;
		if (remainRewardNum > 0) {
			if (remainRewardNum == 1) {
				lastRestTime = Global.gPlayerData.SpinFreeTime;
			} else {
				lastRestTime = Global.gPlayerData.SpinFreeTime + (remainRewardNum - 1)*GameDefine.SPIN_MaxIntervalTimes;
			}
		}

		ThirdPartNotifacation.ReportTurnTableLastTime(lastRestTime, PowerUpMgr.getEarnings(UIGameMain.Instance.m_MergeCarMgr._arrayItem), null, null);
	}

    void onRestore( PayItemType arg1,UnityEngine.Purchasing.Product arg2)
    {
        if (arg1 == PayItemType.OffAds)
        {
            Global.gPlayerData.IsShowAds = true;
        }
    }
}
