/// <summary>
/// Tutorial steps in play order; code compares them with &lt;.
/// </summary>
public enum GuideEnum
{
    Guide01,
    Guide02,
    Guide03,
    Guide04,
    Guide_Main_Ready,
    Complete,
}

public enum MoneyType
{
    Money,
    Diamond,
}

public enum CarBoxType
{
    Type01,
    Type02,
    Type03,
}

public enum CarState
{
    Invalid,
    Move,
    DriftLeft,
    DriftRight,
    Fly,
    Finish,
    Die,
}

public enum CarWheelType
{
    Left,
    Right,
}

/// <summary>
/// GridDesc.dir.
/// </summary>
public enum E_MapGridDir
{
    Auto = 0,
    Forward = 1,
    Right = 2,
    ForwardOrB = 3,
}

/// <summary>
/// GridDesc.align.
/// </summary>
public enum E_MapGridAligne
{
    Left = 0,
    Right = 1,
}

/// <summary>
/// RoadModelDesc.type.
/// </summary>
public enum RoadEndPointEnum
{
    Right = 0,
    Lift = 1,
}

public enum ShopLockEnum
{
    Coin,
    Diamond,
    UnLock,
}

/// <summary>
/// ItemDesc.type: 1 raises income (a gain card), 2 lowers car prices (a discount card).
/// </summary>
public enum ShopItemEffectType
{
    Add = 1,
    Discount = 2,
}

/// <summary>
/// HintDesc.type of a spin prize.
/// </summary>
public enum SpinTypeEnum
{
    Time = 1,
    Box = 2,
    Speed = 3,
    Reward = 4,
    Diamond = 5,
}

/// <summary>
/// TaskDesc.task_type. Invalid and All are one value: any type.
/// </summary>
public enum TaskTypeEnum
{
    Invalid = 0,
    EveryDay = 1,
    Achievement = 2,
    All = Invalid,
}

/// <summary>
/// TaskDesc.task_subtype; subtype 2 is watching a rewarded ad (counted by the ad classes).
/// </summary>
public enum TaskSubTypeEnum
{
    Merge = 1,
}

public enum TTAdsLoadType
{
    UnLoad,
    StartLoad,
    Loaded,
}

/// <summary>
/// The diamond packs equal their diamond counts; the other products lie outside 30..5700.
/// </summary>
public enum PayItemType
{
    Coin30 = 30,
    Coin180 = 180,
    Coin420 = 420,
    Coin960 = 960,
    Coin2250 = 2250,
    Coin5700 = 5700,
    OffAds,
    Buff,
    Invail,
}

// PayItemType stays global because ThirdPartPay, GameInit and UIDiamondShopMgr name it without
// `using GamePayEnum;`; LoadingMgr's using only needs the namespace to exist.
namespace GamePayEnum
{
}

public enum LocalAreaType
{
    China,
    Overseas,
}

/// <summary>
/// Analytics event names, sent as their ToString().
/// </summary>
public enum ThirdPartEventType
{
    Charge,
    Offline,
    Start_Loading,
    TimeItem,
    buy_discount_card,
    buy_gaincard,
    diamond_airdrop,
    diamond_speedup,
    diamond_wheel,
    enter_game,
    exchange_num,
    finish_guide,
    finish_map,
    first_enter_game,
    first_start_loading,
    free_airdrop_csj,
    free_car_csj,
    free_car_levelup_diamond,
    free_car_levelup_watch_csj,
    free_speed_up_csj,
    free_wheel_csj,
    levelup_video_csj,
    offline_money_csj,
    resurgence_num_csj,
    sign_video_csj,
    unlock_new_car,
    unlock_new_car_award_csj,
    watch_video_win,
    watch_video_win_csj,
}

/// <summary>
/// SoundDesc.eType. Global, so it wins over UnityEngine.AudioType in files that use UnityEngine.
/// </summary>
public enum AudioType
{
    umenucl01,
    BuyCar,
    Merge,
    GetAward,
    level_up,
    Start01,
    Car01,
    Drift01,
    Lose01,
    Victory01,
}

/// <summary>
/// Language table keys.
/// </summary>
public static class ELanguageType
{
    public const string CarGood = "CarGood";
    public const string CarOperate = "CarOperate";
    public const string DiamondUnEnoug = "DiamondUnEnoug";
    public const string Discount = "Discount";
    public const string Garage = "Garage";
    public const string GarageFull = "GarageFull";
    public const string Other = "Other";
    public const string Settings = "Settings";
    public const string Shop = "Shop";
    public const string composeLocked = "composeLocked";
    public const string curUse = "curUse";
    public const string mianfei = "mianfei";
    public const string select = "select";
    public const string selectCar = "selectCar";
    public const string sound = "sound";
    public const string unLock = "unLock";
}
