/*
 * Runs a seven-day sign-in page over the daysloginDesc rows. CheckState decides from signInTime
 * whether today is claimed and which row is current. A sign-in click, or a successful rewarded ad,
 * first bumps signInDays, stamps signInTime and redraws, then pays the row's normal or multiple
 * reward as money or diamonds. The close button is disabled during a claim and re-enabled by
 * MoneyEffectPlayComplete, a handler added in Active and removed one frame after Hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到界面
/// </summary>
public class UISignIn : UIPage
{
    private bool canSignIn;
    private List<SignInItem> items = new List<SignInItem>();
    private List<daysloginDesc> datas;
    private daysloginDesc curDayData;

    private Button signInButton;
    private Button doubleButton;
    private Button CloseBtn;

    public UISignIn() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UISignIn";
        topmode = UITopMode.AddTop;
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "loginSignIn");
        ExtendTool.SetText(RegistCompent<Text>("signInButton/txt"), "Login");
        ExtendTool.SetText(RegistCompent<Text>("doubleButton/txt"), "DoubleReward");

        CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseClick);
        // 签到
        signInButton = RegistBtnAndClick("signInButton", OnSigninClick);
        // 双倍
        doubleButton = RegistBtnAndClick("doubleButton", OnVideoClick);

        // 物品数据
        datas = Game.TableMgr.GetInstance().GetdaysloginDescList();
        for (int i = 1; i <= 7; i++)
        {
            // Binds children Item1..Item7 to table rows 0..6, so the table needs at least seven
            // rows.
            SignInItem Item = transform.Find(string.Format("panel/Item{0}", i)).gameObject.AddComponent<SignInItem>();
            Item.Init(datas[i - 1]);
            items.Add(Item);
        }
    }

    /// <summary>
    /// 点击签到
    /// </summary>
    /// <param name="obj"></param>
    private void OnSigninClick(string obj)
    {
        // After the increment, CheckState sees today as claimed and leaves curDayData alone. The
        // payout therefore still comes from the row chosen before the click.
        updateSignInData();
        InteractableButton(false);
        // Type 1 pays money; any other type pays diamonds.
        if (curDayData.type == 1)
        {
            
            Global.gPlayerData.ChangeMoney(curDayData.reward);
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().MoneyTrans.position, MoneyType.Money);
        }
        else
        {
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
            Global.gPlayerData.ChangeDiamond(curDayData.reward);
        }
    }

    /// <summary>
    /// 点击双倍
    /// </summary>
    /// <param name="obj"></param>
    private void OnVideoClick(string obj)
    {
        // Only the close button is disabled here; the claim buttons go off through the RefreshUI
        // that follows a successful claim.
        InteractableButton(false);
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }

    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                    ThirdPartEventTool.UnitEvent(ThirdPartEventType.sign_video_csj);

            }

            // Same order as OnSigninClick, but pays multiple_reward instead of reward.
            updateSignInData();
            if (curDayData.type == 1)
            {

                Global.gPlayerData.ChangeMoney(curDayData.multiple_reward);
                MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().MoneyTrans.position, MoneyType.Money);

            }
            else
            {
                MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
                Global.gPlayerData.ChangeDiamond(curDayData.multiple_reward);

            }
        }
        else
        {
            // No money effect will play after a failure, so the close button is re-enabled here.
            InteractableButton(true);
            Debug.Log("观看免费领取加速视频失败");
        }
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UISignIn>();
    }

    public override void Active()
    {
        base.Active();

        RefreshUI();
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }

    private void MoneyEffectPlayComplete()
    {
        InteractableButton(true);
    }

    private void InteractableButton(bool isInter)
    {
        CloseBtn.interactable = isInter;
    }

    public override void Hide()
    {
        base.Hide();
        // Removal is deferred by DelayRemoveEvent.
        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());

    }


    /// <summary>
    /// 直接删除会导致 货币一闪而过 所有延迟删除
    /// </summary>
    /// <returns></returns>
    IEnumerator<WaitForEndOfFrame> DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }
    private void RefreshUI()
    {
        CheckState();
        for (int i = 1; i <= 7; i++)
        {
            items[i - 1].Refresh(canSignIn);
        }
    }

    /// <summary>
    /// 增加签到次数
    /// </summary>
    private void updateSignInData()
    {
        Global.gPlayerData.signInDays++;
        Global.gPlayerData.signInTime = DateTime.Now;
        EventManager.Trigger(EventEnum.RefreshLoginRedPoint);
        RefreshUI();
    }

    /// <summary>
    /// 检查状态
    /// </summary>
    private void CheckState()
    {
        // Example: signInDays 7 on a new day is reset to 0, so curDayData is row 0 and the cycle
        // restarts.
        canSignIn = !IsSameDay();
        if (canSignIn)
        {
            if (Global.gPlayerData.signInDays >= 7)
            {
                Global.gPlayerData.signInDays = 0;
            }
            curDayData = datas[Global.gPlayerData.signInDays];
        }
        // With signInDays 0, row 0 is current and both claim buttons are enabled, whatever
        // canSignIn says.
        if (Global.gPlayerData.signInDays == 0)
        {
            curDayData = datas[0];
            signInButton.interactable = true;
            doubleButton.interactable = true;
        }
        else
        {

            signInButton.interactable = canSignIn;
            doubleButton.interactable = canSignIn;
        }
    }

    /// <summary>
    /// 比较当前时间和上次登录时间是否为同一天 判断按钮是否可以点击
    /// </summary>
    /// <returns></returns>
    private bool IsSameDay()
    {
        // Compares the calendar date of signInTime with now in local time. A different year, month
        // or day counts as a new day.
        if (Global.gPlayerData.signInTime.Year == DateTime.Now.Year && Global.gPlayerData.signInTime.Month == DateTime.Now.Month)
        {
            return Global.gPlayerData.signInTime.Day == DateTime.Now.Day;
        }
        return false;
    }
}


/*签到item*/
public class SignInItem : MonoBehaviour
{
    private Text dayTxt;
    private Text numTxt;
    private GameObject signedInFlag;
    private GameObject curDay;
    /// <summary>
    /// Day number from the bound row; Refresh compares it with signInDays.
    /// </summary>
    private int day;



    /// <summary>
    /// AddComponent on an active object runs Awake at once, so these fields exist by the time
    /// UISignIn calls Init.
    /// </summary>
    private void Awake()
    {
        dayTxt = transform.Find("dayTxt").GetComponent<Text>();
        numTxt = transform.Find("num").GetComponent<Text>();
        signedInFlag = transform.Find("signedInFlag").gameObject;
        ExtendTool.SetText(transform.Find("signedInFlag/txt").GetComponent<Text>(), "signIned");
        curDay = transform.Find("curDayImg").gameObject;
    }


    public void Refresh(bool canSignIn)
    {
        // Example: signInDays 3 marks days 1 to 3 as signed; when canSignIn is true, day 4 is
        // highlighted.
        signedInFlag.SetActive(day <= Global.gPlayerData.signInDays);
        curDay.SetActive(canSignIn && day == Global.gPlayerData.signInDays + 1);
    }

    public void Init(daysloginDesc daysloginDesc)
    {
        day = daysloginDesc.day;

        ExtendTool.SetText(dayTxt, "dayIndex", day.ToString());
        numTxt.text = string.Format("x{0}", daysloginDesc.reward);
    }
}
