/*
 * Level-up popup that lists up to three rewards for the player's current level: car slots, coins
 * and diamonds, read from the level table. Awake registers components and builds the reward slots,
 * and InitUI fills them, both in Awake and on each Refresh. Closing pays the rewards once; a
 * successful rewarded ad pays them doubled. With no diamond reward the page closes at once;
 * otherwise it waits for MoneyEffectPlayComplete, which is subscribed in Active and removed one
 * frame after Hide.
 */
using Game;
using Game.Config;
using UnityEngine;
using UnityEngine.UI;

//升级界面
public class UILevelUp : UIPage
{
    private Button _btnClose;
    private Button _btnVideo;
    private Text _LvText;
    private Transform _RewardGroup;

    private decimal rewardMoney;
    private int rewardDiamond;

    /// <summary>
    /// Wraps one reward slot's root object, icon and texts so InitUI can fill or hide it by index.
    /// </summary>
    private class RewardImg
    {
        public GameObject obj;
        public Image img;
        public Text numTxt;
        public Text descTxt;

        public RewardImg(GameObject _obj, Image _img, Text _NumTxt, Text _DescTxt)
        {
            obj = _obj;
            img = _img;
            numTxt = _NumTxt;
            descTxt = _DescTxt;
        }

        public void UpdateInfo(string imgName, string num, string desc)
        {
            // Loads the icon by name from the common atlas folder; SetNativeSize then resizes the
            // image to fit that sprite.
            img.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + imgName);
            numTxt.text = num;
            descTxt.SetText(desc);
            img.SetNativeSize();
        }

