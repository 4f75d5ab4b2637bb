/*
 * Shows a pop-up reward for the car at Global.gPlayerData.iMaxLockedCarId. RefreshUI reads that
 * car from the table, shows its shadow icon, name and control text, and picks the diamond amount
 * and which buttons to show. The Get button grants the amount at once. The video button grants it
 * only after a rewarded ad succeeds. Both paths disable the buttons and play a money effect. While
 * the page is active it listens for MoneyEffectPlayComplete and closes when that event fires. Hide
 * removes the listener at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UINewCar : UIPage
{
    private Button m_GetButton;

    private Button m_VideoButton;

    private Button m_CloseBtn;

    private Text m_TitleTxt;

    private Image m_Icon;

    private Text m_nameTxt;

    private Text m_levelTxt;

    private Text m_operationTxt;

    private Text m_NumTxt;

    public bool IsActived;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static UINewCar Instance;

    private int diamond;
    public UINewCar() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UINewCar";
        topmode = UITopMode.AddTop;
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        Instance = this;
        registCompents();
    }

    private void registCompents()
    {
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseClick);
        m_GetButton = RegistBtnAndClick("group_v/getButton", OnGetClick);
        m_VideoButton = RegistBtnAndClick("group_v/videoButton", OnVideoClick);
        this.RegistCompent<Text>("group_v/getButton/Text").SetText("GetReward1");
        this.RegistCompent<Text>("group_v/videoButton/Text").SetText("mianfei");
        m_TitleTxt = this.RegistCompent<Text>("TitleLabel");
        m_TitleTxt.SetText("lockedCar");
        
        m_operationTxt = this.RegistCompent<Text>("operation");
        
        m_Icon = this.RegistCompent<Image>("Icon");

        m_NumTxt = this.RegistCompent<Text>("d_num");
        
        m_nameTxt = this.RegistCompent<Text>("name");
    }
    
    private void OnVideoClick(string obj)
    {
        // The buttons stay disabled while the ad plays so the reward cannot be claimed twice;
        // RewardResut turns them back on only when the ad fails.
        InteractableButton(false);
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }
    
    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            // The analytics event is sent only when the stored area is China.
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.unlock_new_car_award_csj);
            }

            // The video path grants the same amount as the Get path; it does not double it.
            Global.gPlayerData.ChangeDiamond(diamond);
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position,MoneyType.Diamond);
        }
        else
        {
            InteractableButton(true);
        }
    }
    
    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UINewCar>();
    }

    private void OnGetClick(string obj)
    {
        
        InteractableButton(false);
        // The page does not close here; it closes when the effect raises MoneyEffectPlayComplete.
        Global.gPlayerData.ChangeDiamond(diamond);
        MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position,MoneyType.Diamond);
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshUI();
    }

    private void RefreshUI()
    {
        int carid = Global.gPlayerData.iMaxLockedCarId;
        CarDesc carinfo = TableMgr.GetInstance().GetCarDesc(carid);
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + carinfo.icon);
        m_nameTxt.text = "Lv." + carid + " " + Util.GetTransLationText(carinfo.name);
        
        // The amount prefers carinfo.diamond. Example: diamond 0 and share_diamond 20 hides Get,
        // shows Close and Video, and sets the amount to 20. Example: diamond 50 shows Get and sets
        // the amount to 50.
        m_GetButton.gameObject.SetActive(carinfo.diamond > 0);
        m_CloseBtn.gameObject.SetActive(carinfo.share_diamond > 0);
        m_VideoButton.gameObject.SetActive(carinfo.share_diamond > 0);
        
        diamond = carinfo.diamond > 0 ? carinfo.diamond : carinfo.share_diamond;
        m_NumTxt.text = diamond.ToString();
        // Fills the "CarOperate" text with the car's desccontrol value.
        m_operationTxt.SetText("CarOperate", carinfo.desccontrol);
    }

    //将界面激活显示

    public override void Active()
    {
        base.Active();
        IsActived = true;
        // The subscription lasts until Hide removes it, so the money effect started by either
        // button closes the page.
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
        InteractableButton(true);
    }


    //将界面隐藏，甚至取消显示

    public override void Hide()
    {
        base.Hide();
        IsActived = false;
        // Hide plays one more money effect toward the main screen's diamond icon every time,
        // whether or not anything was claimed.
        MoneyEffectMgr.GetInstance().ShowMoneyEffect(UIGameMain.Instance.DiamondTrans.position,MoneyType.Diamond);
        // Removal waits until the end of the frame and runs on LoadingMgr.Inst's coroutine runner.
        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());
    }

    private IEnumerator DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }
    
    private void MoneyEffectPlayComplete()
    {
        PageMgr.ClosePage<UINewCar>();
    }

    private void InteractableButton(bool isInter)
    {
        m_GetButton.interactable = isInter;
        m_VideoButton.interactable = isInter;
    }
}
