/*
 * Popup that converts the player's money into DaiBi at 10000 money per unit. CurDaiBi is the
 * chosen amount, kept between 1 and the whole number of units the money covers. The min and max
 * buttons, the hold-to-repeat plus and minus buttons and the typed input all change it and then
 * call ChangeValue. ChangeValue shows the amount and its cost and enables the exchange button only
 * when the money check passes. Hide stops any repeat timers still running.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIExchange : UIPage
{
    private Button m_CloseBtn;
    private Button m_MinusBtn;
    private Button m_AddBtn;
    private Button m_MinBtn;
    private Button m_MaxBtn;
    private InputField m_ValueText;
    private Text m_ConsumeText;
    private Button m_ExchangeBtn;
    /// <summary>
    /// Money cost of one DaiBi unit. GetMaxDaiBi and every cost figure use it.
    /// </summary>
    private const int moneyScale = 10000;
    private decimal CurDaiBi;//兑换值
    public UIExchange() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIExchange";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
        registEvent();
    }

    private void registEvent()
    {
        m_ValueText.onEndEdit.AddListener(onEndEdit);
    }

    private void onEndEdit(string str)
    {
        // Only the digits 0 to 9 are kept, so "1,2a3" becomes 123, "-5" becomes 5 and "2.5"
        // becomes 25.
        char[] strArr = str.ToCharArray();
        string strNew = string.Empty;
        for (int i = 0; i < strArr.Length; i++)
        {
            if (strArr[i] >= '0' && strArr[i] <= '9')
            { 
                strNew += strArr[i];
            }
        }
        str = strNew;

        CurDaiBi = Util.Str2Decimal(str);
        // An empty or zero entry becomes 1, and anything at or above the maximum becomes the
        // maximum. If the money covers no whole unit, the maximum is 0, and because the upper
        // check runs last the amount ends at 0.
        if (CurDaiBi <= 0)
        {
            CurDaiBi = 1;
        }
        if(CurDaiBi >= GetMaxDaiBi())
        {
            CurDaiBi = GetMaxDaiBi();
        } 
        ChangeValue();
    }

    void registCompents()
    {
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnBtnClose);
        Transform minusTran = this.RegistCompent<Transform>("centerNode/minusBtn");
        GameObject minusObj = minusTran.gameObject;
        EventTriggerListener.Get(minusObj).onDown += OnMinusDown;
        EventTriggerListener.Get(minusObj).onUp += OnMinusUp;
        Transform addTran = this.RegistCompent<Transform>("centerNode/addBtn");
        GameObject addObj = addTran.gameObject;
        EventTriggerListener.Get(addObj).onDown += OnAddDown;
        EventTriggerListener.Get(addObj).onUp += OnAddUp;
        m_MinBtn = RegistBtnAndClick("centerNode/minBtn", OnBtnMin);
        m_MaxBtn = RegistBtnAndClick("centerNode/maxBtn", OnBtnMax);
        m_ExchangeBtn = RegistBtnAndClick("centerNode/exchangeBtn", OnBtnExchange);

        m_ValueText = this.RegistCompent<InputField>("centerNode/ValueText");
        m_ConsumeText = this.RegistCompent<Text>("centerNode/consumeImage/consumeText");

        Text m_title = this.RegistCompent<Text>("titleText");
        m_title.SetText("CoinExchange");
        Text exchange = this.RegistCompent<Text>("centerNode/exchangeBtn/Text");
        exchange.SetText("Exchange");
        Text min = this.RegistCompent<Text>("centerNode/minBtn/Text");
        min.SetText("min");
        Text max = this.RegistCompent<Text>("centerNode/maxBtn/Text");
        max.SetText("max");
    }
    private void OnAddUp(GameObject go)
    {
       TimerMgr.Instance.Destroy("ExchangeAddKey");
    }
    /// <summary>
    /// Pressing adds one at once and, if the amount was below the maximum, starts a 0.1 s repeat
    /// under ExchangeAddKey. Releasing the button destroys that repeat.
    /// </summary>
    private void OnAddDown(GameObject go)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        if (CurDaiBi < GetMaxDaiBi())
        {
            RefreshAdd();
            TimerMgr.Instance.AddTimerRepeat("ExchangeAddKey", 0.1f, RefreshAdd);
        }
    }
    private void OnMinusUp(GameObject go)
    {
        TimerMgr.Instance.Destroy("ExchangeMinusKey");
    }
    /// <summary>
    /// Each tick adds one, and reaching the maximum clamps to it and stops the repeat. With 35000
    /// money the maximum is 3, so from 1 the press gives 2 and the first tick gives 3 and stops.
    /// </summary>
    void RefreshAdd()
    {
        CurDaiBi+= 1;
        if (CurDaiBi >= GetMaxDaiBi())
        {
            CurDaiBi = GetMaxDaiBi(); 
            TimerMgr.Instance.Destroy("ExchangeAddKey");
        }
        ChangeValue();
    }
    private void OnMinusDown(GameObject go)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        if (CurDaiBi > 1)
        {
            RefreshMinus();
            TimerMgr.Instance.AddTimerRepeat("ExchangeMinusKey", 0.1f, RefreshMinus);
        }
    }
    /// <summary>
    /// Mirror of RefreshAdd with a floor of 1, stopping ExchangeMinusKey there.
    /// </summary>
    void RefreshMinus()
    {
        CurDaiBi -= 1;
        if (CurDaiBi <= 1)
        {
            CurDaiBi = 1;
            TimerMgr.Instance.Destroy("ExchangeMinusKey");
        }
        ChangeValue();
    }

    private void OnBtnExchange(string obj)
    {
        // The cost is CurDaiBi times 10000, so 3 units take 30000 money. Nothing happens when
        // JudgeMoneyIsFull rejects that cost.
        if (CurDaiBi > 0 && Global.gPlayerData.JudgeMoneyIsFull(CurDaiBi*moneyScale))
        {
            Global.gPlayerData.ChangeDaiBi(CurDaiBi);
            Global.gPlayerData.ConsumeMoney(CurDaiBi * moneyScale);
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.exchange_num);
        }
    }

    private void OnBtnMax(string obj)
    {
        CurDaiBi = GetMaxDaiBi();
        // When the money covers less than one unit, the maximum is 0, so the amount is held at 1.
        if (CurDaiBi <= 1)
        {
            CurDaiBi = 1;
        }
        ChangeValue();
    }

    private void OnBtnMin(string obj)
    {
        CurDaiBi = 1;
        ChangeValue();
    }

    private void OnBtnAdd(string obj)
    {
        CurDaiBi += 1;
        if (CurDaiBi >= GetMaxDaiBi())
        {
            if (GetMaxDaiBi() <= 1)
            {
                CurDaiBi = 1;
            }
            else
            {
                CurDaiBi = GetMaxDaiBi();
            }
        }
        ChangeValue();
    }

    private void OnBtnMinus(string obj)
    {
        CurDaiBi -= 1;
        if (CurDaiBi <= 0)
        {
            CurDaiBi = 1;
        }
        ChangeValue();
    }
    void ChangeValue()
    {
        ExtendTool.FormatCoin(m_ValueText, CurDaiBi, 0);
        decimal consume = CurDaiBi * moneyScale;
        // The exchange button follows the same money check that OnBtnExchange applies.
        m_ExchangeBtn.interactable = Global.gPlayerData.JudgeMoneyIsFull(consume);
        ExtendTool.FormatCoin(m_ConsumeText, consume, 2);
    }
    decimal GetMaxDaiBi()
    {
        // Whole units only: 35000 money gives floor(3.5), which is 3.
        return decimal.Floor(Global.gPlayerData.nOwnMoney / moneyScale);
    }
    private void OnBtnClose(string obj)
    {
        PageMgr.ClosePage<UIExchange>();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Each refresh starts again from one unit.
        CurDaiBi = 1;
        ChangeValue();
    }
    public override void Active()
    {
        base.Active();
    }
    public override void Hide()
    {
        base.Hide();
        // Both repeat timers are stopped so neither keeps changing CurDaiBi after the page hides.
        TimerMgr.Instance.Destroy("ExchangeAddKey");
        TimerMgr.Instance.Destroy("ExchangeMinusKey");
    }
}
