using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Framework;
using Plugin.Ads;
using System;
using Beetle_Framework;
using Game;

public class UIGameMain : UIPage
{
    public MergeCarMgr m_MergeCarMgr;

    private Text _playerMoneyText;
    private Text _earningsText;
    private Text _diamondText;
    private Text _oneKeyBuyText;
    private Text _ShopText;
    private Text _SpeedUpText;
    private Text m_LevelText;
    private Text m_SettingsText;
    private Text m_AdsText;
    private Text m_RankText;
    private Text m_LoginText;
    private Text m_TaskText;
    private Text m_BuffText;
    private Text m_SpeedBuffText;

    private Image _btnTrash;
    private Image _oneKeyBuyIcon;
    private Image m_FreeCars;
    private Image m_SpinRedPoint;
    private Image m_SignInRedPoint;
    private Image m_TaskRedPoint;
    private Image m_ShopRedPoint;

    private Button _btnOneKeyBuy;
    private Button _btnSpeedUp;
    private Button _btnShop;
    private Button _btnFight;
    private RectTransform _diamondIconTrans;
    private RectTransform MoneyIconTrans;
    private Button _DiamondBtn;
    private Button _moneyBtn;
    private Button m_SettingsBtn;
    private Button m_AdsBtn;
    private Button m_RankBtn;
    private Button m_LoginBtn;
    private Button m_TaskBtn;
    private Button m_TimeBtn;
    private Button m_SpinBtn;
    private Button m_MemberBtn;
    private Button m_RecycleBtn;
    private Button m_ChangeCarBtn;
    private Animator _earningTextUpAni;
    private Transform _earningTrans;

    private Transform m_CarRoot;
    private Transform m_leftExpandNode;
    private GameObject m_GoldEffectObj;
    private GameObject m_CarModel;
    private int _curGunId = 1;

    public static UIGameMain Instance;

    private Slider m_LvExpSlider;
    private Text m_LvText;
    private Text m_MaxText;

    private decimal moneySpeed;
    private bool isShowOffLineMoney;
    private bool isDragCar;

    private float m_CurDropCarTime;
    private float m_CurCacheDataCarTime;
    public bool IsCanRefreshCacheData = true;
    private float m_MaxCacheDataCarTime = 1.0f;
    private readonly Color grayColor = new Color(1f, 1f, 1f, 0.7f);
    private readonly Vector3 dragScale = new Vector3(1.2f, 1.2f, 1.2f);
    private Vector3 scale = Vector3.zero;
    private Vector3 trashDragScale = new Vector3(1.2f, 1.2f, 1.2f);
    private RectTransform img_diamond_res_bg;
    private RectTransform img_money_res_bg;

    public RectTransform DiamondTrans
    {
        get
        {
            return img_diamond_res_bg;
        }
    }

    public RectTransform MoneyTrans
    {
        get
        {
            return img_money_res_bg;
        }
    }

    public UIGameMain() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/gameMain";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Instance = this;
        registerCompents();
        registerEvent();

