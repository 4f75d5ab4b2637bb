/*
 * Keeps the money and diamond counters in the top bar in step with the player data and animates
 * them. Awake publishes the component through the static Instance. OnEnable redraws both counters
 * and listens for the money-effect event, which punches the diamond or money icon. OnDisable
 * removes that listener and closes the effect. Active and Hide add and remove, as a pair, the
 * listeners that redraw the counters when money or diamonds change.
 */
using DG.Tweening;
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UICurrency : MonoBehaviour
{
    public Text MoneyText;
    public Text DiamondText;
    public RectTransform MoneyTrans;
    public RectTransform DiamondTrans;
    public RectTransform DiamondIconTrans;
    public RectTransform MoneyIconTrans;
    public static UICurrency Instance;
    public GameObject MoneyEffectObj;

    /// <summary>
    /// Punch amounts for the text and icon scale tweens: each axis swings by up to 0.2 around its
    /// scale before settling back.
    /// </summary>
    private Vector3 moneyTextValue = new Vector3(0.2f, 0.2f, 0.2f);
    private Vector3 diamondTextValue = new Vector3(0.2f, 0.2f, 0.2f);
    /// <summary>
    /// Each tween field holds the running punch so that a new punch can kill it and reset the scale
    /// to one before it starts. Otherwise overlapping punches would leave the scale off its base
    /// size.
    /// </summary>
    Tweener punchScale = null;
    Tweener diamondScale = null;//钻石图标缩放动画
    Tweener moneyScale = null;//金币图标缩放动画
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }
    void OnEnable()
    {
        Refresh();
        MoneyEffectObj.SetActive(false);
        EventManager.Add<MoneyType>(EventEnum.MoneyEffectPlayUpdate, MoneyEffectPlayUpdate);
    }

    void MoneyEffectPlayUpdate(MoneyType type)
    {
        // Any type other than Diamond punches the money icon.
        if (type == MoneyType.Diamond)
        {
            PlayDiamondIconScaleAnimation();
        }
        else
        {
            PlayMoneyIconScaleAnimation();
        }
    }
    void OnDisable()
    {
        EventManager.Remove<MoneyType>(EventEnum.MoneyEffectPlayUpdate, MoneyEffectPlayUpdate);
        MoneyEffectMgr.GetInstance().CloseMoneyEffect();
    }
    void Update()
    {
    }

    public void Refresh()
    {
        ExtendTool.FormatCoin(MoneyText, Global.gPlayerData.nOwnMoney);
        ExtendTool.FormatCoin(DiamondText, Global.gPlayerData.iOwnDiamond);
    }

    public void Active()
    {
        registerEvent();
    }

    public void Hide()
    {
        unRegisterEvent();
    }
    void registerEvent()
    {
        EventManager.Add<decimal, decimal>(EventEnum.RefreshOwnMoneyText, UpdateMoneyText);
        EventManager.Add(EventEnum.RefreshDiamondText, UpdateDiamondText);
       
    }
    void unRegisterEvent()
    {
        EventManager.Remove<decimal, decimal>(EventEnum.RefreshOwnMoneyText, UpdateMoneyText);
        EventManager.Remove(EventEnum.RefreshDiamondText, UpdateDiamondText);
    }
    /// <summary>
    /// Counts the money text up from the old amount to the old amount plus the change over 0.2 s.
    /// For an old amount of 1000 and a change of 500, a tween value of 0.5 shows 1250, and the last
    /// update shows 1500.
    /// </summary>
    void UpdateMoneyText(decimal oldMoneyData, decimal changeMoneyData)
    {
        float curValue = 0;
        float destValue = 1f;

        float time = 0.2f;
        decimal curMoneyData = 0;
        // The tween drives a local value from 0 to 1, not the text itself. curMoneyData is shared
        // by both callbacks, so OnComplete writes the last value that OnUpdate computed.
        var tween = DOTween.To(() => curValue, x => curValue = x, destValue, time);
        tween.OnUpdate(() =>
        {
            curMoneyData = oldMoneyData + changeMoneyData * (decimal)curValue;
            ExtendTool.FormatCoin(MoneyText, curMoneyData, 2);
        }).OnComplete(() =>
        {
            ExtendTool.FormatCoin(MoneyText, curMoneyData, 2);
        });

        // Killing a punch midway leaves the text at a scaled size, so the scale is reset to one
        // before the new punch.
        if (punchScale != null)
        {
            punchScale.Kill();
            MoneyText.transform.localScale = Vector3.one;
        }
        punchScale = MoneyText.transform.DOPunchScale(moneyTextValue, time, 10, 1).OnComplete(() =>
        {
            MoneyText.transform.localScale = Vector3.one;
        });
    }

    void UpdateDaiBiText()
    {
    }

    void UpdateDiamondText()
    {
        ExtendTool.FormatCoin(DiamondText, Global.gPlayerData.iOwnDiamond);
    }

    public void PlayDiamondIconScaleAnimation()
    {
        if (diamondScale != null)
        {
            diamondScale.Kill();
            DiamondIconTrans.transform.localScale = Vector3.one;
        }

        diamondScale = DiamondIconTrans.transform.DOPunchScale(diamondTextValue, 0.2f, 10, 1).OnComplete(() =>
        {
            DiamondIconTrans.transform.localScale = Vector3.one;
        });
    }

    public void PlayMoneyIconScaleAnimation()
    {
        if (moneyScale != null)
        {
            moneyScale.Kill();
            MoneyIconTrans.transform.localScale = Vector3.one;
        }

        moneyScale = MoneyIconTrans.transform.DOPunchScale(diamondTextValue, 0.2f, 10, 1).OnComplete(() =>
        {
            MoneyIconTrans.transform.localScale = Vector3.one;
        });
    }
    public void PlayMoneyEffect()
    {
        MoneyEffectObj.SetActive(true);
    }
}
