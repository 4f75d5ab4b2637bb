/*
 * Gathers the game's tuning values in one class. isNetAvail reads the platform's reachability
 * state on every access. The other members are numbers and a grid name that code elsewhere reads
 * through the class name. Const members are compiled into each caller as fixed values, while the
 * static fields can be reassigned at run time and every reader then sees the new value.
 */
using UnityEngine;
public class GameDefine
{
    public static bool isNetAvail
    {
        // Any state other than NotReachable, whether carrier data or a local network, counts as
        // available. It only reports reachability, so a request can still fail when this returns
        // true.
        get { return Application.internetReachability != NetworkReachability.NotReachable ; }
    }

    public static float FinalGridMinWidth = 20;
	public static float FinalGridWidthRate = 1.5f;       //新中间矿最终宽度的比例值
    public static float OriginLength = -14f;                //起点长度

    public const float Drift_Effect_Enable_Sin = 0.05f;
	public const int Resurgence_Offset = 1;				        //复活偏移
    public const int Resurgence_Right_Length = 72;		        //棋盘复活时候右边本来有的长度
	public const int Resurgence_Right_Width_Min = 8;	        //复活时候右边格子的最小宽度  因为是满满的 所以这里设为8
    public const float Resurgence_Left_Length = 36;		        //复活时候左边预留的长度
    public const int Resurgence_Start_Level = 15;		        //复活能力开启的时候
    public const int Resurgence_Start_Rate = 40;		        //复活时候新矿的概率为40%

    public static int ShowAdvLevel = 10000;			        //右上角看广告领一个15级的开启等级
	public static float FreeGetCarTime = 300f;		        //免费获得新车时间  秒
    public static float FreeBonusTime = 300f;			        //免费领取奖励的时间
    public static int ShowFreeFounsTime = 30;			        //免费奖金在RoadItem上显示的倒计时秒数值
    public static int BuySpeedDiamond = 3;			        //3钻加速优化赏金
    public static int ShowUpLevelPanelNeedLv = 1;		        //升级显示的界面需要的级别
    public static int BuyFreeFounsDiamond = 3;
    public static int ShowNewCarEffectLevel = 5;		        //新车出现的特效需要的等级数
    public static int ShowNewCarEffectTime = 30;		        //新车出现的时候椒图特效的持续时间，超过这个时间却没有放置则消失
    public static int FreeUpGradeCarDiamond = 3;		        //免费领取升级奖励时候看广告升级的
    public static float FreeUpGradeGunTime = 300;                   //免费升车的时间
    public static int FreeDropCarTime = 20;			        //免费点击扔车冷却时间
    public static float SpeedUpTime = 150;			        //加速道具一次能加速的时间
    public const string NormalGridName = "lu01";		        //起点格子名称常量
    public const int Left_Normal_Grid_ResId = 1;
    public const int None_Grid_ResId = 0;
    public static int OfflineFreeDropCarNum = 6;		        //每次离线免费下落的台数
    public static int MaxCarLevel = 50;					//车的级别限制，如果达到50级就停止跑
    public static int Edit_Grid_Gap = 0;

	public static int SPIN_RECOVER_TIME = 8;				//恢复免费次数时间
	public static int SPIN_MaxTimes = 3;						//一个循环最大免费次数
	/// <summary>
	/// GameInit adds this to the spin countdown once for each remaining free spin after the next
	/// one, so it is in the same seconds as that countdown: 28800 seconds is eight hours.
	/// </summary>
	public static int SPIN_MaxIntervalTimes = 28800;		//两个循环间的间隔时间

    public static int ShowVipCellLevel = 6;             //需要开启显示的VIP格子的等级
    public static int RoadMax = 3000;

	public const int Show_Schedules_Level = 15;			// 开启任务的等级
	public const bool Use_Realtime_Schedules = true;	// 使用真实时间进度

	public const float Victory_Ani_Duration = 1.4f;     // 胜利动画播放时间
	public const float Victory_Page_Duration = 2.4f;    // ui显示时间

}
