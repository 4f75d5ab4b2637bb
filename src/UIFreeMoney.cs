/*
 * Shows a pop-up that offers coins for watching a rewarded ad. The amount is the current shop
 * car's price, scaled down as the player claims more on the same day. Active computes the amount
 * once and stores it in money, so the grant in GetReward matches what was shown.
 */
using Game;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIFreeMoney : UIPage {
    private Image icon;
    private Text num;
    decimal money;
    public UIFreeMoney() : base(UIType.PopUp, UIMode.DoTween, UICollider.None) {
        uiPath = "UIPrefab/UIFreeMoney";
    }

    public override void Awake(GameObject go) {
        base.Awake(go);
        registCompents();
    }

    private void registCompents() {
        RegistBtnAndClick("CloseBtn", OnCloseClick);
        RegistBtnAndClick("Button", OnShareClick);
        icon = RegistCompent<Image>("num/icon");
        num = RegistCompent<Text>("num");
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "freecoins");
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel/txt"), "GetFreeCoin");
        ExtendTool.SetText(RegistCompent<Text>("Button/txt"), "mianfei");
    }

    private void OnShareClick(string obj) {
        ThirdPartMgr.GetInstance().ShowRewardedAd(OnRewardResult);
    }

    private void OnRewardResult(bool isSuccess) {
        if (isSuccess) {
            // Only a successful ad grants the coins and closes the page; after a failure the page
            // stays open.
            GetReward();
            PageMgr.ClosePage<UIFreeMoney>();
        }
    }

    private void GetReward() {
        Global.gPlayerData.FreeGetCoinNum++;
        // The day is stored as a day number, so GetCoinNum resets the daily count on any other date.
        Global.gPlayerData.FreeGetCoinTime = (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay);
        Global.gPlayerData.ChangeMoney(money);
    }
    private void OnCloseClick(string obj) {
        PageMgr.ClosePage<UIFreeMoney>();
    }

    private decimal GetCoinNum() {
        int day = Global.gPlayerData.FreeGetCoinTime;
        int now = (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay);
        // A stored day other than today clears the count, so the first claim of a new day pays the
        // full price.
        if (now != day) {
            Global.gPlayerData.FreeGetCoinNum = 0;
        }
        float claimCount = Global.gPlayerData.FreeGetCoinNum;
        decimal price = PowerUpMgr.getShopPirce(PowerUpMgr.getShopLockCarId());
        // Every two claims today move one step down the scale. Counts 0 to 1 pay the full price, 2
        // to 3 pay half, and 4 or more stay at 0.3 because index is capped at the last entry; a
        // price of 1000 with 5 claims gives 300.
        int mutl = (int)Mathf.Floor(claimCount / 2);
        if (mutl > 0) {
            //这里的0.5和0.3代表着每累计领取两次下一次领取金币减半
            float[] levels = new float[] { 0.5f, 0.3f };
            int index = mutl - 1;
            index = Mathf.Min(index, levels.Length - 1);
            float value = levels[index];
            price *= (decimal)value;
        }
        return price;
    }

    public override void Refresh() {
        base.Refresh();
    }

    public override void Active() {
        base.Active();
        icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/jinbid");
        money = GetCoinNum();
        ExtendTool.FormatCoin(num, money);
    }

    public override void Hide() {
        base.Hide();
    }
}
