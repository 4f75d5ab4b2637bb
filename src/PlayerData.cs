using System;
using System.Collections.Generic;
using Tools;

/// <summary>
/// The player's save: created in LoadingMgr, filled from the saved file, then completed by InitData.
/// Written whole as JSON by SaveData.
/// </summary>
[Serializable]
public class PlayerData
{
    public decimal nOwnMoney;
    public int iOwnDiamond;
    public decimal iOwnDaiBi;
    public int iPlayerLv;
    public int iPlayerExp;
    public int iMapLevel;
    public int iCurUsedCarId;                   //the car raced
    public int iMaxLockedCarId;                 //highest car unlocked
    public GuideEnum iGuideId;                  //tutorial step

    public int[] curItemCarId;                  //car id per garage slot, -1 empty
    public int[] buyCarsNum;                    //times bought, by car id - 1
    public Dictionary<int, int> buyItemDic;     //shop item id -> times bought
    public List<CacheCarData> CacheCarDataList; //cars waiting for a free slot
    public Dictionary<int, TaskProgressInfo> TaskInfoDic;
    public DateTime everyDayTask;               //day the daily tasks were last reset

    public SpeedUp speedUp;                     //doubled income
    public float Money5Time;                    //seconds of fivefold income left
    public float FreeBonusTime;                 //seconds until the air drop shows
    public float ShowFreeBonusTime;             //seconds the air drop stays
    public float fFreeGetCarTime;               //free car cooldown
    public float SpinFreeTime;                  //seconds until the next free spin
    public int SpinRewardNum;                   //free spins left
    public DateTime LastOffLineTime;
    public long LastFreeUpgrade;                //ticks of the last free upgrade, 0 none
    public int signInDays;                      //days signed in this cycle
    public DateTime signInTime;
    public int FreeGetCoinNum;                  //free coin claims today
    public int FreeGetCoinTime;                 //day number of the last claim
    public int MapFailCount;                    //fails on this level
    public int AdvScore;                        //score toward a full-screen ad

    public bool PlaySound;
    public bool IsShake;
    public bool IsShowAds;                      //true once the no-ads purchase is made
    public bool isAppraise;
    public bool isShowAirDrop;
    public bool FirstStartLoadingOpen;
    public bool FirstEnterGameOpen;

    /// <summary>
    /// Score at which ChangeAdvScore shows a full-screen ad: a won race adds 5, a lost one 1.
    /// </summary>
    private const int AdvScoreMax = 10;

    /// <summary>
    /// Seconds of doubled income left, as the speed page shows it; counts down with speedUp.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public float SpeedUpTime
    {
        get { return speedUp == null ? 0 : speedUp.durationTime; }
    }

    /// <summary>
    /// A save that has no garage yet is a new player, who gets the start values. A loaded save
    /// only gets what it lacks.
    /// </summary>
    public void InitData()
    {
        if (curItemCarId == null)
        {
            nOwnMoney = 1000;
            iOwnDiamond = 20;
            iPlayerLv = 1;
            iMapLevel = 1;
            iCurUsedCarId = 1;
            iMaxLockedCarId = 1;
            iGuideId = GuideEnum.Guide01;

            // As many slots as the highest level has, with one car 1 in the first, so the
            // tutorial's first buy makes a pair to merge.
            int maxSlot = 0;
            foreach (var desc in Game.TableMgr.GetInstance().GetUserLevelDataDescList())
            {
                maxSlot = Math.Max(maxSlot, desc.max_plane);
            }
            curItemCarId = new int[maxSlot];
            for (int i = 0; i < curItemCarId.Length; i++)
            {
                curItemCarId[i] = -1;
            }
            curItemCarId[0] = 1;

            FreeBonusTime = GameDefine.FreeBonusTime;
            SpinRewardNum = GameDefine.SPIN_MaxTimes;
            SpinFreeTime = 0;   // spins are full, so no refill timer runs
            LastOffLineTime = DateTime.Now;
            PlaySound = true;
            IsShake = true;
        }
        if (buyCarsNum == null)
        {
            buyCarsNum = new int[GameDefine.MaxCarLevel];
        }
        if (buyItemDic == null)
        {
            buyItemDic = new Dictionary<int, int>();
        }
        if (CacheCarDataList == null)
        {
            CacheCarDataList = new List<CacheCarData>();
        }
        if (TaskInfoDic == null)
        {
            TaskInfoDic = new Dictionary<int, TaskProgressInfo>();
        }
        if (speedUp == null)
        {
            speedUp = new SpeedUp(1, 0);
        }
    }

    public void SaveData()
    {
        StorageTool.SaveClassToLocal<PlayerData>(this);
    }

    public void ChangeMoney(decimal num)
    {
        decimal old = nOwnMoney;
        nOwnMoney += num;
        EventManager.Trigger<decimal, decimal>(EventEnum.RefreshOwnMoneyText, old, num);
    }

    public void ConsumeMoney(decimal num)
    {
        decimal old = nOwnMoney;
        nOwnMoney -= num;
        EventManager.Trigger<decimal, decimal>(EventEnum.RefreshOwnMoneyText, old, -num);
    }

    public bool JudgeMoneyIsFull(decimal num)
    {
        return nOwnMoney >= num;
    }

    public void ChangeDiamond(int num)
    {
        iOwnDiamond += num;
        EventManager.Trigger(EventEnum.RefreshDiamondText);
    }

    public void ConsumeDiamond(int num)
    {
        iOwnDiamond -= num;
        EventManager.Trigger(EventEnum.RefreshDiamondText);
    }

    public bool JudgeDiamondIsFull(int num)
    {
        return iOwnDiamond >= num;
    }

    public void ChangeDaiBi(decimal num)
    {
        iOwnDaiBi += num;
    }

    /// <summary>
    /// Adds seconds of doubled income; a running speed-up is extended.
    /// </summary>
    public void ChangeSpeedUp(int seconds)
    {
        speedUp.Add(2, seconds);
        EventManager.Trigger(EventEnum.StartSpeedUp);
    }

    /// <summary>
    /// Called after every race, won or lost. UIEndFight has already raised the level on a win, so
    /// this only saves.
    /// </summary>
    public void ChangeMapLevelComplete()
    {
        SaveData();
    }

    /// <summary>
    /// Adds to the ad score; once it reaches AdvScoreMax a full-screen ad plays (unless ads were
    /// bought off) and the score starts again. onEnd runs once, after the ad when one plays.
    /// </summary>
    public void ChangeAdvScore(int score, Action onEnd)
    {
        AdvScore += score;
        if (AdvScore >= AdvScoreMax && !IsShowAds)
        {
            AdvScore = 0;
            ThirdPartMgr.GetInstance().ShowInterstitialAd(onEnd);
        }
        else if (onEnd != null)
        {
            onEnd();
        }
    }
}
