/*
 * A lazily created single instance answers shop questions from the car and item tables and the
 * player's saved state. It decides how a car id can be bought relative to the highest unlocked
 * car, which cars stand for each shop tier, and the best bonus from bought items of one effect
 * type.
 */
using System;
using System.Collections.Generic;
using Game;

public class ShopMgr
{
    private static ShopMgr g_Instance = null;
    private List<CarDesc> ShopCarList;
    private List<int> itemList;
    public static ShopMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new ShopMgr();
        }
        return g_Instance;
    }

    //是否锁定返回优惠原价
    public ShopLockEnum isShopUnLock(int carid)
    {
        var info = TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId);
        // The thresholds come from the highest unlocked car's row: with gold level 8 and diamond
        // level 10, car 9 gives Diamond and car 11 gives UnLock.
        if (carid <= info.unlock_buy_gold_level)
        {
            return ShopLockEnum.Coin;
        }
        else if (carid <= info.unlock_buy_diamond_level)
        {
            return ShopLockEnum.Diamond;
        }

        return ShopLockEnum.UnLock;
    }
    //获取商店现在解锁到的枪
    public int getShopLockgunid()
    {
        var info = TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId);
        return info.unlock_buy_gold_level;
    }

    //获取商店显示的枪系列
    public List<CarDesc> GetShopCarList()
    {
        List<CarDesc> list = TableMgr.GetInstance().GetCarDescList();
        // The list is built once and cached. It keeps the first row of each run of equal
        // unlock_buy_gold_level, so levels 1,1,2,2,3 keep rows 0, 2 and 4.
        if (ShopCarList == null)
        {
            ShopCarList = new List<CarDesc>();

            int lastGoldLevel = -1;

            for (int i = 0; i < list.Count; i++)
            {
                if (lastGoldLevel == -1)
                {
                    ShopCarList.Add(list[i]);
                    lastGoldLevel = list[i].unlock_buy_gold_level;
                }
                else
                {
                    if (list[i].unlock_buy_gold_level != lastGoldLevel)
                    {
                        lastGoldLevel = list[i].unlock_buy_gold_level;
                        ShopCarList.Add(list[i]);
                    }
                }
            }
        }

        return ShopCarList;
    }

    //获取按钮加成百分比
    public float GetOtherShopBuff(ShopItemEffectType type)
    {
        float retValue = 0;

        if (itemList == null)
        {
            itemList = new List<int>();
        }
        else
        {
            itemList.Clear();
        }

        foreach (var v in Global.gPlayerData.buyItemDic)
        {
            if (TableMgr.GetInstance().GetItemDesc(v.Key).type == (int)type)
            {
                itemList.Add(v.Key);
            }
        }

        // Bonuses don't add up: only the highest bought item id of the type counts, and its value
        // is a percent, so 50 returns 0.5. No matching items return 0.
        if (itemList.Count > 0)
        {
            itemList.Sort((a, b) => { return a - b; });
            retValue = TableMgr.GetInstance().GetItemDesc(itemList[itemList.Count - 1]).value;
        }

        return retValue / 100.0f;
    }
}