        m_CurDropCarTime = GameDefine.FreeDropCarTime;
        m_MergeCarMgr = new MergeCarMgr();
        var boxCarsNode = transform.Find("bottomNode/gunsNode");
        m_MergeCarMgr.InitItem(boxCarsNode);
        RefreshEarnings();
        if (!Global.gPlayerData.FirstEnterGameOpen)
        {
            Global.gPlayerData.FirstEnterGameOpen = true;
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.first_enter_game);
        }
        else
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.enter_game);
        RefreshBuyGunBtn(PowerUpMgr.getMostCostEffectiveCar());
        InitOwnMoneyText();
        RefreshDiamondText();
        loadCarModel();
        ChangeLevel();
        showOfflineMoney();
        InitAllRedPoint();
        InitCacheCarData();
        RefreshLvExpSlider();
        RefreshRoleLevelOpen();
        RefreshRecycleBtnShow();
    }

    private void InitCacheCarData()
    {
        m_MergeCarMgr.InitCacheCarData();
        if (m_MergeCarMgr.CacheCarDataLength > 0)
        {
            IsCanRefreshCacheData = true;
        }
    }

    private void InitOwnMoneyText()
    {
        ExtendTool.FormatCoin(_playerMoneyText, Global.gPlayerData.nOwnMoney);
    }

    public void JudgeGuide()
    {
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide01)
        {
            //开始游戏新手引导
            if (GuideMgr.First != null)
            {
                GuideMgr.First(_btnFight.gameObject);
            }
        }
        else if (Global.gPlayerData.iGuideId == GuideEnum.Guide03)
        {
            if (GuideMgr.Thrid != null)
            {
                GuideMgr.Thrid(_btnOneKeyBuy.gameObject);
            }
        }
    }

    private void registerEvent()
    {
        EventManager.Add<int>(EventEnum.RefreshBuyGunBtn, RefreshBuyGunBtn);
        EventManager.Add<decimal, decimal>(EventEnum.RefreshOwnMoneyText, RefreshOwnMoneyText);
        EventManager.Add(EventEnum.RefreshDiamondText, RefreshDiamondText);
        EventManager.Add<int>(EventEnum.ChangeCars, ChangeCars);
        EventManager.Add<int>(EventEnum.LockCars, LockCars);
        EventManager.Add<int>(EventEnum.SelectCars, SelectCars);
        EventManager.Add(EventEnum.RefreshEarnings, RefreshEarnings);
        EventManager.Add<decimal, Vector3>(EventEnum.PlayEarningsTextUp, PlayEarningsTextUp);
        EventManager.Add(EventEnum.ChangeLevel, ChangeLevel);
        EventManager.Add(EventEnum.StartSpeedUp, SpeedUp);
        EventManager.Add(EventEnum.StopSpeedUp, StopSpeedUp);
        EventManager.Add(EventEnum.RefreshShopOtherList, RefreshEarningsText);
        EventManager.Add<int>(EventEnum.RefreshFreeGetCar, RefreshFreeGetCar);
        EventManager.Add(EventEnum.FreeBonusTime, FreeBonusTime);
        EventManager.Add(EventEnum.ShowFreeBonusTime, ShowFreeBonusTime);
        EventManager.Add(EventEnum.CloseUIOfflineMoney, CloseUIOfflineMoney);
        EventManager.Add(EventEnum.DestoryCar, DestoryCar);
        EventManager.Add(EventEnum.RefreshLineReward, RefreshLineReward);
        EventManager.Add<int, int>(EventEnum.OnBeginDrag, OnBeginDrag);
        EventManager.Add(EventEnum.OnEndDrag, OnEndDrag);
        EventManager.Add(EventEnum.RefreshSpinRedPoint, RefreshSpinRedPoint);
        EventManager.Add(EventEnum.RefreshTaskRedPoint, RefreshTaskRedPoint);
        EventManager.Add(EventEnum.RefreshShopRedPoint, RefreshShopRedPoint);
        EventManager.Add(EventEnum.RefreshLoginRedPoint, RefreshLoginRedPoint);
        EventManager.Add(EventEnum.Refresh_5_SpeedUp, RefreshShowGoldEffect);
        EventManager.Add(EventEnum.SpinTimeComplete, SpinTimeComplete);
        EventManager.Add(EventEnum.RefreshPlayerExp, RefreshLvExpSlider);
        EventManager.Add(EventEnum.RefreshPlayerLevelUp, RefreshRoleLevelOpen);
        EventManager.Add(EventEnum.GetFeedBackReward, GetFeedBackReward);
    }

    private void GetFeedBackReward()
    {
        RefreshRecycleBtnShow();
    }

    private void SpinTimeComplete()
    {
        Global.gPlayerData.SpinRewardNum++;
        if (Global.gPlayerData.SpinRewardNum >= GameDefine.SPIN_MaxTimes)
        {
            Global.gPlayerData.SpinRewardNum = GameDefine.SPIN_MaxTimes;
            Global.gPlayerData.SpinFreeTime = 0;
        }
        else
        {
            Global.gPlayerData.SpinFreeTime = GameDefine.SPIN_MaxIntervalTimes;
        }
        RefreshSpinRedPoint();
    }

    private void OnEndDrag()
    {
        ShowCarSelectIcon(false, -1, -1);
        DragCarUpdate(false);
        isDragCar = false;
    }

    private void OnBeginDrag(int carId, int index)
    {
        ShowCarSelectIcon(true, carId, index);
        isDragCar = true;
        LoadingMgr.Inst.StartCoroutine(DelayDragCarUpdate());
    }

    private IEnumerator DelayDragCarUpdate()
    {
        yield return new WaitForSeconds(Excel_Conf.GetConfigFloatValue(Excel_Conf.trash_delay_time));
        if (isDragCar)
        {
            DragCarUpdate(isDragCar);
        }
    }

    private void DragCarUpdate(bool isDrag)
    {
        var t = Excel_Conf.GetConfigFloatValue(Excel_Conf.trash_scale_time);
        if (isDrag)
        {
            _btnTrash.color = Color.white;
            var tweener = DOTween.To(() => Vector3.one, x => scale = x, trashDragScale, t).SetEase(Ease.Linear);
            tweener.OnUpdate(() =>
            {
                _btnTrash.transform.localScale = scale;
            });
        }
        else
        {
            _btnTrash.color = grayColor;
            if (_btnTrash.transform.localScale.x > 1)
            {
                var tweener = DOTween.To(() => trashDragScale, x => scale = x, Vector3.one, t).SetEase(Ease.Linear);
                tweener.OnUpdate(() =>
                {
                    _btnTrash.transform.localScale = scale;
                });
            }
        }
    }

    private void ShowCarSelectIcon(bool isShow, int carID, int index)
    {
        int needItemLength = m_MergeCarMgr._curArrItem.Count;
        if (isShow)
        {
            for (int i = 0; i < needItemLength; ++i)
            {
                if (i != index && m_MergeCarMgr._curArrItem[i].GunId == carID && m_MergeCarMgr._curArrItem[i].CarBoxIsOpen)
                {
                    m_MergeCarMgr._curArrItem[i].SelectIconObj.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < needItemLength; ++i)
            {
                m_MergeCarMgr._curArrItem[i].SelectIconObj.SetActive(false);
            }
        }
    }

    void RefreshLineReward()
    {
        var time = System.DateTime.Now - Global.gPlayerData.LastOffLineTime;
        //用于计算两个日期的相关信息
        if (time.TotalSeconds < 5 * 60)
        {//5分钟
            return;
        }
        showOfflineMoney();
    }

    private void DestoryCar()
    {
        Game.PlayEffect.PlayGameEffect("car_drop", Vector3.zero, Vector3.forward, _btnTrash.gameObject, 2f);
        RefreshEarnings();
    }

    private void CloseUIOfflineMoney()
    {
        isShowOffLineMoney = false;
        JudgeGuide();
    }

    private void FreeBonusTime()
    {
        m_FreeCars.gameObject.SetActive(true);
        Global.gPlayerData.ShowFreeBonusTime = GameDefine.ShowFreeFounsTime;
    }

    private void ShowFreeBonusTime()
    {
        m_FreeCars.gameObject.SetActive(false);
        Global.gPlayerData.FreeBonusTime = GameDefine.FreeBonusTime;
    }

    private void LockCars(int obj)
    {

        int maxLockIndex = Global.gPlayerData.iMaxLockedCarId;
        int showNeedLv = GameDefine.ShowUpLevelPanelNeedLv;
        if (maxLockIndex > showNeedLv)
        {
            PageMgr.ShowPage<UINewCar>();
        }
        if (maxLockIndex >= GameDefine.ShowNewCarEffectLevel)
        {
            Game.PlayEffect.PlayGameEffect("car_get", effectPos, Vector3.forward, m_leftExpandNode.gameObject, 30);
        }
    }
    /// <summary>
    /// 刷新免费获得的汽车
    /// </summary>
    private void RefreshFreeGetCar(int gunId)
    {
        CacheCarData data = new CacheCarData();
        data.Init(gunId, CarBoxType.Type01, false);
        EventManager.Trigger<CacheCarData, System.Action<CarItem>>(EventEnum.CreateBoxCar, data, (item) =>
        {
            if (item != null)
            {
                float number = 0;
                var tweener = DOTween.To(() => number, (x) => number = x, 1.05f, 0.2f).SetEase(Ease.OutBack);
                Vector3 vec = Vector3.zero;
                tweener.OnUpdate(() =>
                {
                    vec.x = vec.y = vec.z = number;
                    item.GunIconGameObject.transform.localScale = vec;
                });
                tweener.OnComplete(() =>
                {
                    DOTween.To(() => number, (x) => number = x, 1f, 0.2f).SetEase(Ease.OutBack).OnUpdate(() =>
                    {
                        vec.x = vec.y = vec.z = number;
                        item.GunIconGameObject.transform.localScale = vec;
                    });
                });
            }
        });
    }
    /// <summary>
    /// 游戏内update
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        UpdateCarRotation(deltaTime);

        UpdateCarEarnings(deltaTime);

        UpdateFreeDropCar(deltaTime);
        UpdateCacheDataCar(deltaTime);
    }

    private void UpdateCacheDataCar(float deltaTime)
    {
        if (IsCanRefreshCacheData && isActived)
        {
            m_CurCacheDataCarTime += deltaTime;
            if (m_CurCacheDataCarTime >= m_MaxCacheDataCarTime)
            {
                m_CurCacheDataCarTime = 0f;
                m_MergeCarMgr.RefreshCacheCarData();
            }
        }
    }

    private void UpdateFreeDropCar(float deltaTime)
    {
        if (Global.gPlayerData.iGuideId < GuideEnum.Guide_Main_Ready)
        {
            return;
        }
        if (m_CurDropCarTime > 0f)
        {
            m_CurDropCarTime -= deltaTime;
            if (m_CurDropCarTime <= 0f)
            {
                m_CurDropCarTime = GameDefine.FreeDropCarTime;
                PowerUpMgr.CreateFreeDropCar();
            }
        }
    }

    private void UpdateCarEarnings(float deltaTime)
    {
        for (int _index = 0; _index < m_MergeCarMgr._arrayItem.Count; _index++)
        {
            if (m_MergeCarMgr._arrayItem[_index].IsHaveCars)
            {
                m_MergeCarMgr._arrayItem[_index].Update(deltaTime);
            }
        }
    }

    private void UpdateCarRotation(float deltaTime)
    {
        #region 转车自动开灯
        if (isActived && m_CarModel != null)
        {
            m_CarModel.transform.Rotate(0f, -rotationSpeed * deltaTime, 0f);
            float y = m_CarModel.transform.localEulerAngles.y;
            if (y <= 270 && y >= 246)
            {
                ChangeState(LightState.LightStart);
            }
            else if (y < 246 && y >= 114)
            {
                ChangeState(LightState.LightLoop);
            }
            else if (y < 114 && y >= 90)
            {
                ChangeState(LightState.LightEnd);
            }
            else if (y < 90 && y >= 66)
            {
                ChangeState(LightState.LightBackStart);
            }
            else if ((y < 66 && y >= 0) || (y <= 360 && y >= 294))
            {
                ChangeState(LightState.LightBackLoop);
            }
            else if (y < 294 && y > 270)
            {
                ChangeState(LightState.LightBackEnd);
            }
        }
        #endregion
    }

    enum LightState
    {
        None, LightStart, LightLoop, LightEnd, LightBackStart, LightBackLoop,
        LightBackEnd
    }

    //车灯脚本状态
    Game.PlayEffect Light_R_Eff;
    Game.PlayEffect Light_L_Eff;
    Game.PlayEffect Light_bR_Eff;
    Game.PlayEffect Light_bL_Eff;
    private LightState m_CurLightState = LightState.None;
    private LightState m_LastLightState = LightState.None;
    Tweener punchScale;
    private void ChangeState(LightState state)
    {
        m_CurLightState = state;

        if ((m_CurLightState == LightState.None) || (m_CurLightState != m_LastLightState))
        {
            switch (m_CurLightState)
            {
                case LightState.LightStart:
                    StartLight();
                    break;

                case LightState.LightLoop:
                    LoopLight();
                    break;

                case LightState.LightEnd:
                    EndLight();
                    break;

                case LightState.LightBackStart:
                    StartBackLight();
                    break;

                case LightState.LightBackLoop:
                    LoopBackLight();
                    break;

                case LightState.LightBackEnd:
                    EndBackLight();
                    break;

                default:
                    break;
            }
            m_LastLightState = m_CurLightState;
        }
    }

    private void StartLight()
    {
        if (Light_R != null)
        {
            Light_R_Eff = Game.PlayEffect.PlayGameEffect("car_light_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_R.gameObject, startShowTotalTime);
        }
        if (Light_L != null)
        {
            Light_R_Eff = Game.PlayEffect.PlayGameEffect("car_light_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_L.gameObject, startShowTotalTime);
        }
    }

    private void LoopLight()
    {
        if (Light_R != null)
        {
            Light_R_Eff = Game.PlayEffect.PlayGameEffect("car_light_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_R.gameObject, 4.0f + 1.5f);
        }
        if (Light_L != null)
        {
            Light_L_Eff = Game.PlayEffect.PlayGameEffect("car_light_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_L.gameObject, 4.0f + 1.5f);
        }
    }

    private void EndLight()
    {
        if (Light_R != null)
        {
            Light_R_Eff = Game.PlayEffect.PlayGameEffect("car_light_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_R.gameObject, startShowTotalTime);
        }
        if (Light_L != null)
        {
            Light_L_Eff = Game.PlayEffect.PlayGameEffect("car_light_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_L.gameObject, startShowTotalTime);
        }
    }

    private void StartBackLight()
    {
        if (Light_Back_R != null)
        {
            Light_bR_Eff = Game.PlayEffect.PlayGameEffect("car_light_back_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_R.gameObject, startShowTotalTime);
        }
        if (Light_Back_L != null)
        {
            Light_bL_Eff = Game.PlayEffect.PlayGameEffect("car_light_back_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_L.gameObject, startShowTotalTime);
        }
    }

    private void LoopBackLight()
    {
        if (Light_Back_R != null)
        {
            Light_bR_Eff = Game.PlayEffect.PlayGameEffect("car_light_back_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_R.gameObject, 4f + 1.5f);
        }
        if (Light_Back_L != null)
        {
            Light_bL_Eff = Game.PlayEffect.PlayGameEffect("car_light_back_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_L.gameObject, 4f + 1.5f);
        }
    }

    private void EndBackLight()
    {
        if (Light_Back_R != null)
        {
            Light_bR_Eff = Game.PlayEffect.PlayGameEffect("car_light_back_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_R.gameObject, startShowTotalTime);
        }
        if (Light_Back_L != null)
        {
            Light_bL_Eff = Game.PlayEffect.PlayGameEffect("car_light_back_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_L.gameObject, startShowTotalTime);
        }
    }

    private void RefreshEarningsText()
    {
        setEarningsText();
        UpdateCarItemEarnings();
    }

    private void StopSpeedUp()
    {
        setEarningsText();
        TimerMgr.Instance.Destroy("speedUp");
        _SpeedUpText.text = "X2";
    }

    private void SpeedUp()
    {
        setEarningsText();
        TimerMgr.Instance.AddTimerRepeat("speedUp", 1.0f, () =>
        {
            if (Global.gPlayerData.speedUp != null && Global.gPlayerData.speedUp.durationTime > 0f)
            {
                var time = Util.ChageSecondsToMinutes(Mathf.CeilToInt(Global.gPlayerData.speedUp.durationTime));
                _SpeedUpText.text = time;
            }
        });
    }

    void setEarningsText()
    {
        float moneyShopNum = 1;
        if (Global.gPlayerData.Money5Time > 0)
        {
            moneyShopNum = 5f;
        }
        moneyShopNum = moneyShopNum + ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Add);
        string moneyShopStr = moneyShopNum * 100 + "%";
        ExtendTool.SetText(m_BuffText, "BonusNums", moneyShopStr);
        int moneySpeedNum = Global.gPlayerData.SpeedUpTime > 0 ? 2 : 1;
        string moneySpeedStr = moneySpeedNum * 100 + "%";
        ExtendTool.SetText(m_SpeedBuffText, "speedNums", moneySpeedStr);
        string str = Util.GetTransLationText("speedDesc");
        moneySpeed = PowerUpMgr.getEarnings(m_MergeCarMgr._arrayItem);
        decimal totalSpeed = (decimal)moneyShopNum * moneySpeedNum;
        ExtendTool.FormatCoin(_earningsText, moneySpeed * totalSpeed, 2, str, 1);
    }

    void ChangeLevel()
    {
        ExtendTool.SetText(m_LevelText, "Level", Global.gPlayerData.iMapLevel.ToString());
    }

    void showOfflineMoney()
    {
        if (Global.gPlayerData.iGuideId < GuideEnum.Guide_Main_Ready)
        {
            return;
        }
        var time = System.DateTime.Now - Global.gPlayerData.LastOffLineTime;
        int offLineTimeSecond = (int)time.TotalSeconds;
        int offLineTimeMinute = (int)time.TotalMinutes;
        JudgeOfflineTimeFreeCar(offLineTimeSecond);
        if (offLineTimeSecond < 120)
        {
            return;
        }

        var moneySpeedPerMinute = moneySpeed * 1 * 60;//每一分钟收益
        decimal moneyOfflineNum = 0;//离线总收益
        //离线等级
        var offlineList = Game.TableMgr.GetInstance().GeOfflineRewardDescList();
        for (int i = 0; i < offlineList.Count; i++)
        {
            var info = offlineList[i];
            var minTime = info.min_time;
            var maxTime = info.max_time;
            var multiple = info.revenue_multiple;
            if (offLineTimeMinute > minTime)
            {
                float timeInEachRange = 0;
                if (offLineTimeMinute >= maxTime)
                {
                    timeInEachRange = (maxTime - minTime);
                }
                else
                {
                    timeInEachRange = (offLineTimeMinute - minTime);
                }

                var moneyInRange = moneySpeedPerMinute * (decimal)timeInEachRange * (decimal)multiple;
                moneyOfflineNum = moneyOfflineNum + moneyInRange;
            }
            else
            {
                break;
            }
        }

        isShowOffLineMoney = moneyOfflineNum > 0;
        if (isShowOffLineMoney)
        {
            PageMgr.ShowPage<UIOfflineMoney>(moneyOfflineNum);
        }
    }

    private void JudgeOfflineTimeFreeCar(int seconds)
    {
        int dropCarTime = GameDefine.FreeDropCarTime;
        int freeCarNum = seconds / dropCarTime;
        freeCarNum = freeCarNum > GameDefine.OfflineFreeDropCarNum ? GameDefine.OfflineFreeDropCarNum : freeCarNum;
        int emptyGridNum = m_MergeCarMgr.GetNoHaveCarsLength();
        freeCarNum = freeCarNum >= emptyGridNum ? emptyGridNum : freeCarNum;
        if (freeCarNum > 0)
        {
            PowerUpMgr.CreateFreeDropCar(freeCarNum);
        }
    }

    private void RefreshDaiBiText()
    {
    }

    void RefreshDiamondText()
    {
        ExtendTool.FormatCoin(_diamondText, Global.gPlayerData.iOwnDiamond);
    }

    void RefreshEarnings()
    {
        setEarningsText();
    }

    void SelectCars(int carId)
    {
        Global.gPlayerData.iCurUsedCarId = carId;
        CarMgr.GetInstance().CreateCar();
        loadCarModel();
    }

    void ChangeCars(int id)
    {
        if (Global.gPlayerData.iCurUsedCarId == id) return;
        Global.gPlayerData.iCurUsedCarId = id;
        CarMgr.GetInstance().CreateCar();
        loadCarModel();

        ThirdPartEventTool.UnitCarLevel(id);
        RefreshShopRedPoint();
    }

    Vector3 moneyTextValue = new Vector3(.2f, .2f, .2f);
    Vector3 diamondTextValue = new Vector3(.2f, .2f, .2f);

    void RefreshOwnMoneyText(decimal old, decimal change)
    {
        ExtendTool.FormatCoin(_playerMoneyText, Global.gPlayerData.nOwnMoney);
        float number = 0;
        float maxValue = 1;
        float duration = 0.2f;
        decimal curMoneyData = 0;
        var tweener = DOTween.To(() => number, (x) => number = x, maxValue, duration).OnUpdate(() =>
        {
            curMoneyData = old + change * (decimal)number;
            ExtendTool.FormatCoin(_playerMoneyText, curMoneyData);
        })
.OnComplete(() =>
{
    ExtendTool.FormatCoin(_playerMoneyText, Global.gPlayerData.nOwnMoney);
});
        if (punchScale != null)
        {
            punchScale.Kill();
            _playerMoneyText.transform.localScale = Vector3.one;
        }
        punchScale = _playerMoneyText.transform.DOPunchScale(moneyTextValue, duration, 10, 1).OnComplete(() =>
        {
            _playerMoneyText.transform.localScale = Vector3.one;
        });
        RefreshBuyGunBtn(_curGunId);
    }

    void RefreshBuyGunBtn(int gunid)
    {
        _curGunId = gunid;
        var gunDesc = Game.TableMgr.GetInstance().GetCarDesc(gunid);
        _oneKeyBuyIcon.sprite = ResourceMgr.LoadSprite("UIAtlas/Cars/" + gunDesc.icon);
        decimal shopPrice = PowerUpMgr.getShopPirce(gunid) * (decimal)(1f - ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount));
        _btnOneKeyBuy.interactable = Global.gPlayerData.JudgeMoneyIsFull(shopPrice);
        ExtendTool.FormatCoin(_oneKeyBuyText, shopPrice);
    }

    private void registerCompents()
    {
        Debug.Log(string.Format("w={0}--h={1}SystemInfo.deviceModel = {2}", Screen.width, Screen.height, SystemInfo.deviceModel));
        var leftNode = RegistCompent<RectTransform>("leftTopNode");
        var rightNode = RegistCompent<RectTransform>("rightTopNode");
        Vector3 leftPos = leftNode.anchoredPosition;
        Vector3 rightPos = rightNode.anchoredPosition;
        if (Util.Flag_ExternScreen())
        {
            leftPos.y = -53;
            rightPos.y = -192 - 53;
        }
        else
        {
            leftPos.y = -9;
            rightPos.y = -192 - 9;
        }
        leftNode.anchoredPosition = leftPos;
        rightNode.anchoredPosition = rightPos;

        _playerMoneyText = RegistCompent<Text>("leftTopNode/img_gold_res_bg/Text_gold_num");
        _earningsText = RegistCompent<Text>("leftTopNode/img_gold_res_bg/Text_earn_speed");
        _diamondText = RegistCompent<Text>("leftTopNode/img_diamond_res_bg/Text_diamond_num");

        _diamondIconTrans = RegistCompent<RectTransform>("leftTopNode/img_diamond_res_bg/img_icon_diamond");
        MoneyIconTrans = RegistCompent<RectTransform>("leftTopNode/img_gold_res_bg/img_icon_gold");
        img_diamond_res_bg = RegistCompent<RectTransform>("leftTopNode/img_diamond_res_bg");
        img_money_res_bg = RegistCompent<RectTransform>("leftTopNode/img_gold_res_bg");

        var btnText = RegistCompent<Text>("bottomNode/leftExpandNode/btnFight/Text");
        ExtendTool.SetText(btnText, "play");
        _btnOneKeyBuy = RegistBtnAndClick("bottomNode/btnOneKeyBuy", onBtnOneKeyBuy);
        _btnTrash = RegistCompent<Image>("bottomNode/btnTrash");
        _btnShop = RegistBtnAndClick("bottomNode/btnShop", onBtnShop);
        var shopRedPoint = RegistCompent<Text>("bottomNode/btnShop/shopRedPoint/text");
        ExtendTool.SetText(shopRedPoint, "mianfei");
        RegistBtnAndClick("bottomNode/btnSpeed", onBtnSpeedUp);
        _DiamondBtn = RegistBtnAndClick("leftTopNode/img_diamond_res_bg/moneybutton", onBtnDiamond);
        var _DiamondAddBtn = RegistCompent<Image>("leftTopNode/img_diamond_res_bg/btnAddDiamond");
        _DiamondBtn.gameObject.SetActive(false);
        _DiamondAddBtn.gameObject.SetActive(false);
        _moneyBtn = RegistBtnAndClick("leftTopNode/img_gold_res_bg/moneybutton", onBtnMoney);

        _oneKeyBuyIcon = RegistCompent<Image>("bottomNode/btnOneKeyBuy/img_gun");
        _oneKeyBuyText = RegistCompent<Text>("bottomNode/btnOneKeyBuy/text_price");

        _btnFight = RegistBtnAndClick("bottomNode/leftExpandNode/btnFight", onBtnFight);

        _earningTextUpAni = RegistCompent<Animator>("bottomNode/ShowLabel/earningslabel");
        _earningTrans = _earningTextUpAni.transform;
        _earningTrans.gameObject.SetActive(false);
        _ShopText = RegistCompent<Text>("bottomNode/btnShop/ShopText");
        ExtendTool.SetText(_ShopText, "Shop");
        _SpeedUpText = RegistCompent<Text>("bottomNode/btnSpeed/ShopText");

        m_CarRoot = RegistCompent<Transform>("bottomNode/leftExpandNode/CarRoot");

        m_leftExpandNode = RegistCompent<Transform>("bottomNode/leftExpandNode");

        m_LevelText = RegistCompent<Text>("LevelText");

        m_SettingsText = RegistCompent<Text>("rightTopNode/SettingsBtn/time");
        ExtendTool.SetText(m_SettingsText, "Settings");
        m_AdsText = RegistCompent<Text>("rightTopNode/AdsBtn/time");
        ExtendTool.SetText(m_AdsText, "Ads");
        m_RankText = RegistCompent<Text>("rightTopNode/RankBtn/time");
        ExtendTool.SetText(m_RankText, "Rank");
        m_LoginText = RegistCompent<Text>("leftTopNode/Btns/LoginBtn/time");
        ExtendTool.SetText(m_LoginText, "Login");
        m_TaskText = RegistCompent<Text>("rightTopNode/TaskBtn/time");
        ExtendTool.SetText(m_TaskText, "Task");
        m_BuffText = RegistCompent<Text>("leftTopNode/BUFF/value");
        m_SpeedBuffText = RegistCompent<Text>("leftTopNode/SpeedBUFF/value");
        m_SettingsBtn = RegistBtnAndClick("rightTopNode/SettingsBtn", onBtnSettings);

        m_AdsBtn = RegistBtnAndClick("rightTopNode/AdsBtn", onBtnAds);
        m_RankBtn = RegistBtnAndClick("rightTopNode/RankBtn", onBtnRank);
        m_RankBtn.gameObject.SetActive(false);
        m_LoginBtn = RegistBtnAndClick("leftTopNode/Btns/LoginBtn", onBtnLogin);
        m_TaskBtn = RegistBtnAndClick("rightTopNode/TaskBtn", onBtnTask);
        m_TimeBtn = RegistBtnAndClick("leftTopNode/Btns/TimeBtn", onBtnTime);
        m_SpinBtn = RegistBtnAndClick("rightTopNode/SpinBtn", onBtnSpin);
        m_MemberBtn = RegistBtnAndClick("leftTopNode/Btns/MemberBtn", onMemberBtn);
        m_RecycleBtn = RegistBtnAndClick("leftTopNode/Btns/recycleBtn", onRecycleBtn);
        var title = RegistCompent<Text>("leftTopNode/Btns/recycleBtn/time");
        ExtendTool.SetText(title, "recycleTitle");
        var timeText = RegistCompent<Text>("leftTopNode/Btns/TimeBtn/time");
        ExtendTool.SetText(timeText, "Time_Warp");
        var spinText = RegistCompent<Text>("rightTopNode/SpinBtn/time");
        ExtendTool.SetText(spinText, "freespin_title");


        m_ChangeCarBtn = RegistBtnAndClick("bottomNode/leftExpandNode/ChangeCarBtn", onBtnChangeCar);

        var sprChange = RegistCompent<Image>("bottomNode/leftExpandNode/ChangeCar");
        EventTriggerListener.Get(sprChange.gameObject).onClick = onBtnChangeHandler;
        m_FreeCars = RegistCompent<Image>("bottomNode/leftExpandNode/FreeCars");
        EventTriggerListener.Get(m_FreeCars.gameObject).onClick = OnFreeCars;
        m_FreeCars.gameObject.SetActive(false);

        m_SpinRedPoint = RegistCompent<Image>("rightTopNode/SpinBtn/spinRedPoint");
        var spinRedText = RegistCompent<Text>("rightTopNode/SpinBtn/spinRedPoint/text");
        ExtendTool.SetText(spinRedText, "mianfei");

        m_SignInRedPoint = RegistCompent<Image>("leftTopNode/Btns/LoginBtn/loginRedPoint");
        m_TaskRedPoint = RegistCompent<Image>("rightTopNode/TaskBtn/taskRedPoint");
        m_ShopRedPoint = RegistCompent<Image>("bottomNode/btnShop/shopRedPoint");
        m_GoldEffectObj = RegistCompent<RectTransform>("GoldEffect").gameObject;
        m_GoldEffectObj.SetActive(false);
        m_LvExpSlider = RegistCompent<Slider>("leftTopNode/img_LvExp_res_bg/Slider");
        m_LvText = RegistCompent<Text>("leftTopNode/img_LvExp_res_bg/Level");
        m_MaxText = RegistCompent<Text>("leftTopNode/img_LvExp_res_bg/maxText");
        ExtendTool.SetText(m_MaxText, "LevelMax");
    }

    private void RefreshRecycleBtnShow()
    {
        bool active = Global.gPlayerData.iOwnDaiBi > 0;
        m_RecycleBtn.gameObject.SetActive(active);
    }

    private void onRecycleBtn(string obj)
    {
        PageMgr.ShowPage<UIFeedback>();
    }

    private void onMemberBtn(string obj)
    {
    }

    private void onBtnSpin(string obj)
    {
        PageMgr.ShowPage<UIWheelsurf>();
    }

    private void onBtnTime(string obj)
    {
        PageMgr.ShowPage<UITimeItem>();
    }

    private void onBtnChangeHandler(GameObject go)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        onBtnChangeCar(null);
    }

    private void OnFreeCars(GameObject go)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        Global.gPlayerData.FreeBonusTime = 0f;
        m_FreeCars.gameObject.SetActive(false);
        PageMgr.ShowPage<UIFreeBonus>();
    }

    private void RefreshFreeCar()
    {
        int turnOnLevel = Util.Str2Int(Game.TableMgr.GetInstance().GetConfDesc(Excel_Conf.open_airDrop_level).Value);
        if (Global.gPlayerData.iPlayerLv == turnOnLevel)
        {
            if (Global.gPlayerData.FreeBonusTime <= 0)
            {
                if (!Global.gPlayerData.isShowAirDrop)
                {
                    Global.gPlayerData.ShowFreeBonusTime = GameDefine.ShowFreeFounsTime;
                    m_FreeCars.gameObject.SetActive(true);
                    Global.gPlayerData.isShowAirDrop = true;
                }
                else
                {
                    m_FreeCars.gameObject.SetActive(false);
                }
            }
            else
            {
                m_FreeCars.gameObject.SetActive(false);
            }
        }
        else
        {
            if (Global.gPlayerData.FreeBonusTime == 0)
            {//普通情况下空投图标倒计时
                Global.gPlayerData.ShowFreeBonusTime = GameDefine.ShowFreeFounsTime;
                m_FreeCars.gameObject.SetActive(true);
            }
            else
            {//没有空投倒计时 或空投倒计时大于0
                m_FreeCars.gameObject.SetActive(false);
            }
        }
    }

    private void onBtnChangeCar(string obj)
    {
        PageMgr.ShowPage<UISelectCar>();
    }

    private void onBtnTask(string obj)
    {
        PageMgr.ShowPage<UITask>();
    }

    private void onBtnLogin(string obj)
    {
        PageMgr.ShowPage<UISignIn>();
    }

    private void onBtnRank(string obj)
    {
        PageMgr.ShowPage<UIRank>();
    }

    private void onBtnAds(string obj)
    {
    }

    IEnumerator StartSendEvent()
    {
        yield return new WaitForSeconds(1.5f);
        TipsMgr.GetInstance().ShowTips("发送事件完成！");
    }

    void onAdColse()
    {
        Debug.Log("onAdColse");

    }

    private void onBtnSettings(string obj)
    {
        PageMgr.ShowPage<UISettings>();
    }

    float rotationSpeed = 24;
    void loadCarModel()
    {
        rotationSpeed = 24;
        int carid = Global.gPlayerData.iCurUsedCarId;

        if (m_CarModel != null)
        {
            UnityEngine.Object.Destroy(m_CarModel);
            m_CarModel = null;
        }

        CarDesc carDesc = Game.TableMgr.GetInstance().GetCarDesc(carid);
        m_CarModel = ResourceMgr.LoadCar(carDesc.model);
        m_CarModel.transform.SetParent(m_CarRoot.transform);
        ExtendTool.ChangeLayer(m_CarModel, LayerMask.NameToLayer("UI"));
        m_CarModel.transform.localPosition = Vector3.zero;
        m_CarModel.transform.localScale = new Vector3(carDesc.uiScale, carDesc.uiScale, carDesc.uiScale);
        m_CarModel.transform.localEulerAngles = new Vector3(0f, 270, 0f);

        Transform[] arrayTransform = m_CarModel.GetComponentsInChildren<Transform>();
        for (int i = 0; i < arrayTransform.Length; i++)
        {
            if (arrayTransform[i].name == "Light_R")
            {
                Light_R = arrayTransform[i];
            }
            else if (arrayTransform[i].name == "Light_L")
            {
                Light_L = arrayTransform[i];
            }
            else if (arrayTransform[i].name == "Light_R_back")
            {
                Light_Back_R = arrayTransform[i];
            }
            else if (arrayTransform[i].name == "Light_L_back")
            {
                Light_Back_L = arrayTransform[i];
            }
            else if (arrayTransform[i].name == "texiaoguadian")
            {
                Game.PlayEffect.PlayGameEffect("car_weiqi", new Vector3(0, 0, 0), Vector3.forward, arrayTransform[i].gameObject);
            }
            else if (arrayTransform[i].name == "Jingdeng_Top")
            {
                Game.PlayEffect.PlayGameEffect("car_040_jingdeng", new Vector3(0, 0, 0), Vector3.forward, arrayTransform[i].gameObject);
            }
        }
    }

    Transform Light_R;
    Transform Light_L;
    Transform Light_Back_R;
    Transform Light_Back_L;
    void onBtnMoney(string obj)
    {
        PageMgr.ShowPage<UIExchange>();
    }

    void onBtnDiamond(string obj)
    {
        if (UIDiamondShopMgr.GetInstance().GetShopList().Count > 0)
        {
            PageMgr.ShowPage<UIDiamondShop>();
        }
    }

    Tweener diamondScale;
    Tweener moneyScale;
    public void PlayDiamondIconScaleAnimation()
    {
        if (diamondScale != null)
        {
            diamondScale.Kill();
            _diamondIconTrans.transform.localScale = Vector3.one;
        }
        diamondScale = _diamondIconTrans.transform.DOPunchScale(diamondTextValue, 0.2f, 10, 1).OnComplete(() =>
        {
            _diamondIconTrans.transform.localScale = Vector3.one;
        });
    }
    /// <summary>
    /// 金币图标放大收缩
    /// </summary>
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

    private void PlayEarningsTextUp(decimal earnings, Vector3 pos)
    {
        if (!isActived) return;
        Transform item = PoolHelper.Inst.Spawn<Transform>(_earningTrans);
        if (item.parent == null)
        {
            item.SetParent(_earningTrans.parent);
            item.localScale = Vector3.one;
        }
        item.localPosition = pos;
        ExtendTool.FormatCoin(item.Find("Text").GetComponent<Text>(), earnings, 2, "+$");
        PoolHelper.Inst.Recycle<Transform>(_earningTrans, item, .5f);
    }

    private Vector3 effectPos = new Vector3(0f, -51, 0f);
    private float startShowTotalTime = 1f;
    void onBtnFight(string obj)
    {
        CameraMgr.g_Init.ChangeRunPos();
        if (GameInit.g_Init.isTest)
        {
            GameInit.g_Init.IsPlay = true;
            CarMgr.GetInstance().PlayerCar.StartPlay();
        }
        else
        {
            if (GuideMgr.Second != null)
            {
                if (UIGuide.instance != null)
                {
                    UIGuide.instance.SetPosition(false);
                }
                Global.gPlayerData.iGuideId = GuideEnum.Guide02;
                PageMgr.ShowPage<UIGuideFight>();
            }
            else
            {
                FogMgr.GetInstance().OpenFog(NewMapRoad.Inst().skyColor());
                PageMgr.ShowPage<UICountDown>();
            }
        }
        PageMgr.ClosePage<UIGameMain>();
    }

    void onBtnShop(string obj)
    {
        PageMgr.ShowPage<UIShop>();
    }

    void onBtnSpeedUp(string obj)
    {
        PageMgr.ShowPage<UISpeed>();
    }

    void onBtnOneKeyBuy(string obj)
    {
        decimal gunShopPrice = PowerUpMgr.getShopPirce(_curGunId) * (decimal)(1f - ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount));
        SoundMgr.GetInstance().Play2DSound(AudioType.BuyCar);
        if (Global.gPlayerData.nOwnMoney >= gunShopPrice)
        {
            EventManager.Trigger<int, System.Action<CarItem>>(EventEnum.CreateCar, _curGunId, (item) =>
{
    if (item != null)
    {
        Global.gPlayerData.ConsumeMoney(gunShopPrice);
        Global.gPlayerData.buyCarsNum[_curGunId - 1]++;
        RefreshBuyGunBtn(PowerUpMgr.getMostCostEffectiveCar());
        float number = 0;
        var tweener = DOTween.To(() => number, (x) => number = x, 1.05f, 0.2f).SetEase(Ease.OutBack);
        Vector3 vec = Vector3.zero;
        tweener.OnUpdate(() =>
        {
            vec.x = vec.y = vec.z = number;
            item.GunIconGameObject.transform.localScale = vec;
        });
        tweener.OnComplete(() =>
        {
            DOTween.To(() => number, (x) => number = x, 1f, 0.2f).SetEase(Ease.OutBack).OnUpdate(() =>
            {
                vec.x = vec.y = vec.z = number;
                item.GunIconGameObject.transform.localScale = vec;
            });
        });
        PowerUpMgr.CheckNeedShowBuyCarFreeLevelUp(item);
        if (GuideMgr.Fourth != null)
        {
            GuideMgr.Fourth(m_MergeCarMgr.IsHaveSameGunIdItem());
        }
    }
    else
    {
        TipsMgr.GetInstance().ShowTips("GarageFull");
    }
});
        }
        else
        {
            PageMgr.ShowPage<UIFreeMoney>();
        }
    }

    void CreateCar(CarItem item)
    {
#if UNITY_EDITOR
        Debug.Log("Create item " + item.GunId);
#endif
    }

    private void BeginDragCar()
    {
    }

    public override void Refresh()
    {
        base.Refresh();
        if (!isShowOffLineMoney)
        {
            JudgeGuide();
        }
        RefreshShowGoldEffect();
    }

    public bool isActive;
    public override void Active()
    {
        base.Active();
        isActive = true;
        if (Global.gPlayerData.speedUp != null && Global.gPlayerData.speedUp.durationTime > 0f)
        {
            SpeedUp();
        }

        RefreshFreeCar();
        InitOwnMoneyText();
        EventManager.Add<MoneyType>(EventEnum.MoneyEffectPlayUpdate, MoneyEffectPlayUpdate);
    }

    private void MoneyEffectPlayUpdate(MoneyType type)
    {
        if (type == MoneyType.Diamond)
        {
            PlayDiamondIconScaleAnimation();
        }
        else
        {
            PlayMoneyIconScaleAnimation();
        }

    }

    public override void Hide()
    {
        base.Hide();
        isActive = false;
        OpenBox();
        EventManager.Remove<MoneyType>(EventEnum.MoneyEffectPlayUpdate, MoneyEffectPlayUpdate);
    }

    private void OpenBox()
    {
        for (int i = 0; i < m_MergeCarMgr._curArrItem.Count; ++i)
        {
            if (!m_MergeCarMgr._curArrItem[i].CarBoxIsOpen && m_MergeCarMgr._curArrItem[i].GunId > 0)
            {
                m_MergeCarMgr._curArrItem[i].OpenBoxCar();
            }
        }
    }

    private void RefreshShowGoldEffect()
    {
        m_GoldEffectObj.SetActive(Global.gPlayerData.Money5Time > 0);
        setEarningsText();
        UpdateCarItemEarnings();
    }

    private void UpdateCarItemEarnings()
    {
        for (int i = 0; i < m_MergeCarMgr._curArrItem.Count; ++i)
        {
            if (m_MergeCarMgr._curArrItem[i].IsHaveCars && m_MergeCarMgr._curArrItem[i].GunId > 0)
            {
                m_MergeCarMgr._curArrItem[i].UpdateEarnings();
            }
        }
    }

    private void InitAllRedPoint()
    {
        RefreshSpinRedPoint();
        RefreshLoginRedPoint();
        RefreshTaskRedPoint();
        RefreshShopRedPoint();
    }

    private void RefreshSpinRedPoint()
    {
        bool isActive = Global.gPlayerData.SpinRewardNum > 0;
        m_SpinRedPoint.gameObject.SetActive(isActive);
    }

    private void RefreshLoginRedPoint()
    {
        var isOpen = Global.gPlayerData.signInTime.Year == System.DateTime.Now.Year && Global.gPlayerData.signInTime.Month == System.DateTime.Now.Month && Global.gPlayerData.signInTime.Day == System.DateTime.Now.Day;
        if (isOpen && Global.gPlayerData.signInDays == 0)
        {
            m_SignInRedPoint.gameObject.SetActive(true);
        }
        else
        {
            m_SignInRedPoint.gameObject.SetActive(!isOpen);
        }
    }

    private void RefreshTaskRedPoint()
    {
        bool isActive = TaskMgr.GetInstance().JudgeShowRedPoint(TaskTypeEnum.All);
        m_TaskRedPoint.gameObject.SetActive(isActive);
    }

    private void RefreshShopRedPoint()
    {
        CarDesc carDesc = Game.TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId);
        bool isActive = Global.gPlayerData.fFreeGetCarTime == 0 && carDesc.bonusCar_level != -1;
        m_ShopRedPoint.gameObject.SetActive(isActive);
    }

    private void RefreshLvExpSlider()
    {
        if (Global.gPlayerData.iPlayerLv >= 30)
        {
            m_MaxText.gameObject.SetActive(true);
            m_LvExpSlider.value = 1f;
        }
        else
        {
            m_MaxText.gameObject.SetActive(false);
            UserLevelDataDesc data = Game.TableMgr.GetInstance().GetUserLevelDataDesc(Global.gPlayerData.iPlayerLv);
            m_LvExpSlider.value = (float)Global.gPlayerData.iPlayerExp / data.level_up_exp;
        }
        m_LvText.text = Global.gPlayerData.iPlayerLv.ToString();
    }

    private void RefreshRoleLevelOpen()
    {
        int curLv = Global.gPlayerData.iPlayerLv;
        int spinLevel = Util.Str2Int(Game.TableMgr.GetInstance().GetConfDesc(Excel_Conf.open_spin_level).Value);
        int timeLevel = Util.Str2Int(Game.TableMgr.GetInstance().GetConfDesc(Excel_Conf.open_timeItem_level).Value);
        m_TimeBtn.gameObject.SetActive(curLv >= timeLevel);
        m_SpinBtn.gameObject.SetActive(curLv >= spinLevel);
        m_MemberBtn.gameObject.SetActive(false);
        RefreshFreeCar();
    }
}
