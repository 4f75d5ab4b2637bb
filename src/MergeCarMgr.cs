/*
 * Manages a grid of CarItem slots inside a UI node, puts new cars into random free slots, and
 * queues cars that did not fit. InitItem must run first, because it stores the node, builds the
 * shared CarItemDrag, creates the grid and subscribes to the create and refresh events. The number
 * of active slots comes from max_plane for the player's level and bounds most slot loops. Queued
 * CacheCarData lives in the player's data list, and CacheCarDataLength mirrors its count.
 * RefreshCacheCarData moves as many queued cars as there are empty slots. After a successful drag,
 * earnings refresh and the guide gets a matching pair or ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GamePlayer;
using DG.Tweening;

//飞机合并管理器
public class MergeCarMgr
{

    /// <summary>
    /// Slots in grid order, so entry i is the object named gunItem i. It stays null until InitItem
    /// runs.
    /// </summary>
    public List<CarItem> _arrayItem;
    public List<CarItem> _curArrItem
    {
        get { return _arrayItem; }
    }
    public void ResetDrag()
    {
        for (int i = 0; i < _arrayItem.Count; i++)
        {
            _arrayItem[i].ResetDrag();
        }
    }
    //已拥有的飞机数量
    public int GetHaveCarsLength()
    {
        int length = 0;
        for (int i = 0; i < _curArrItem.Count; i++)
        {
            if (_curArrItem[i].IsHaveCars)
            {
                length++;
            }
        }
        return length;
    }
    //格子中没有飞机的数量
    public int GetNoHaveCarsLength()
    {
        int length = 0;
        for (int i = 0; i < _curArrItem.Count; i++)
        {
            if (!_curArrItem[i].IsHaveCars)
            {
                length++;
            }
        }
        return length;
    }

    /// <summary>
    /// The starting value is replaced from the level table on every grid build. The list keeps any
    /// items beyond a smaller count, because the grid never removes items.
    /// </summary>
    int CurGunItemCount = 4;
    /// <summary>
    /// RowMax is used only to work out the gap, and ColMax caps the number of rows.
    /// </summary>
    int RowMax = 4; //4个一行
    int ColMax = 3;

    /// <summary>
    /// Anchored y of the first row; each later row sits 147 lower.
    /// </summary>
    private float TopOffset = 100;
    /// <summary>
    /// Kept equal to the queue's Count by the methods below.
    /// </summary>
    public int CacheCarDataLength;
    //获取未创建飞机数据的数量
    public void InitCacheCarData()
    {
        if (Global.gPlayerData.CacheCarDataList != null)
        {
            // If the list is null, the previous value is kept.
            CacheCarDataLength = Global.gPlayerData.CacheCarDataList.Count;
        }
    }
    //添加未创建飞机数据
    public void AddCacheCarData(CacheCarData data)
    {
        if (Global.gPlayerData.CacheCarDataList == null)
        {
            Global.gPlayerData.CacheCarDataList = new List<CacheCarData>();
        }
        Global.gPlayerData.CacheCarDataList.Add(data);
        CacheCarDataLength = Global.gPlayerData.CacheCarDataList.Count;
    }
    //弹出飞机数据
    public CacheCarData GetCacheCarData()
    {
        CacheCarData data = null;
        // Items leave in first-in, first-out order. CacheCarDataList must already exist, either
        // from saved data or from AddCacheCarData.
        if (Global.gPlayerData.CacheCarDataList.Count > 0)
        {
            data = Global.gPlayerData.CacheCarDataList[0];
            Global.gPlayerData.CacheCarDataList.RemoveAt(0);
            CacheCarDataLength = Global.gPlayerData.CacheCarDataList.Count;
        }
        return data;
    }
    //将未创建的飞机创建出来
    public void RefreshCacheCarData()
    {
        if (CacheCarDataLength > 0)
        {
            int length = 0;
            int maxRectLength = GetNoHaveCarsLength();
            if (maxRectLength > 0)
            {
                // Takes the smaller number: 5 queued cars and 3 empty slots create 3 and leave 2
                // queued. The null callback is allowed because the CacheCarData overload checks
                // for it.
                length = CacheCarDataLength >= maxRectLength ? maxRectLength : CacheCarDataLength;

                for (int i = 0; i < length; i++)
                {
                    CreateItem(GetCacheCarData(), null);
                }
            }
        }
    }

    //排序
    public void SortCarItemList()
    {
        if (_arrayItem != null && _arrayItem.Count > 0)
        {
            for (int i = 0; i < CurGunItemCount; i++)
            {
                if (_arrayItem[i].transform.name == i.ToString())
                {
                    _arrayItem[i].transform.SetSiblingIndex(i);
                }
            }
        }
    }


    public CarItemDrag ItemDrag
    {
        get { return _itemDrag; }
    }
    /// <summary>
    /// Built in InitItem with GetGunItem to resolve the object under a drag and onDragEndCallBack
    /// to react when a drag ends.
    /// </summary>
    private CarItemDrag _itemDrag;


    public delegate CarItem GetGunItemByGameObject(GameObject go);
    public delegate void DragEndCallBack(int n); //结束拖拽的回调
    Transform gunNodeTrans;
    /// <summary>
    /// Matches either the slot's root or its icon object, within the active slots only; returns
    /// null when nothing matches.
    /// </summary>
    private CarItem GetGunItem(GameObject go)
    {
        CarItem item = null;
        for (int i = 0; i < CurGunItemCount; i++)
        {
            if (_arrayItem[i].gameObject == go || _arrayItem[i].GunIconGameObject == go)
            {
                item = _arrayItem[i];
                break;
            }
        }
        return item;
    }

    public GameObject GetGunItemObjByIndex(int i)
    {
        return _curArrItem[i].gameObject;
    }

    //初始化
    public void InitItem(Transform trans)
    {
        gunNodeTrans = trans;
        _itemDrag = new CarItemDrag(trans.Find("DragIcon") as RectTransform, GetGunItem, onDragEndCallBack);
        _arrayItem = new List<CarItem>();
        CreateCarItemGrid();
        // The CreateCar event carries a car id and CreateBoxCar carries a CacheCarData, while
        // RefreshCarList rebuilds the layout so a new level can add slots.
        EventManager.Add<int, System.Action<CarItem>>(EventEnum.CreateCar, CreateItem);
        //刷新界面时可调用（商店购买飞机，未创建的飞机刷新时&与上面存在一定的重复）
        EventManager.Add<CacheCarData, System.Action<CarItem>>(EventEnum.CreateBoxCar, CreateItem);
        EventManager.Add(EventEnum.RefreshCarList, CreateCarItemGrid);
    }

    void CreateCarItemGrid()
    {
        CurGunItemCount = Game.TableMgr.GetInstance().GetUserLevelDataDesc(Global.gPlayerData.iPlayerLv).max_plane;
        RectTransform rect = gunNodeTrans as RectTransform;
        GameObject itemPrefab = (GameObject)Resources.Load("UIPrefab/gunItem", typeof(GameObject));
        RectTransform itemRT = itemPrefab.GetComponent<RectTransform>();

        //宽
        float w = rect.rect.width;
        float h = rect.rect.height;

        //4个一行
        float gap = (w - itemRT.rect.width * RowMax) / (RowMax + 1);
        float heightSpace = -147f;

        // Two items per row unless that would need more than ColMax rows. With 8 items, 8/2 = 4 >
        // 3, so each row holds ceil(8/3) = 3.
        int counts = 2;
        if (((float)CurGunItemCount) / counts > ColMax)
        {
            counts = Mathf.CeilToInt(CurGunItemCount / (float)ColMax);
        }

        Vector2 itemPos = Vector2.zero;
        int index = 0;
        int leftWork = CurGunItemCount;
        for (int y = 0; y < ColMax; y++)
        {
            // With 8 items and 3 per row, the rows get 3, 3 and then 2. The last row leaves
            // leftWork unchanged, but the index check below ends the method.
            int rowCount = leftWork > counts ? counts : leftWork;

            leftWork = leftWork - counts < 0 ? leftWork : leftWork - counts;

            // itemScale only enters the width used to centre the row and is not applied to the
            // items.
            float itemScale = 1.5f;
            switch (rowCount)
            {
                case 1:
                    itemScale = 2f;
                    break;
                case 2:
                    itemScale = 1.5f;
                    break;
                case 3:
                    itemScale = 1.3f;
                    break;
                case 4:
                    itemScale = 1.25f;
                    break;
                case 5:
                    itemScale = 1.2f;
                    break;
            }

            //计算锚位置
            float totalWidth = itemRT.rect.width * itemScale * rowCount + gap * (rowCount + 1);
            itemPos.x = -totalWidth / 2;
            itemPos.y = TopOffset + y * heightSpace;
            for (int x = 0; x < counts; x++)
            {
                index++;

                // Leaves the whole method once every active slot is placed, even partway through a
                // row.
                if (index > CurGunItemCount)
                {
                    return;
                }

                GameObject itemToBeCreated = null;
                
                itemPos.x = itemPos.x + gap + itemRT.rect.width;
                //实例化 OR 设置锚
                //设置加入到队列
                if (_arrayItem.Count >= index)
                {
                    itemToBeCreated = _arrayItem[index - 1].gameObject;
                    RectTransform inst_transfrom = itemToBeCreated.transform as RectTransform;

                    inst_transfrom.anchoredPosition = itemPos;
                    _arrayItem[index - 1].UpdateCenterPos();

                    continue;
                }


                itemToBeCreated = GameObject.Instantiate(itemPrefab, gunNodeTrans);
                itemToBeCreated.name = "gunItem" + (index - 1);
                itemToBeCreated.transform.SetSiblingIndex(index - 1);
                RectTransform inst = itemToBeCreated.transform as RectTransform;

                inst.anchoredPosition = itemPos;

                // The CarItem's index is its position in _arrayItem.
                CarItem car = new CarItem(itemToBeCreated.transform, _itemDrag, index - 1);
                _arrayItem.Add(car);
            }

        }

    }

    public void DestroyItem()
    {

    }

    public void CreateItem(CacheCarData carData, System.Action<CarItem> cb)
    {
        RandIndexCreateItem(carData, cb);
    }
    //重载创建函数
    public void CreateItem(int gunid, System.Action<CarItem> cb)
    {
        RandIndexCreateItem(gunid, cb);
    }
    /// <summary>
    /// 随机创建车函数
    /// </summary>
    private void RandIndexCreateItem(CacheCarData carData, System.Action<CarItem> cb)
    {
        List<int> carList = new List<int>();
        int isCreateAbleCarsLength = 0;
        // Only active slots that report isCanCreate are candidates.
        for (int i = 0; i < CurGunItemCount; i++)
        {
            if (_arrayItem[i].isCanCreate)
            {
                isCreateAbleCarsLength++;
                carList.Add(i);
            }
        }

        if (isCreateAbleCarsLength > 0)
        {
            // Picks among the free slots: free slots 1, 4 and 6 give a random 0 to 2, which maps
            // back to 1, 4 or 6.
            isCreateAbleCarsLength = UnityEngine.Random.Range(0, isCreateAbleCarsLength);
            CarItem item = _arrayItem[carList[isCreateAbleCarsLength]];
            item.ActiveGuns(carData);
            carList.Clear();

            if (cb != null) cb(item);
        }
        else
        {
            // When no slot is free, the callback gets null.
            if (cb != null) cb(null);
        }
    }

    /// <summary>
    /// 随机创建车函数
    /// </summary>
    private void RandIndexCreateItem(int gunid, System.Action<CarItem> cb)
    {
        //创建池子
        List<int> carList = new List<int>();
        int isCreateAbleCarsLength = 0;
        //记录--可创建飞机的格子下标
        for (int i = 0; i < CurGunItemCount; i++)
        {
            if (_arrayItem[i].isCanCreate)
            {
                isCreateAbleCarsLength++;
                carList.Add(i);
            }
        }
        //可创建飞机的格子大于0  创建飞机
        if (isCreateAbleCarsLength > 0)
        {
            // During Guide03 the first free slot is always used, so placement is deterministic for
            // that guide step.
            if (Global.gPlayerData.iGuideId == GuideEnum.Guide03)
            {
                isCreateAbleCarsLength = 0;
            }
            else
            {
                isCreateAbleCarsLength = UnityEngine.Random.Range(0, isCreateAbleCarsLength);
            }
            CarItem item = _arrayItem[carList[isCreateAbleCarsLength]];
            item.ActiveGuns(gunid);
            carList.Clear();

            // Unlike the CacheCarData overload, cb is called without a null check, so callers must
            // pass one.
            cb(item);
            
            // Earnings refresh only when a car was actually placed.
            EventManager.Trigger(EventEnum.RefreshEarnings);
        }
        else
        {
            cb(null);
        }
    }
    
    private void Guide_MergeGun()
    {
        if(IsHaveSameGunIdItem() != null)
        {
            
        }
    }

    private void onDragEndCallBack(int state)
    {
        // Only state 1 triggers any action; other states are ignored.
        if (state == 1)
        {
            EventManager.Trigger(EventEnum.RefreshEarnings);
            // The guide's Fourth step gets a same-id pair when one exists; otherwise the third
            // guide ends.
            if(GuideMgr.Fourth != null)
            {
                var list = IsHaveSameGunIdItem();
                if (list != null)
                {
                    GuideMgr.Fourth(list);
                }
                else
                {
                    GuideMgr.EndThridGuide();
                }
            }
        }
    }



    /// <summary>
    /// Returns the GameObjects of the first pair of slots, in list order, that share a positive
    /// GunId, or null if there is none. A GunId of 0 or less counts as empty, and the search covers
    /// the whole list rather than only the active slots.
    /// </summary>
    public List<GameObject> IsHaveSameGunIdItem()
    {
        for (int i = 0; i < _arrayItem.Count; i++)
        {
            if (_arrayItem[i].GunId > 0)
            {
                for (int j = i + 1; j < _arrayItem.Count; j++)
                {
                    if (_arrayItem[j].GunId == _arrayItem[i].GunId)
                    {
                        List<GameObject> list = new List<GameObject>();
                        list.Add(_arrayItem[i].gameObject);
                        list.Add(_arrayItem[j].gameObject);
                        return list;
                    }
                    
                }
            }
        }
        return null;
    }
}
