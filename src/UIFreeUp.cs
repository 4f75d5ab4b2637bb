/*
 * Shows a page that offers to raise a car by a given number of levels, paid for by a rewarded ad
 * or by a fixed diamond cost. The caller passes a list holding the level count and the CarItem.
 * Refresh reads it, shows the current and target car side by side, and writes the diamond price.
 * Either claim path ends in UpdateReward, which upgrades the item and closes the page, and Hide
 * stamps the time.
 */
using Game;
using System.Collections.Generic;
using Tools;
using UnityEngine.UI;
using System;
public class UIFreeUp : UIPage {
    private Button _btnClose;
    private Button _btnVideo;
    private Button _btnDiamond;
    private Image _curImage;
    private Image _UpLevelImage;
    private Text _DiamondText;
    private Text _CurText;
    private Text _UpText;
    private Text _CurLvText;
    private Text _UpLvText;

    /// <summary>
    /// Both fields are set from the page data in RefreshUI and used by UpdateReward, so Refresh
    /// must run before either claim path.
    /// </summary>
    private CarItem item;
    private int upLv;

    public UIFreeUp() : base(UIType.Fixed, UIMode.DoTween, UICollider.None) {
        uiPath = "UIPrefab/UIFreeUp";
    }

    public override void Awake(UnityEngine.GameObject go) {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents() {
        _btnClose = RegistBtnAndClick("CloseBtn", onBtnClose);
        _btnVideo = RegistBtnAndClick("VideoButton", onBtnVideo);
        _btnDiamond = RegistBtnAndClick("DiamondButton", onBtnDiamond);
        _curImage = RegistCompent<Image>("Icon");
        _UpLevelImage = RegistCompent<Image>("NextIcon");
        _DiamondText = RegistCompent<Text>("DiamondButton/Text");
        _CurText = RegistCompent<Text>("Icon/NameLabel");
        _UpText = RegistCompent<Text>("NextIcon/NameLabel");
        _CurLvText = RegistCompent<Text>("Icon/Lv");
        _UpLvText = RegistCompent<Text>("NextIcon/Lv");
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "freeUpgrade");
        ExtendTool.SetText(RegistCompent<Text>("DescLabel"), "upgradeCar");
        ExtendTool.SetText(RegistCompent<Text>("VideoButton/Text"), "mianfei");
    }

    private void onBtnClose(string obj) {
        PageMgr.ClosePage<UIFreeUp>();
    }

    private void onBtnVideo(string obj) {
        ThirdPartMgr.GetInstance().ShowRewardedAd(PlayComplete);
    }

    private void PlayComplete(bool isSuc) {
        if (isSuc) {
            UpdateReward();
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China) {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.free_car_levelup_watch_csj);
            }
        } else {
            UnityEngine.Debug.Log("车升级广告播放失败");
        }
    }

    private void UpdateReward() {
        item.upgradeGuns(upLv);
        onBtnClose(null);
    }

    private void onBtnDiamond(string obj) {
        int needDiamond = GameDefine.FreeUpGradeCarDiamond;
        // Diamonds are taken only after the balance check passes; otherwise a shortage tip shows
        // and nothing changes.
        bool canSpend = Global.gPlayerData.JudgeDiamondIsFull(needDiamond);
        if (canSpend) {
            Global.gPlayerData.ConsumeDiamond(needDiamond);
            UpdateReward();
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.free_car_levelup_diamond);
        } else {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }

    private void RefreshUI() {
        // m_data must be a List<object> with the int level count at index 0 and the CarItem at
        // index 1, because the casts below depend on that order.
        List<object> datas = m_data as List<object>;
        upLv = (int)datas[0];
        item = (CarItem)datas[1];
        CarDesc curDesc = Game.TableMgr.GetInstance().GetCarDesc(item.GunId);
        // The target car is the row whose id is the current id plus upLv, so GunId 7 with upLv 2
        // shows row 9.
        CarDesc upDesc = Game.TableMgr.GetInstance().GetCarDesc(item.GunId + upLv);
        _curImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + curDesc.icon);
        _UpLevelImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + upDesc.icon);
        ExtendTool.SetText(_CurText, curDesc.name);
        ExtendTool.SetText(_UpText, upDesc.name);
        // The level label shows the table row's ID rather than a separate level field.
        _CurLvText.text = "Lv." + curDesc.ID;
        _UpLvText.text = "Lv." + upDesc.ID;

    }

    public override void Refresh() {
        base.Refresh();
        RefreshUI();
        InitUI();
    }

    void InitUI() {
        int needDiamond = GameDefine.FreeUpGradeCarDiamond;
        _DiamondText.text = needDiamond.ToString();
    }

    public override void Active() {
        base.Active();
    }

    public override void Hide() {
        base.Hide();
        // This time is recorded on every hide, whether the upgrade was taken or declined.
        Global.gPlayerData.LastFreeUpgrade = DateTime.Now.Ticks;
    }

}
