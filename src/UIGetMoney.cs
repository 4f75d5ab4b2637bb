/*
 * Popup that shows a reward amount passed in as page data. On closing, it rebuilds the map, resets
 * the car and credits that amount to the player.
 */
using UnityEngine.UI;
using DG.Tweening;

//视频获得奖励
public class UIGetMoney : UIPage
{
    private Text m_NumText;

    public UIGetMoney() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIGetMoney";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        registCompents();
    }

    private void registCompents()
    {
        //标题栏
        RegistCompent<Text>("TitleLabel").SetText("videoReward");

        //免费获得按钮
        RegistCompent<Text>("DiamondBtn/txt1").SetText("GetReward");
        RegistBtnAndClick("ClosBtn", OnCloseClick);
        RegistBtnAndClick("DiamondBtn", OnCloseClick);

        //数额
        m_NumText = RegistCompent<Text>("num");
    }

    /// <summary>
    /// Both the close button and the reward button are routed here, so either one credits the same
    /// m_data amount.
    /// </summary>
    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIGetMoney>();
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
        Global.gPlayerData.ChangeMoney((decimal)m_data);
    }

    public override void Refresh()
    {
        base.Refresh();

        decimal rewardMoney = (decimal)m_data;
        // Shows the reward with two decimal places through FormatCoin.
        m_NumText.FormatCoin(rewardMoney, 2);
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
