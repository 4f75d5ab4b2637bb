/*
 * Shows one car from the car table as a shop row and handles buying it with coins, with diamonds
 * or for free after a rewarded video. Init looks up the child widgets and wires both buttons, so
 * it must run before updateItem. updateItem(index) fills the row, stores carData and curState, and
 * decides which button shows; onBuyClick reads those two fields, so a click acts on whatever the
 * last update set. Purchases go out through the CreateBoxCar event, and currency is spent only
 * inside its callback once a car item exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game;
using DG.Tweening;

public class ShopItem : ItemCell
{
    private Text idText;
    private Image iconImg;
    private Text nameText;
    private Button shopButton;
	private Button _VideoBtn;
    private Text priceText;
    private Image diamondIconImg;
    private GameObject m_DiscountObj;
    private Text m_ValueText;
    private Text m_DiscountText;
    private Text m_DescText;

    /// <summary>
    /// Set in updateItem from ShopMgr.isShopUnLock; only Coin and Diamond lead to a purchase in
    /// onBuyClick, any other state does nothing.
    /// </summary>
    private ShopLockEnum curState;
    private CarDesc carData;
    /// <summary>
    /// A single instance made in Init and re-initialised for every purchase before it is passed
    /// with the CreateBoxCar event.
    /// </summary>
    private CacheCarData m_CacheCarData;

    public override void Init(GameObject go)
    {
        base.Init(go);
        idText = transform.Find("Id").GetComponent<Text>();
        iconImg = transform.Find("Icon").GetComponent<Image>();
        nameText = transform.Find("name").GetComponent<Text>();

        m_DiscountObj = transform.Find("discount").gameObject;
        // Hidden by default; updateItem shows it only for a coin price while the discount buff is
        // above zero.
        m_DiscountObj.SetActive(false);

        m_ValueText = transform.Find("discount/value").GetComponent<Text>();
        m_DiscountText = transform.Find("discount/text").GetComponent<Text>();
        m_DiscountText.SetText(ELanguageType.Discount);

        shopButton = transform.Find("UIShopButton").GetComponent<Button>();
        shopButton.onClick.AddListener(() =>
        {
            onBuyClick();
        });

			_VideoBtn = transform.Find("UIVideoButton").GetComponent<Button>();
		_VideoBtn.onClick.AddListener(()=> 
		{
			onVideoBtnClick();
		});

        priceText = transform.Find("UIShopButton/priceText").GetComponent<Text>();
        m_DescText = transform.Find("descText").GetComponent<Text>();
        m_DescText.SetText(ELanguageType.unLock);

		// The video button's label is set once here, and no reference to it is kept.
		transform.Find ("UIVideoButton/priceText").GetComponent<Text> ().SetText (ELanguageType.mianfei);
        diamondIconImg = transform.Find("UIShopButton/DiamondIcon").GetComponent<Image>();
        m_CacheCarData = new CacheCarData();
    }

	void onVideoBtnClick(){

        SoundMgr.GetInstance().Play2DSound(AudioType.BuyCar, false, 1f);	
		ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
	}

	/// <summary>
	/// Callback handed to ShowRewardedAd. On success it adds GameDefine.FreeGetCarTime to the
	/// free-car cooldown. The bonus car level is read from the description of the highest unlocked
	/// car.
	/// </summary>
	void RewardResut(bool isSuccess){
		if (isSuccess) {
			Global.gPlayerData.fFreeGetCarTime += GameDefine.FreeGetCarTime;
			int maxLockedID = Global.gPlayerData.iMaxLockedCarId; ;
			CarDesc shopData = TableMgr.GetInstance ().GetCarDesc (maxLockedID);

			// The bonus car level goes out with the event. This method creates no car itself.
			EventManager.Trigger<int>(EventEnum.RefreshFreeGetCar, shopData.bonusCar_level);
			EventManager.Trigger (EventEnum.RefreshShopRedPoint);
			// bonusCar_level is 1-based like showIndex, so 1 is subtracted to get the list index.
			// With the cooldown now non-zero, updateItem hides the video button.
			updateItem (shopData.bonusCar_level - 1);

			// The extra analytics event is sent only when the local area is China.
			if (Tools.StorageTool.GetLocalAreaType () == LocalAreaType.China) {
				ThirdPartEventTool.UnitEvent(ThirdPartEventType.free_car_csj );
			}
		} else {
			Debug.Log ("观看购买车视频失败");
		}
	}

    private void onBuyClick()
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.BuyCar, false, 1f);
        switch (curState)
        {
            case ShopLockEnum.Coin:
                // Price = shop price × (1 − discount buff), taken from current values at click
                // time; e.g. 1000 with a 0.2 buff costs 800.
                decimal moneyData = PowerUpMgr.getShopPirce(carData.ID) * (decimal)(1 - ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount));
                // If the player can't afford it, this branch does nothing more. updateItem
                // normally leaves the button non-interactable in that case, using the same check.
                if (Global.gPlayerData.JudgeMoneyIsFull(moneyData))
                {
                    m_CacheCarData.Init(carData.ID, CarBoxType.Type01, false);
                    // The callback gets the new CarItem, or null when no car could be placed;
                    // money is charged only on non-null, so a full garage costs nothing.
                    EventManager.Trigger<CacheCarData, Action<CarItem>>(EventEnum.CreateBoxCar, m_CacheCarData, (item) =>
                    {
                        if (item != null)
                        {
                            Global.gPlayerData.ConsumeMoney(moneyData);
                            // Car IDs are 1-based, hence the ID − 1 index into the per-car
                            // purchase counter.
                            Global.gPlayerData.buyCarsNum[carData.ID - 1]++;
                            EventManager.Trigger<int>(EventEnum.GetCar, carData.level);
                            //刷新升级按钮的状态
                            EventManager.Trigger<int>(EventEnum.RefreshBuyGunBtn, PowerUpMgr.getMostCostEffectiveCar());
                            EventManager.Trigger(EventEnum.RefreshShopCarList);

                        // A pop on the new car's icon: the scale goes 0 → 1.05 over 0.2 s, then
                        // the second tween reads the same captured number and goes 1.05 → 1 over
                        // 0.2 s.
                        var number = 0f;
                        var tween = DOTween.To(()=> number, x=> number = x, 1.05f, 0.2f);
                        tween.SetEase(Ease.InSine);
                        tween.OnUpdate(delegate {
                                item.GunIconGameObject.transform.localScale = new Vector3(number, number, number);
                        });
                        tween.OnComplete(delegate {
                            var tween2 = DOTween.To(()=> number, x=> number = x, 1f, 0.2f);
                            tween2.SetEase(Ease.InSine);
                            tween2.OnUpdate(delegate {
                                item.GunIconGameObject.transform.localScale = new Vector3(number, number, number);
                            });
                        });

                        PowerUpMgr.CheckNeedShowBuyCarFreeLevelUp(item);

                        }
                        else
                        {
                            TipsMgr.GetInstance().ShowTips(ELanguageType.GarageFull);
                        }
                    });
                }
                break;
            case ShopLockEnum.Diamond:
                // The diamond price comes straight from the table, with no discount applied.
                int diamond = carData.buy_diamond;
                if (Global.gPlayerData.JudgeDiamondIsFull(diamond))
                {
                    // Same flow as the coin branch: diamonds are spent only when the callback
                    // receives a created item.
                    m_CacheCarData.Init(carData.ID, CarBoxType.Type01, false);
                    EventManager.Trigger<CacheCarData, Action<CarItem>>(EventEnum.CreateBoxCar, m_CacheCarData, (item) =>
                    {
                        if (item != null)
                        {
                            Global.gPlayerData.ConsumeDiamond(diamond);
                            EventManager.Trigger<int>(EventEnum.GetCar, carData.level);

                            var number = 0f;
                            var tween = DOTween.To(()=> number, x=> number = x, 1.05f, 0.2f);
                            tween.SetEase(Ease.InSine);
                            tween.OnUpdate(delegate {
                                item.GunIconGameObject.transform.localScale = new Vector3(number, number, number);
                            });
                            tween.OnComplete(delegate {
                                var tween2 = DOTween.To(()=> number, x=> number = x, 1f, 0.2f);
                                tween2.SetEase(Ease.InSine);
                                tween2.OnUpdate(delegate {
                                    item.GunIconGameObject.transform.localScale = new Vector3(number, number, number);
                                });
                            });
                        }
                        else
                        {
                            TipsMgr.GetInstance().ShowTips(ELanguageType.GarageFull);
                        }
                    });
                }
                else
                {
                    // Unlike the coin branch, a shortfall here shows a tip, since updateItem
                    // leaves this button interactable.
                    TipsMgr.GetInstance().ShowTips(ELanguageType.DiamondUnEnoug);
                }
                break;
            default:
                break;
        }
    }

    //刷新单个条目的数据
    public override void updateItem(int index)
    {
        base.updateItem(index);
        // index is 0-based into the car list. showIndex is 1-based, so it can be compared with car
        // IDs such as iMaxLockedCarId and bonusCar_level.
        int showIndex = index + 1;
        idText.text = showIndex.ToString();//车的ID
        var list = TableMgr.GetInstance().GetCarDescList();
        carData = list[index];

        iconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + carData.icon);
        nameText.SetText(carData.name);
        // Same discounted price formula as onBuyClick, used here for display and for the
        // affordability check.
        var moneyPrice = PowerUpMgr.getShopPirce(carData.ID) * (decimal)(1 - ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount));
        var diamondPrice = carData.buy_diamond;
        int maxLockedID = Global.gPlayerData.iMaxLockedCarId;  //当前已解锁的最高车辆ID
        var shopData = TableMgr.GetInstance().GetCarDesc(maxLockedID); 
        //判断价格类型
        curState = ShopMgr.GetInstance().isShopUnLock(carData.ID);
        // Every widget is reset to its default before the switch, because the same row can be
        // updated again with a different index (RewardResut does this) and must not keep the old
        // state.
        diamondIconImg.gameObject.SetActive(true);
        shopButton.interactable = true;
        shopButton.gameObject.SetActive(true);
        m_DiscountObj.SetActive(false);
        m_DescText.gameObject.SetActive(false);
        iconImg.color = Color.white;
        switch (curState)
        {
            case ShopLockEnum.Coin:
                diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");
                priceText.FormatCoin(moneyPrice,2);
                // The buy button is enabled only when the player has enough money for the
                // discounted price.
                shopButton.interactable = Global.gPlayerData.JudgeMoneyIsFull(moneyPrice);

                float value = ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount);
                if (value > 0)
                {
                    m_DiscountObj.SetActive(true);
                    // The buff is a fraction shown as a percentage, e.g. 0.2 → "20%".
                    m_ValueText.text = (value * 100) + "%";
                }
                break;
            case ShopLockEnum.Diamond:
                diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/diamond");
                // No affordability check here; onBuyClick checks diamonds at click time.
                priceText.FormatCoin(diamondPrice,2);
                break;
            case ShopLockEnum.UnLock://未解锁车
				// Compares the 1-based row number with the highest unlocked ID: rows at or below
				// it show the normal icon, and rows beyond it show a black silhouette.
				if (showIndex <= maxLockedID) {//未解锁，但是可以购买的车
					iconImg.color = Color.white;
				} else {//未解锁
					iconImg.color = Color.black;
				}
                diamondIconImg.gameObject.SetActive(false);
                //默认情况下，金币购买不可用,钻石不解锁东西
                priceText.text = string.Empty;
                m_DescText.gameObject.SetActive(true);
                shopButton.interactable = false;
                break;
            default:
                break;
        }

		// The video button shows only when the cooldown is exactly 0, the highest unlocked car
		// names a bonus car (not −1), and this row is that bonus car. The buy button and discount
		// badge are then hidden; every other path hides the video button.
		var time = Global.gPlayerData.fFreeGetCarTime;
		if (time == 0) {//判断免费冷却是否结束
			if (shopData.bonusCar_level != -1) {//判断是否有免费购买的车
				
				if (showIndex == shopData.bonusCar_level) {//判断当前购买的车是否为需求的免费的车

					shopButton.gameObject.SetActive (false);
					_VideoBtn.gameObject.SetActive (true);
                    m_DiscountObj.SetActive(false);
				} else {
					_VideoBtn.gameObject.SetActive (false);
				}
			} else {//没有免费购买的车
				_VideoBtn.gameObject.SetActive (false);
			}
		} else {//免费冷却中
			_VideoBtn.gameObject.SetActive (false);
		}
	}
}
