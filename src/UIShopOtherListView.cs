/*
 * Shows the non-car shop items from ItemMgr as a scroll list with one ShopOtherItem cell per item.
 * A cell binds to an item by index in updateItem and lays itself out from the item's curType: a
 * priced buy button, a bought label, or lock text over a disabled button. A buy click charges
 * money, counts the purchase in buyItemDic, reports the card type and raises RefreshShopOtherList.
 * UIShopOtherListView handles that event by redrawing every cell, which is how the clicked cell
 * shows its new state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ItemMgr;

public class ShopOtherItem : ItemCell
{

    private Text descText;
    private Text nameText;
    private Button shopButton;
    private Text priceText;
    private Text lockText;
    private Image diamondIconImg;
    private Image m_Icon;

    private Text m_numTxt;
    private Text m_BuyText;
    /// <summary>
    /// Layout state taken from the item in updateItem.
    /// </summary>
    private BuyTypeEnum curState;
    /// <summary>
    /// Item currently shown by this cell. The buy click reads it, so it is only set once updateItem
    /// has run.
    /// </summary>
    private Item itemData;

    public override void Init(GameObject go)
    {
        base.Init(go);
        nameText = transform.Find("name").GetComponent<Text>();
        descText = transform.Find("desc").GetComponent<Text>();
        shopButton = transform.Find("ShopButton").GetComponent<Button>();
        // Added once in Init. Cells are reused for different indices, so the click reads itemData
        // when it fires instead of capturing one item.
        shopButton.onClick.AddListener(()=>
        {
            onBuyClick();
        });
        priceText = transform.Find("ShopButton/priceText").GetComponent<Text>();
        lockText = transform.Find("descText").GetComponent<Text>();
        ExtendTool.SetText(lockText, "unLock");
        diamondIconImg = transform.Find("ShopButton/DiamondIcon").GetComponent<Image>();
        m_Icon = transform.Find("icon").GetComponent<Image>();
        m_numTxt = transform.Find("num").GetComponent<Text>();
        m_BuyText = transform.Find("buyText").GetComponent<Text>();
        ExtendTool.SetText(m_BuyText, "buyed");
    }


    private void onBuyClick()
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);

        // A purchase goes ahead only when JudgeMoneyIsFull passes for the price. Otherwise the
        // coinEnough tip is shown and nothing is charged.
        if (Global.gPlayerData.JudgeMoneyIsFull(itemData.item.price))
        {
            Global.gPlayerData.ConsumeMoney(itemData.item.price); // 购买成功 扣除相应的金币
                                                                  // 执行购买后的物品
                                                                  // 加一个购买的计数
            if (Global.gPlayerData.buyItemDic.ContainsKey(itemData.item.ID))
            {
                // Purchases are counted per item ID: the first adds an entry of 1, later ones
                // increment it.
                Global.gPlayerData.buyItemDic[itemData.item.ID] ++;
            }
            else
            {
                Global.gPlayerData.buyItemDic.Add(itemData.item.ID,1);
            }
            // Only the Add and Discount effect types report an event; items of other types are
            // still charged and counted.
            if (itemData.item.type == (int)ShopItemEffectType.Add)
            {
                ThirdPartEventTool.UnitBuyGainCard(itemData.item.level);
            
            }else if (itemData.item.type == (int)ShopItemEffectType.Discount)
            {
                ThirdPartEventTool.UnitBuyDiscountCard(itemData.item.level);
            
            }
            // The list view handles this event by redrawing every cell, including this one.
            EventManager.Trigger(EventEnum.RefreshShopOtherList);
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("coinEnough");
        }
    }

    public override void updateItem(int index)
    {
        base.updateItem(index);
        List<Item> allItems = ItemMgr.GetInstance().GetItemList();
        // The index goes straight into ItemMgr's list, whose count sized the scroll list in
        // UIShopOtherListView.Awake.
        itemData = allItems[index];
        ExtendTool.SetText(nameText, itemData.item.name, itemData.item.level.ToString());
        ExtendTool.SetText(descText, itemData.item.desc, itemData.item.value.ToString());
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + itemData.item.icon);
        // The value is shown as a percentage, e.g. a value of 20 gives "20%".
        m_numTxt.text = itemData.item.value + "%";


        decimal price = itemData.item.price;
        curState = itemData.curType;
        // Reused cells may still carry the previous item's layout, so everything is reset to the
        // buy layout first. Each case then hides what it does not use.
        diamondIconImg.gameObject.SetActive(true);
        shopButton.gameObject.SetActive(true);
        shopButton.interactable = true;
        m_BuyText.gameObject.SetActive(false);
        priceText.gameObject.SetActive(true);
        lockText.gameObject.SetActive(false);
        switch (curState)
        {
            case BuyTypeEnum.CanBuy:
                diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");
                priceText.FormatCoin(price);
                break;
            case BuyTypeEnum.HaveBuy:
                diamondIconImg.gameObject.SetActive(false);
                m_BuyText.gameObject.SetActive(true);
                priceText.gameObject.SetActive(false);
                shopButton.gameObject.SetActive(false);
                break;
            case BuyTypeEnum.UnLock:
                diamondIconImg.gameObject.SetActive(false);
                priceText.gameObject.SetActive(false);
                lockText.gameObject.SetActive(true);
                // Locked items keep the button visible but not clickable.
                shopButton.interactable = false;
                break;
        }

    }
}
public class UIShopOtherListView : MonoBehaviour
{
    private VerticalScrollMove _UiList;
    // Use this for initialization
    void Awake()
    {
        _UiList = transform.Find("OtherScrollView").GetComponent<VerticalScrollMove>();
        int count = ItemMgr.GetInstance().GetItemList().Count;
        // One cell type is used for every row, and the count is read once.
        _UiList.InitListData<ShopOtherItem>(count);
        // Added in Awake and removed in OnDestroy, so the handler stays registered while the page
        // object exists.
        EventManager.Add(EventEnum.RefreshShopOtherList, refresh);
    }

    void OnDestroy()
    {
        EventManager.Remove(EventEnum.RefreshShopOtherList, refresh);
    }

    private void OnEnable()
    {
        // Redraws every time the page is enabled, in addition to the event handler.
        refresh();
    }

    void refresh()
    {
        _UiList.Refresh();
    }

    void Start()
    {

    }
    void Update()
    {

    }
}
