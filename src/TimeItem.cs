/*
 * Shows one time-warp offer from the boost price table and sells it for diamonds. updateItem picks
 * the row by index, fills the labels and stores earnings as the getEarnings result times 3600
 * times the offer's hours. onButtonClick pays that stored amount after checking the diamond
 * balance, so it depends on updateItem having run first.
 */
using Game;
using System;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class TimeItem : ItemCell
{
    Text titleText;
    Text MoneyText;
    Text DescText;
    Image icon;
    Button button;
    Text priceText;

    decimal earnings;
    BoostPriceDesc data;

    public override void Init(GameObject go)
    {
        base.Init(go);
        titleText = transform.Find("titleText").GetComponent<Text>();
        MoneyText = transform.Find("MoneyText").GetComponent<Text>();
        DescText = transform.Find("DescText").GetComponent<Text>();
        icon = transform.Find("icon").GetComponent<Image>();
        priceText = transform.Find("Button/priceText").GetComponent<Text>();
        button = transform.Find("Button").GetComponent<Button>();
        button.onClick.AddListener(()=> { onButtonClick(); });
    }

    private void onButtonClick()
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        // JudgeDiamondIsFull acts as the is-enough check against the offer's diamond price. If it
        // fails, only a tip is shown and nothing is paid or charged.
        bool isEnough = Global.gPlayerData.JudgeDiamondIsFull(data.diamond_price);
        if (isEnough)
        {
            // Pays the earnings computed by the last updateItem, not a fresh value.
            Global.gPlayerData.ChangeMoney(earnings);
            Global.gPlayerData.ConsumeDiamond(data.diamond_price);
            ThirdPartEventTool.UnitTimeItem(data.boost_id);
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }

    public override void updateItem(int index)
    {
        base.updateItem(index);

        List<BoostPriceDesc> datas = TableMgr.GetInstance().GetBoostPriceDescList();
        if(index >= datas.Count)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);

        data = datas[index];
        titleText.SetText(data.text_name);
        priceText.text = data.diamond_price.ToString();

        earnings = PowerUpMgr.getEarnings(UIGameMain.Instance.m_MergeCarMgr._curArrItem);
        // Example: getEarnings 50 and time_hour 2 give 50 × 3600 × 2 = 360000. Decimal keeps large
        // totals exact.
        earnings *= 3600 * (decimal)data.time_hour;
        MoneyText.FormatCoin(earnings);
        DescText.SetText(data.text_desc);
        icon.sprite = ResourceMgr.LoadSprite("UIAtlas/NewMain/" + data.icon);
    }
}
