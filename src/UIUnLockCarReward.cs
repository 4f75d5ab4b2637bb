/*
 * Pop-up that grants the diamond reward for the car at iMaxLockedCarId. RefreshUI looks up that
 * car's row. It shows the claim button only when diamond is positive, and the ad and close buttons
 * only when share_diamond is positive, then stores the amount to grant. The claim button and a
 * successful rewarded ad both add that stored amount and close the page.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tools;

public class UIUnLockCarReward : UIPage
{
    private Image m_DiamondIcon;
    private Text m_DiamondTxt;
    private Button m_GetButton;
    private Button m_VideoButton;

    private Button m_CloseBtn;

    private int diamond;

    public UIUnLockCarReward() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIUnLockCarReward";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        RegistCompent<Text>("TitleLabel").SetText("UnLockCarReward");
        RegistCompent<Text>("GetBtn/txt1").SetText("GetReward1");
        RegistCompent<Text>("ShareBtn/txt1").SetText("mianfei");
        m_DiamondTxt = RegistCompent<Text>("num");
        m_GetButton = RegistBtnAndClick("GetBtn", OnGetClick);
        m_VideoButton = RegistBtnAndClick("ShareBtn", OnVideoBtnClick);

        m_CloseBtn = RegistBtnAndClick("ClosBtn", OnCloseClick);
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIUnLockCarReward>();
    }

    private void OnVideoBtnClick(string obj)
    {
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }

    private void RewardResut(bool isSuccess)
    {
        // A failed ad grants nothing and leaves the page open.
        if (isSuccess)
        {
            // The region check only gates the analytics event; the reward is the same in every
            // region.
            if (StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.unlock_new_car_award_csj);
            }
            Global.gPlayerData.ChangeDiamond(diamond);
            PageMgr.ClosePage<UIUnLockCarReward>();
        }
    }

    private void OnGetClick(string obj)
    {
        Global.gPlayerData.ChangeDiamond(diamond);
        PageMgr.ClosePage<UIUnLockCarReward>();
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Recomputed on every Refresh, so the stored diamond amount matches the car shown.
        int id = Global.gPlayerData.iMaxLockedCarId;
        CarDesc data = TableMgr.GetInstance().GetCarDesc(id);
        m_GetButton.gameObject.SetActive(data.diamond > 0);
        m_VideoButton.gameObject.SetActive(data.share_diamond > 0);
        // The direct amount wins when both values are set. Diamond 0 with share_diamond 20 shows
        // only the ad button and "x 20". Diamond 5 with share_diamond 20 makes both buttons grant
        // 5.
        diamond = data.diamond > 0 ? data.diamond : data.share_diamond;
        m_DiamondTxt.text = "x " + diamond.ToString();

        // When share_diamond is 0 there is no close button, so claiming is the only way to close
        // the page.
        m_CloseBtn.gameObject.SetActive(data.share_diamond>0);
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
