/*
 * Shows a free-bonus page that picks one reward row at random by weight on each refresh and lets
 * the player claim it with a rewarded ad or a fixed diamond price. Refresh draws the row with
 * GetID and fills the icon, amount and description, and both claim paths end in GetReward. Active
 * and Hide bracket the page's visible life by switching UIGameMain's cache refresh off and on.
 * Hide also uses isGetReward to decide whether to show a hint screen built from the chosen row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
using TableTool;
using System;

public class UIFreeBonus : UIPage {
    private Button m_DiamondButton;
    private Button m_VideoButton;

    private Text m_TitleTxt;
    private Text m_DescTxt;
    private Image m_Icon;
    private Text m_NumTxt;
    private Text m_DiamondTxt;

    private int rewardID;
    /// <summary>
    /// This is the row chosen by the last refresh, and GetReward and Hide both read it, so Refresh
    /// must run before either claim path.
    /// </summary>
    private FreeFonusDesc freeFonusDesc;
    public UIFreeBonus() : base(UIType.Fixed, UIMode.DoTween, UICollider.None) {
        uiPath = "UIPrefab/UIFreeBonus";
    }

    public override void Awake(GameObject go) {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents() {
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "FreeBonus");
        ExtendTool.SetText(RegistCompent<Text>("VideoButton/Text"), "mianfei");
        m_DescTxt = RegistCompent<Text>("DescLabel");

        RegistBtnAndClick("CloseBtn", OnCloseClick);
        m_DiamondButton = RegistBtnAndClick("DiamondButton", OnDiamondClick);
        m_VideoButton = RegistBtnAndClick("VideoButton", OnVideoClick);

        m_NumTxt = RegistCompent<Text>("Icon/bg/num");
        m_DiamondTxt = RegistCompent<Text>("DiamondButton/Text");
        m_Icon = RegistCompent<Image>("Icon");
    }

    private void RefrshUI() {
        rewardID = GetID();
        freeFonusDesc = Game.TableMgr.GetInstance().GetFreeFonusDesc(rewardID);
        // Type 1 rows are the timed money boost that GetReward adds to Money5Time; every other
        // type gets the drop-car icon and grants a car.
        if (freeFonusDesc.type == 1) {
            m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");
        } else {
            m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/free1");
        }
        m_NumTxt.text = freeFonusDesc.rate.ToString();
        ExtendTool.SetText(m_DescTxt, freeFonusDesc.desc);
        m_DiamondTxt.text = GameDefine.BuyFreeFounsDiamond.ToString();

    }
    private int GetID() {
        List<FreeFonusDesc> list = Game.TableMgr.GetInstance().GetFreeFonusDescList();
        int all = 0;
        for (int i = 0; i < list.Count; i++) {
            all += list[i].weigth;
        }
        // The int overload of Random.Range excludes the upper bound. With weights 3, 5 and 2, all
        // is 10; a rand of 4 fails at the first row (4 < 3) and stops at the second (4 < 8), so
        // each row's chance is its weight over the total.
        int rand = UnityEngine.Random.Range(0, all);
        int weightSum = 0;
        for (int i = 0; i < list.Count; i++) {
            weightSum += list[i].weigth;
            if (rand < weightSum) {
                return list[i].id;
            }
        }
        // This is reached only when no row matched, such as with an empty table or with all
        // weights zero.
        return -1;
    }

    private void OnVideoClick(string obj) {
        ThirdPartMgr.GetInstance().ShowRewardedAd(OnRewardResult);
    }
    bool isGetReward;
    private void OnRewardResult(bool isSuccess) {
        if (isSuccess) {
            // The flag is set before the page is closed, and Hide checks it to show the reward
            // hint.
            isGetReward = true;
            OnCloseClick(null);
            GetReward();
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China) {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.free_airdrop_csj);
            }
        } else {
            Debug.Log("观看免费获取车视频失败");
        }
    }
    private void OnDiamondClick(string obj) {
        if (Global.gPlayerData.JudgeDiamondIsFull(GameDefine.BuyFreeFounsDiamond)) {
            Global.gPlayerData.ConsumeDiamond(GameDefine.BuyFreeFounsDiamond);
            GetReward();
            isGetReward = true;
            OnCloseClick(null);
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.diamond_airdrop);
        } else {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }
    private void GetReward() {
        if (freeFonusDesc.type == 1) {
            Global.gPlayerData.Money5Time += freeFonusDesc.time;
            EventManager.Trigger(EventEnum.Refresh_5_SpeedUp);
        }else {
            PowerUpMgr.CreateFreeDropCar(4, true);
        }
        
    }
    private void OnCloseClick(string obj) {
        PageMgr.ClosePage<UIFreeBonus>();
    }

    public override void Refresh() {
        base.Refresh();
        RefrshUI();
    }

    public override void Active() {
        base.Active();
        UIGameMain.Instance.IsCanRefreshCacheData = false;

        isGetReward = false;
    }

    public override void Hide() {
        base.Hide();
        // This runs on every hide, claimed or not, and restores the bonus timer to its default;
        // the cache refresh switched off in Active is turned back on.
        Global.gPlayerData.FreeBonusTime = GameDefine.FreeBonusTime;
        UIGameMain.Instance.IsCanRefreshCacheData = true;

        if (isGetReward) {
            // The hint page receives the image and the text joined with a comma.
            string imageAndTxt = freeFonusDesc.hintImage + "," + freeFonusDesc.hintText;
            PageMgr.ShowPage<UIScreenHint>(imageAndTxt);
        }
    }
}
