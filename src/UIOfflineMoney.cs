/*
 * Shows a pop-up with the offline earnings, which Active reads from the page data as a decimal.
 * The plain claim adds the amount once. The video claim adds twice the amount, but only after a
 * rewarded ad succeeds. Both claims close the page first and then play a coin effect toward the
 * main screen's money icon. Every close path goes through Hide, which raises CloseUIOfflineMoney.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIOfflineMoney : UIPage
{
    private Button m_CloseBtn;

    private Button m_DiamondBtn;

    private Button m_VideoBtn;
    
    private Text numText;

    private decimal money;
    public UIOfflineMoney() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIOfflineMoney";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        registCompents();
    }

    private void registCompents()
    {
        m_CloseBtn = RegistBtnAndClick("ClosBtn", OnCloseClick);
        m_DiamondBtn = RegistBtnAndClick("DiamondBtn", OnDiamondClick);
        m_VideoBtn = RegistBtnAndClick("VideoBtn", OnVideoClick);

        numText = this.RegistCompent<Text>("num");
        
        this.RegistCompent<Text>("TitleLabel").SetText("OfflineBonus");
        this.RegistCompent<Text>("TitleLabel/txt").SetText("GetFreeCoin");
        this.RegistCompent<Text>("DiamondBtn/txt1").SetText("GetReward1");
        this.RegistCompent<Text>("VideoBtn/txt1").SetText("DoubleReward");
    }
    
    private void OnVideoClick(string obj)
    {
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }
    
    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            PageMgr.ClosePage<UIOfflineMoney>();
            // Example: 1500 offline money credits 3000.
            Global.gPlayerData.ChangeMoney(money * 2);

            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {    
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.offline_money_csj);
            }
            
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(UIGameMain.Instance.MoneyTrans.position,MoneyType.Money);
        }
        else
        {
            // If the ad fails, the failure is only logged and the page stays open for another try.
            Debug.Log("观看免费领取加速视频失败");
        }
    }
    
    private void OnDiamondClick(string obj)
    {
        PageMgr.ClosePage<UIOfflineMoney>();
        Global.gPlayerData.ChangeMoney(money);
        
        // This event is sent in every region, unlike the China-only event on the video path.
        ThirdPartEventTool.UnitEvent(ThirdPartEventType.Offline);
        
        MoneyEffectMgr.GetInstance().ShowMoneyEffect(UIGameMain.Instance.MoneyTrans.position,MoneyType.Money);
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIOfflineMoney>();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    //将界面激活显示

    public override void Active()
    {
        base.Active();
        // m_data must be a boxed decimal; any other boxed type, even an int, throws
        // InvalidCastException on this unboxing.
        money = (decimal)m_data;
        numText.FormatCoin(money);

    }


    //将界面隐藏，甚至取消显示

    public override void Hide()
    {
        base.Hide();
        
        // Raised on every hide, including the plain close button, so listeners run after any way
        // of leaving the page.
        EventManager.Trigger(EventEnum.CloseUIOfflineMoney);
    }
}
