/*
 * Popup that recycles all of the player's DaiBi into money at the rate in the daibi_recycle
 * config. Awake fills the texts with the counts. Yes disables itself, recomputes the amount from
 * the current DaiBi, zeroes DaiBi, pays the money, plays the money effect and raises
 * GetFeedBackReward. The close button stays locked until the effect reports completion through
 * MoneyEffectPlayComplete, which the page listens for from Active until one frame after Hide.
 */
using Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIFeedback : UIPage
{
    private Button m_CloseBtn;
    private Button m_YesBtn;
    private Text m_MoneyNumText;
    private Text m_DaibiNum;
    private decimal money;
    public UIFeedback() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIFeedback";
        topmode = UITopMode.AddTop;
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
    }
    void registCompents()
    {
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnBtnClose);
        m_YesBtn = RegistBtnAndClick("yesBtn", OnBtnYes);
        Text title = this.RegistCompent<Text>("TitleLabel");
        title.SetText("recycleTitle");
        Text desc1 = this.RegistCompent<Text>("Desc1");
        desc1.SetText("recycleDesc1");
        // The texts show the DaiBi count and the refund as they are in Awake; later DaiBi changes
        // don't update them. The amount paid is worked out again on Yes.
        decimal daibi = Global.gPlayerData.iOwnDaiBi;
        
        // With 12 DaiBi and a rate of 500, the refund is 6000.
        money = daibi * Excel_Conf.GetConfigIntValue(Excel_Conf.daibi_recycle);

        string daibistr = ExtendTool.GetFormatCoin(daibi, 0);
        string moneyStr = ExtendTool.GetFormatCoin(money, 0);
        Text desc2 = this.RegistCompent<Text>("Desc2");
        desc2.SetText("recycleDesc2", daibistr, moneyStr);
        Text desc3 = this.RegistCompent<Text>("Desc3");
        desc3.SetText("recycleDesc3");
        Text desc4 = this.RegistCompent<Text>("Desc4");
        desc4.SetText("recycleDesc4");
        Text desc5 = this.RegistCompent<Text>("Desc5");
        desc5.SetText("recycleDesc5");
        Text BtnDesc = this.RegistCompent<Text>("yesBtn/Text");
        BtnDesc.SetText("recycleBtn");
        this.RegistCompent<Text>("moneyNum").text = moneyStr;
        this.RegistCompent<Text>("daibiNum").text = daibistr;
    }

    private void OnBtnYes(string obj)
    {
        // Yes stays disabled after one use and is re-enabled only by the next Active. The close
        // button unlocks when the effect finishes.
        InteractableButton(false);
        m_YesBtn.interactable = false;
        // Computed again from the current DaiBi, so the payout matches the amount zeroed on the
        // next line.
        money = Global.gPlayerData.iOwnDaiBi * Excel_Conf.GetConfigIntValue(Excel_Conf.daibi_recycle);
        Global.gPlayerData.iOwnDaiBi = 0;
        Global.gPlayerData.ChangeMoney(money);
        MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().MoneyTrans.position, MoneyType.Money);
        EventManager.Trigger(EventEnum.GetFeedBackReward);
    }

    private void OnBtnClose(string obj)
    {
        PageMgr.ClosePage<UIFeedback>();
    }

    public override void Refresh()
    {
        base.Refresh();
    }
    public override void Active()
    {
        base.Active();
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
        InteractableButton(true);
        m_YesBtn.interactable = true;
    }
    void InteractableButton(bool isInter)
    {
        m_CloseBtn.interactable = isInter;
    }

    void MoneyEffectPlayComplete()
    {
        CloseBeForFun();
    }
    void CloseBeForFun()
    {
        // Finishing the effect only unlocks the close button. The page stays open and Yes stays
        // disabled.
        InteractableButton(true);
    }

    public override void Hide()
    {
        base.Hide();
        // The listener is removed at the end of the frame, not during Hide itself.
        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());
    }
    IEnumerator DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }
}
