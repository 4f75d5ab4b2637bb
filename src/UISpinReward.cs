/*
 * Page that announces and grants one spin prize. m_data holds the prize type as an int. Refresh
 * maps it to a hint table row, shows that row's icon and text, and applies the reward by the row's
 * SpinTypeEnum. Both buttons only close the page; the grant happens in Refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISpinReward : UIPage
{
    private Text _NumText;
    private Image m_IconImage;
    public UISpinReward() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UiSpinreward";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {

        RegistBtnAndClick("CloseBtn", onBtnGet);
        RegistBtnAndClick("Button1", onBtnGet);
        _NumText = RegistCompent<Text>("num");

        m_IconImage = RegistCompent<Image>("icon");

        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "freespin_title");
        ExtendTool.SetText(RegistCompent<Text>("txt"), "freeSpinText1");
        ExtendTool.SetText(RegistCompent<Text>("Button1/txt"), "GetReward1");


    }

    private void onBtnGet(string obj)
    {
        PageMgr.ClosePage<UISpinReward>();

    }

    public override void Refresh()
    {
        base.Refresh();
        int curType = (int)m_data;
        // Prize types start at 1, so type 1 reads row 0.
        int index = curType - 1;
        HintDesc hintDesc = Game.TableMgr.GetInstance().GetHintDescList()[index];
        m_IconImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + hintDesc.icon);
        ExtendTool.SetText(_NumText, hintDesc.text);

        // Looked up and cast on every refresh, but only the Time case uses it.
        UIGameMain gameMain = PageMgr.allPages["UIGameMain"] as UIGameMain;

        switch (hintDesc.type)
        {
            case SpinTypeEnum.Time:
               List<CarItem> allItems = gameMain.m_MergeCarMgr._curArrItem;
                // A Time prize pays num hours of earnings: num 2 gives getEarnings times 7200.
                float cacuTimeTotal = 3600 * hintDesc.num;
                decimal earning = PowerUpMgr.getEarnings(allItems) * (decimal)cacuTimeTotal;
                Global.gPlayerData.ChangeMoney(earning);
                break;
            case SpinTypeEnum.Box:
                PowerUpMgr.CreateFreeDropCar(hintDesc.num, true);
                break;
            case SpinTypeEnum.Speed:
                Global.gPlayerData.ChangeSpeedUp(hintDesc.num);
                break;
            case SpinTypeEnum.Reward:
                // Reward prizes add num to Money5Time and raise Refresh_5_SpeedUp for listeners.
                Global.gPlayerData.Money5Time += hintDesc.num;
                EventManager.Trigger(EventEnum.Refresh_5_SpeedUp);
                break;
            case SpinTypeEnum.Diamond:
                Global.gPlayerData.ChangeDiamond(hintDesc.num);
                break;

        }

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
