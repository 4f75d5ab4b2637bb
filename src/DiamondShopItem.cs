/*
 * Shows one diamond product in the shop's scrolling list and starts its purchase. Init finds the
 * child texts, icons and button once and hides the promotion and hot icons. updateItem takes a row
 * index, hides the cell past the end of the shop list, and otherwise stores that product and shows
 * its diamond amount and localized price. The buy button buys whichever product the latest
 * updateItem stored.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class DiamondShopItem : ItemCell
{
    private Text nameText;
    private Text promotionNameText;
    private Text priceText;
    private GameObject promotionObj;
    private GameObject hotObj;
    private Button shopButton;
    UIDiamondShopMgr.ProductItem data;

    public override void Init(GameObject go)
    {
        base.Init(go);
        nameText = transform.Find("name").GetComponent<Text>();
        promotionNameText = transform.Find("PromotionIcon/PromotionName").GetComponent<Text>();
        priceText = transform.Find("ShopButton/priceText").GetComponent<Text>();
        shopButton = transform.Find("ShopButton").GetComponent<Button>();

        promotionObj = transform.Find("PromotionIcon").gameObject;
        promotionObj.SetActive(false);
        hotObj = transform.Find("HotIcon").gameObject;
        hotObj.SetActive(false);

        shopButton.onClick.AddListener(() =>
        {
            onBuyClick();
        });
    }

    private void onBuyClick()
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01, false);
        // A mask page is shown before the purchase starts. The purchase uses the product stored by
        // updateItem, so updateItem must run first.
        PageMgr.ShowPage<UIMask>();
        ThirdPartPay.GetInstance().StartPurchase(data.data);
    }

    public override void updateItem(int index)
    {
        base.updateItem(index);

        var shopList = UIDiamondShopMgr.GetInstance().GetShopList();
        // With 5 products, indices 0 to 4 are filled, and index 5 or more hides this cell.
        if (index > shopList.Count - 1)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        data = shopList[index];
        nameText.text = "X" + UIDiamondShopMgr.GetInstance().GetDiamondByType(data.type);
        priceText.text = data.data.metadata.localizedPriceString;
    }
}