        public void SetActive(bool isShow)
        {
            obj.SetActive(isShow);
        }
    }


    /// <summary>
    /// Filled in child order. InitUI treats index 0 as car slots, 1 as coins and 2 as diamonds.
    /// </summary>
    private System.Collections.Generic.List<RewardImg> rewardImgs = new System.Collections.Generic.List<RewardImg>();

    public UILevelUp() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UILevelUp";
        topmode = UITopMode.AddTop;
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        registerCompents();
        InitUI();
    }

    public void InitUI()
    {
        // Nothing is filled until registerCompents has found the reward group.
        if (_RewardGroup == null)
        {
            return;
        }
        _LvText.text = (Global.gPlayerData.iPlayerLv).ToString();

        UserLevelDataDesc prevLevelConfig = Game.TableMgr.GetInstance().GetUserLevelDataDesc(Global.gPlayerData.iPlayerLv - 1);
        UserLevelDataDesc levelConfig = Game.TableMgr.GetInstance().GetUserLevelDataDesc(Global.gPlayerData.iPlayerLv);

        // Car slots gained is this level's max_plane minus the previous level's; for example, 12
        // against 10 gives +2.
        int carPos = levelConfig.max_plane - prevLevelConfig.max_plane;
        rewardMoney = levelConfig.level_up_reward;
        rewardDiamond = levelConfig.reward_diamond;
        // The video button is shown only when there is a coin or diamond reward to double.
        _btnVideo.gameObject.SetActive(false);
        if (carPos > 0)
        {
            rewardImgs[0].SetActive(true);
            rewardImgs[0].UpdateInfo("carCell", "+" + carPos, "Carport");
        }
        else
        {
            rewardImgs[0].SetActive(false);
        }

        if (rewardMoney > new decimal(0))
        {
            rewardImgs[1].SetActive(true);
            string moneyText = ExtendTool.GetFormatCoin(rewardMoney, 2);
            rewardImgs[1].UpdateInfo("jinbid", "+" + moneyText, "Coin");
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            rewardImgs[1].SetActive(false);
        }

        if (rewardDiamond > 0)
        {
            rewardImgs[2].SetActive(true);
            rewardImgs[2].UpdateInfo("baoshid", "+" + rewardDiamond, "Diamonds");
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            rewardImgs[2].SetActive(false);
        }
    }

    private void registerCompents()
    {
        //关闭按钮
        _btnClose = RegistBtnAndClick("group_v/CloseBtn", onBtnClose);

        //广告按钮
        _btnVideo = RegistBtnAndClick("group_v/VideoButton", onBtnVideo);

        //级别
        _LvText = RegistCompent<Text>("Image/Level");

        RegistCompent<Text>("group_v/CloseBtn/text").SetText("GetReward");
        RegistCompent<Text>("TitleLabel").SetText("LevelUp");
        RegistCompent<Text>("get").SetText("TW_Get");
        RegistCompent<Text>("group_v/VideoButton/Text").SetText("DoubleReward");

        _RewardGroup = RegistCompent<Transform>("RawardGroup");
        // Counts from 1 to childCount and looks up each slot by name, so slots must be named
        // Raward_1 to Raward_N. A null lookup is skipped, which moves every later slot down one
        // index.
        for (int i = 1; i <= _RewardGroup.childCount; i++)
        {
            Transform itemTrans = RegistCompent<Transform>("RawardGroup/Raward_" + i);
            if (itemTrans != null)
            {
                Image img = itemTrans.Find("Icon").GetComponent<Image>();
                Text _NumTxt = itemTrans.Find("Num").GetComponent<Text>();
                Text _DescTxt = itemTrans.Find("Name").GetComponent<Text>();

                RewardImg rewardImg = new RewardImg(itemTrans.gameObject, img, _NumTxt, _DescTxt);
                rewardImgs.Add(rewardImg);
            }
        }

        //关闭页面按钮
        RegistBtnAndClick("bg", onBtnClose);
    }

    private void onBtnVideo(string obj)
    {
        // Both buttons are locked while the ad plays; RewardResut unlocks them only on failure.
        InteractableButton(false);
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }

    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            if (rewardMoney > new decimal(0))
            {
                // On success, each positive reward is paid at twice its table amount.
                Global.gPlayerData.ChangeMoney(rewardMoney * new decimal(2));
                GetCurrency().PlayMoneyEffect();
            }

            if (rewardDiamond > 0)
            {
                Global.gPlayerData.ChangeDiamond(rewardDiamond * 2);
                MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
            }

            // Both branches come down to rewardDiamond <= 0: the page closes here, or else it
            // stays open until MoneyEffectPlayComplete closes it.
            if (rewardMoney > new decimal(0) && rewardDiamond <= 0)
            {
                PageMgr.ClosePage<UILevelUp>();
            }
            else if (rewardMoney <= new decimal(0) && rewardDiamond <= 0)
            {
                PageMgr.ClosePage<UILevelUp>();
            }

            // The analytics event is sent only when the stored area type is China.
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.levelup_video_csj);
            }
        }
        else
        {
            InteractableButton(true);
            Debug.Log($"观看免费领取双倍升级奖励视频失败");
        }
    }

    private void onBtnClose(string obj)
    {
        // Locks both buttons, then pays each positive reward once at its table amount.
        InteractableButton(false);

        if (rewardMoney > new decimal(0))
        {
            Global.gPlayerData.ChangeMoney(rewardMoney);
            GetCurrency().PlayMoneyEffect();
        }

        if (rewardDiamond > 0)
        {
            Global.gPlayerData.ChangeDiamond(rewardDiamond);
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
        }

        // Same closing rule as in RewardResut: close now only when no diamond effect will follow.
        if (rewardMoney > new decimal(0) && rewardDiamond <= 0)
        {
            PageMgr.ClosePage<UILevelUp>();
        }
        else if (rewardMoney <= new decimal(0) && rewardDiamond <= 0)
        {
            PageMgr.ClosePage<UILevelUp>();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        InitUI();
    }

    public override void Active()
    {
        base.Active();
        SoundMgr.GetInstance().Play2DSound(AudioType.level_up);

        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
        InteractableButton(true);
    }

    public override void Hide()
    {
        base.Hide();
        // Removal of the listener is put off to the end of the frame, using LoadingMgr's coroutine
        // runner.
        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());
    }

    private System.Collections.IEnumerator DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }

    /// <summary>
    /// Closes the page when a money effect finishes; it is subscribed only while the page is
    /// active.
    /// </summary>
    private void MoneyEffectPlayComplete()
    {
        PageMgr.ClosePage<UILevelUp>();
    }

    private void InteractableButton(bool isInter)
    {
        _btnClose.interactable = isInter;
        _btnVideo.interactable = isInter;
    }
}
