/*
 * Runs one cell of the car merge grid. It shows a car id on a UI cell, stores that id in
 * Global.gPlayerData.curItemCarId[index], and pays earnings at a timed interval. Drag events on
 * the icon go to a CarItemDrag, which reports the drop back through OnDragEndHit on the target
 * cell. That call merges equal ids into an upgrade, swaps different ids, or moves the car into an
 * empty cell. A car can also arrive as a closed box, which opens on click or when a timer runs
 * out. Update must be called every frame with deltaTime to drive both the box timer and the
 * payouts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.EventSystems;

public class CarItem
{
    /// <summary>
    /// Half-transparent white tint for the icon while it is being dragged; OnEndDrag sets it back
    /// to Color.white.
    /// </summary>
    readonly Color greycolor = new Color(1f, 1f, 1f, 0.5f);

    /// <summary>当前枪 ID </summary>
    int curgunid;
    /// <summary>
    /// Index into curItemCarId; the constructor also uses it as the transform's name.
    /// </summary>
    int index;
    public Transform transform;
    CarItemDrag itemdrag;
    Image bgImg;
    Image gunIcon;
    Image m_LvBg;
    Text levelText;
    bool isgrey;
    bool ishaveGuns;
    public GameObject SelectIconObj;

    bool isDarging;
    /// <summary>
    /// True from a successful merge hit until upgradeGuns runs at the end of the level-up
    /// animation. During that time GunId reports one level higher than curgunid.
    /// </summary>
    bool isInUpgardeTime;
    /// <summary>
    /// Seconds between payouts, taken from the table's gold_interval in milliseconds divided by
    /// 1000.
    /// </summary>
    float period;
    public float curTime;
    /// <summary>
    /// Gold added on each payout; UpdateEarnings recomputes it whenever the car id changes.
    /// </summary>
    decimal earnings;
    bool m_CarBoxIsOpen = false;
    public bool IsMergeing = false;

    public CarDesc m_CarDesc;
    PointerEventData eventData;

    /// <summary>
    /// Centre of the drop hit box in anchored coordinates, used by IsHitCurItem.
    /// </summary>
    Vector2 CenterPos;

    System.Action m_ShakeEndCallBack;
    float m_CurShakeDeltaTime = 0;
    float m_MaxShakeDelteTime = 5;
    float m_MaxShakeTime = 0.3f;

    bool m_IsShake = false;
    int m_ShakeNum = 0;
    float m_StartShakeDeltaTime = 0;

    /// <summary>
    /// 显示BoxEffect的时间
    /// </summary>
    float m_ShowBoxEffectTime = 0;

    /// <summary>
    /// 显示BoxEffect的最长时间
    /// </summary>
    float m_ShowBoxEffectMaxTime = 10;

    /// <summary>
    /// Box effect created by ActiveGuns(CacheCarData). It is hidden when the box opens and
    /// destroyed when another box replaces it.
    /// </summary>
    GameObject m_BoxEffectObj;

    public CarItem( Transform trans, CarItemDrag drag, int index )
    {
        transform = trans;
        this.index = index;
        itemdrag = drag;
        // The hit centre sits 45 units above the cell's anchored position; UpdateCenterPos must
        // recompute it if the cell moves.
        CenterPos = (transform as RectTransform).anchoredPosition + new Vector2( 0, 45 );
        transform.name = index.ToString();

        bgImg = trans.GetComponent<Image>();

        gunIcon = trans.Find( "gun_Icon" ).GetComponent<Image>();
        // The icon, not the cell background, is the drag handle, so it must receive raycasts.
        gunIcon.raycastTarget = true;
        GameObject go = gunIcon.gameObject;
        go.tag = "GunsItem";

        EventTriggerListener.Get( go ).onBeginDrag = OnBeginDrag;
        EventTriggerListener.Get( go ).onDrag = OnDrag;
        EventTriggerListener.Get( go ).onEndDrag = OnEndDrag;

        levelText = trans.Find( "lv_bg/lv_text" ).GetComponent<Text>();
        m_LvBg = trans.Find( "lv_bg" ).GetComponent<Image>();
        levelText.raycastTarget = false;
        SelectIconObj = trans.Find( "SelectIcon" ).gameObject;
        SelectIconObj.SetActive( false );

        // A click on the whole cell goes to OnClick, which only opens closed boxes.
        EventTriggerListener.Get( gameObject ).onClick = OnClick;

        // A stored id of 0 or less means the cell is empty. Otherwise the car is restored and
        // curTime starts at a random value in [0, 3), so restored cells do not all pay out on the
        // same frame.
        if ( Global.gPlayerData.curItemCarId[index] <= 0 )
        {
            DestroyGun();
        }
        else
        {

            ActiveGuns( Global.gPlayerData.curItemCarId[index] );
            curTime = UnityEngine.Random.Range( 0f, 3f );
        }

        IsMergeing = false;
    }
    public int GunId
    {
        get
        {
            // Returns 0 for an empty cell. During an upgrade it returns the next level, for
            // example curgunid 4 reports 5, so drags and events see the level being created.
            return ishaveGuns ? (isInUpgardeTime ? curgunid + 1 : curgunid) : 0;
        }
    }

    public bool IsHaveCars
    {
        get
        {
            return ishaveGuns;
        }
    }

    public bool CarBoxIsOpen
    {
        get { return m_CarBoxIsOpen; }
    }

    /// <summary>
    /// 把正在拖动的车放回原界面
    /// </summary>
    public void ResetDrag()
    {
        // Reuses the event data saved in OnBeginDrag to end a drag in progress from code.
        if ( isDarging )
        {
            OnEndDrag( eventData );
        }
    }

    void OnBeginDrag( PointerEventData _eventData )
    {
        // Dragging is allowed only for a cell that holds an opened car, is not already greyed, and
        // is not in the middle of a merge.
        if ( ishaveGuns && !isgrey && m_CarBoxIsOpen && IsMergeing == false )
        {
            eventData = _eventData;
            itemdrag.OnBeginDrag( this, gunIcon.rectTransform.position );
            isDarging = true;
            ChangeGrey();
            EventManager.Trigger<int, int>( EventEnum.OnBeginDrag, this.GunId, this.index );
        }
    }
    void OnDrag( PointerEventData eventData )
    {
        if ( isDarging )
        {
            itemdrag.OnDrag( this, eventData );
        }
    }
    void OnEndDrag( PointerEventData eventData )
    {
        if ( isDarging )
        {
            // itemdrag handles the drop, normally calling OnDragEndHit on the target cell. After
            // that, this cell's drag and grey state are cleared.
            itemdrag.OnEndDrag( this, eventData );
            isDarging = false;
            isgrey = false;
            gunIcon.color = Color.white;

            EventManager.Trigger( EventEnum.OnEndDrag );
        }
    }

    /// <summary>
    /// Reports its result through _cb: 1 when a merge starts, 0 otherwise. Example: a dragged car
    /// of GunId 3 dropped on this cell with curgunid 3, below MaxCarLevel, empties the dragged
    /// cell. It then sets isInUpgardeTime and plays the level-up animation, which calls upgradeGuns
    /// to make level 4.
    /// </summary>
    public void OnDragEndHit( CarItem dragItem, MergeCarMgr.DragEndCallBack _cb )
    {
        if ( ishaveGuns )
        {
            //正在合并
            if ( IsMergeing || CarBoxIsOpen == false )
            {
                _cb.Invoke( 0 );
                return;
            }
            if ( dragItem.GunId == this.curgunid && curgunid < GameDefine.MaxCarLevel )
            {
                dragItem.DestroyGun();
                isInUpgardeTime = true;
                SoundMgr.GetInstance().Play2DSound( AudioType.Merge );
                _cb.Invoke( 1 );
                itemdrag.PlayLevelUpAni( this, curgunid, bgImg.rectTransform, upgradeGuns );
                EventManager.Trigger( EventEnum.CombinationCar );
                return;
            }
            // Different ids swap places; the old id is kept first because ActiveGuns overwrites
            // curgunid.
            int id = curgunid;
            ActiveGuns( dragItem.GunId );
            dragItem.ActiveGuns( id );
        }
        else
        {
            // Dropping on an empty cell moves the car there and empties the source cell.
            ActiveGuns( dragItem.GunId );
            dragItem.DestroyGun();
        }

        _cb.Invoke( 0 );
    }


    public void DestroyGun()
    {
        // Removes every PlayEffect object under the cell, such as the open-box effect, before the
        // cell is hidden.
        var effects = transform.GetComponentsInChildren<Game.PlayEffect>();
        if ( effects != null )
        {
            for ( int i = 0; i < effects.Length; i++ )
            {
                UnityEngine.Object.Destroy( effects[i].gameObject );
            }
        }

        // Writes -1 to the saved grid, so a rebuilt CarItem treats this cell as empty.
        Global.gPlayerData.curItemCarId[index] = -1;
        SetActive( false );
        curgunid = -1;
        ishaveGuns = false;
        isgrey = false;
        isDarging = false;
    }
    public void ChangeGrey()
    {
        isgrey = true;
        gunIcon.color = greycolor;
    }
    //升级
    public void upgradeGuns( int n = 1 )
    {
        // The flag is cleared first, so the cell stops reporting the pending level even when the
        // car is already at the maximum level and nothing else changes.
        isInUpgardeTime = false;
        if (curgunid < GameDefine.MaxCarLevel)
        {
            //更新可购买的枪支
            if(curgunid + n > Global.gPlayerData.iMaxLockedCarId){
                Global.gPlayerData.iMaxLockedCarId = curgunid + n;
                EventManager.Trigger(EventEnum.RefreshBuyGunBtn, PowerUpMgr.getMostCostEffectiveCar());
                EventManager.Trigger(EventEnum.LockCars, curgunid + n);
                EventManager.Trigger(EventEnum.ChangeCars, curgunid +n);
            }
            
            // Experience comes from the car before the upgrade. After ActiveGuns, curgunid holds
            // the new id, which DragCreateCar receives.
            AddPlayerExp( curgunid );
            ActiveGuns( curgunid + n );
            EventManager.Trigger<int>( EventEnum.DragCreateCar, curgunid );
        }
    }

    public void UpdateEarnings()
    {
        // earnings = output_gold × (1, or 5 while Money5Time > 0, plus the shop Add buff).
        // Example: output_gold 10, Money5Time active and a buff of 0.5 give 10 × 5.5 = 55.
        m_CarDesc = TableMgr.GetInstance().GetCarDesc( curgunid );
        float Money5TimeAdd = 1;
        if ( Global.gPlayerData.Money5Time > 0 )
        {
            Money5TimeAdd = 5;
        }
        earnings = m_CarDesc.output_gold * (decimal)( Money5TimeAdd + ShopMgr.GetInstance().GetOtherShopBuff( ShopItemEffectType.Add ) );
    }

    //激活枪支
    public void ActiveGuns( int gunid )
    {
        // ActiveGuns(int) always leaves the cell as an opened car with its level badge and icon
        // visible, replacing any box display.
        if ( ishaveGuns == false )
        {
            SetActive( true );
            ishaveGuns = true;

            //回到原先的状态
            SelectIconObj.SetActive( false );
        }

        m_LvBg.gameObject.SetActive( true );

        m_CarBoxIsOpen = true;
        curgunid = gunid;
        Global.gPlayerData.curItemCarId[index] = gunid;

        UpdateEarnings();

        // Depends on UpdateEarnings having loaded m_CarDesc for the new id just before.
        period = m_CarDesc.gold_interval / 1000f;
        levelText.text = gunid.ToString();
        gunIcon.gameObject.SetActive( true );
        if ( m_BoxEffectObj != null )
            m_BoxEffectObj.SetActive( false );
        gunIcon.overrideSprite = ResourceMgr.LoadSprite( "UIAtlas/Cars/" + TableMgr.GetInstance().GetCarDesc( gunid ).icon );
    }

    /// <summary>
    /// Toggles only the direct children; the cell's own object stays active.
    /// </summary>
    void SetActive( bool isShow )
    {
        if ( isShow )
        {
            for ( int i = 0, cnt = transform.childCount; i < cnt; i++ )
            {
                transform.GetChild( i ).gameObject.SetActive( true );
            }
        }
        else
        {
            for ( int i = 0, cnt = transform.childCount; i < cnt; i++ )
            {
                transform.GetChild( i ).gameObject.SetActive( false );
            }
        }
    }

    public void Update( float deltaTime )
    {
        // Box countdown: after m_ShowBoxEffectMaxTime seconds (10) the box opens on its own.
        // m_BoxEffectObj is set whenever the timer is started, so it is not null here.
        if ( m_ShowBoxEffectTime > 0 )
        {
            m_ShowBoxEffectTime -= deltaTime;
            if ( m_ShowBoxEffectTime <= 0 )
            {
                m_ShowBoxEffectTime = 0;
                m_BoxEffectObj.SetActive( false );
                OpenBoxCar();
            }
        }

        if ( ishaveGuns && m_CarBoxIsOpen )
        {
            curTime += deltaTime;
            float speedup = 1f;
            // While speedUp has time left the period is halved, for example 4 s becomes 2 s.
            // curTime is reset to 0 rather than reduced, so any extra time past the period is
            // dropped.
            float deltaPeriod = period;
            if ( Global.gPlayerData.speedUp != null && Global.gPlayerData.speedUp.durationTime > 0 )
            {
                speedup = 2;//加速赚钱为2倍
            }
            if ( speedup > 0 )
            {
                deltaPeriod /= speedup;
            }
            if ( curTime >= deltaPeriod )
            {
                revenue();
                curTime = 0;
            }
        }
    }

    void revenue()
    {
        Global.gPlayerData.ChangeMoney( earnings );
        EventManager.Trigger<decimal, Vector3>( EventEnum.PlayEarningsTextUp, earnings, transform.localPosition );
    }
    public bool isCanCreate
    {
        get
        {
            return !ishaveGuns;
        }
    }

    public GameObject gameObject
    {
        get
        {
            return transform.gameObject;
        }
    }
    public GameObject GunIconGameObject
    {
        get
        {
            return gunIcon.gameObject;
        }
    }
    public void UpdateCenterPos()
    {
        CenterPos = ( transform as RectTransform ).anchoredPosition + new Vector2( 0, 45 );
    }

    public bool IsHitCurItem( Vector2 point )
    {
        // The hit box is 128 by 130 units around CenterPos; a closed box never counts as a hit.
        return m_CarBoxIsOpen && Mathf.Abs( CenterPos.x - point.x ) < 64 && Math.Abs( CenterPos.y - point.y ) < 65;
    }

    /// <summary>
    /// Adds the merge experience for car curCarId and raises at most one player level per call,
    /// carrying the rest over. Example: level_up_exp 100 and current exp 90 plus 30 gives 120, so
    /// the level goes up by one and exp becomes 20. When level_up_exp is 0, no experience is added.
    /// </summary>
    public void AddPlayerExp( int curCarId )
    {
        int exp = TableMgr.GetInstance().GetCarDesc( curCarId ).merge_exp;
        UserLevelDataDesc desc = TableMgr.GetInstance().GetUserLevelDataDesc( Global.gPlayerData.iPlayerLv );
        if ( desc.level_up_exp > 0 )
        {
            Global.gPlayerData.iPlayerExp = Global.gPlayerData.iPlayerExp + exp;
            if ( Global.gPlayerData.iPlayerExp >= desc.level_up_exp ) //升级
            {
                Global.gPlayerData.iPlayerLv++;
                Global.gPlayerData.iPlayerExp -= desc.level_up_exp;
                EventManager.Trigger( EventEnum.RefreshPlayerLevelUp );

                // The level-up page and car-list refresh appear only once the guide is complete.
                if( (int)Global.gPlayerData.iGuideId >= (int)GuideEnum.Complete )
                {
                    PageMgr.ShowPage<UILevelUp>();
                    EventManager.Trigger( EventEnum.RefreshCarList );
                }
                

                int id = Global.gPlayerData.iPlayerLv;
                // Past the last table level the method returns early, so RefreshPlayerExp is not
                // sent.
                if ( id > TableMgr.GetInstance().GetUserLevelDataDescList().Count )
                {
                    return;
                }
            }
        }

        EventManager.Trigger( EventEnum.RefreshPlayerExp );
    }

    void StartShake()
    {
        m_IsShake = true;
    }

    void UpdateShake()
    {
        // Each call flips the icon's tilt between +5 and -5 degrees on z.
        m_ShakeNum++;
        Quaternion qua = gunIcon.rectTransform.localRotation;
        if ( m_ShakeNum % 2 == 0 )
        {
            gunIcon.rectTransform.localRotation = Quaternion.Euler( qua.x, qua.y, 5 );
        }
        else
        {
            gunIcon.rectTransform.localRotation = Quaternion.Euler( qua.x, qua.y, -5 );
        }
    }


    void StopShake()
    {
        m_ShakeNum = 0;
        m_IsShake = false;
        gunIcon.rectTransform.localRotation = Quaternion.identity;

        // The shake-end callback runs once and is then cleared.
        if ( m_ShakeEndCallBack != null )
        {
            m_ShakeEndCallBack();
            m_ShakeEndCallBack = null;
        }
    }

    void OnClick(GameObject go)
    {
        // Only a cell holding an unopened box reacts to a click.
        if (m_CarBoxIsOpen)
        {
            return;
        }
        if (!IsHaveCars)
        {
            return;
        }
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        OpenBoxCar();
    }

    /// <summary>
    /// 开启宝箱
    /// </summary>
    public void OpenBoxCar()
    {
        // Cancels the auto-open timer so Update does not open the box a second time.
        m_ShowBoxEffectTime = 0;
        if ( m_BoxEffectObj != null )
            m_BoxEffectObj.SetActive( false );
        if ( UIGameMain.Instance.isActive )
        {
            SoundMgr.GetInstance().Play2DSound( AudioType.Merge, false, 1 );
        }
        // Re-activating the same id sets m_CarBoxIsOpen, shows the icon and level badge, and hides
        // the box effect.
        ActiveGuns( curgunid );
        Game.PlayEffect.PlayGameEffect( "car_compose", Vector3.zero, Vector3.forward, gameObject, 2f, null );

        EventManager.Trigger( EventEnum.RefreshEarnings );
    }

    /// <summary>
    /// 以宝箱形式放入车辆
    /// </summary>
    /// <param name="carData"></param>
    public void ActiveGuns( CacheCarData carData )
    {
        if ( ishaveGuns == false )
        {
            SetActive( true );
            ishaveGuns = true;

            //回到原先的状态
            SelectIconObj.SetActive( false );
        }
        
        m_CarBoxIsOpen = carData.IsOpen;
        curgunid = carData.carId;
        Global.gPlayerData.curItemCarId[index] = carData.carId;

        UpdateEarnings();

        period = TableMgr.GetInstance().GetCarDesc( curgunid ).gold_interval / 1000f;

        m_LvBg.gameObject.SetActive( false );

        string effName = null;
        switch( carData.BoxType )
        {
            case CarBoxType.Type01:
                effName = "typeBox_1";
                break;
            case CarBoxType.Type02:
                effName = "typeBox_2";
                break;
            case CarBoxType.Type03:
                effName = "typeBox_3";
                break;

        }

        gunIcon.gameObject.SetActive( false );
        // Any earlier box effect is destroyed before a new one is loaded and attached to the cell.
        if ( m_BoxEffectObj != null )
            GameObject.Destroy( m_BoxEffectObj );
        m_BoxEffectObj = ResourceMgr.LoadEffect( effName );
        m_BoxEffectObj.SetActive( true );
        Util.SetParent( m_BoxEffectObj, gameObject );
        m_ShowBoxEffectTime = m_ShowBoxEffectMaxTime;
    }

    void OnBoxEffectClick(GameObject go)
    {
        OpenBoxCar();
    }
}
