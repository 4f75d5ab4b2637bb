/*
 * Static economy helpers read car rows from TableMgr and the player's saved state to price shop
 * cars, rank them by price per unit of output, and pay out gold for each board slot.
 * RefreshAllCarEarnings takes each frame's delta time and scales output by m_ShopBuff, which stays
 * at 1 until ResetShotBuff reads the shop items. The other methods roll a random free level-up
 * offer and pick weighted random cars for ad or free drops.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpMgr
{
    /// <summary>
    /// Gold multiplier for RefreshAllCarEarnings; an Add-type item value of 20 makes it 1 + 0.2 =
    /// 1.2.
    /// </summary>
    private static decimal m_ShopBuff = 1;

    //获取商店现在解锁到的车辆
    public static int getShopLockCarId()
    {
        var info = TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId);

        return info.unlock_buy_gold_level;
    }
    //获取当前最佳性价比的车辆
    public static int getMostCostEffectiveCar()
    {
        int lockedGunId = getShopLockCarId();
        // Compares only the five ids that end at the shop limit, clamped at 1: a limit of 10 scans
        // 6 to 10, and a limit of 3 scans 1 to 3.
        int minGunId = Mathf.Max(lockedGunId - 4, 1);

        int mostGunId = minGunId;
        decimal MostCharm = new decimal(9999999,0,0,false,0);
        for(int i = minGunId; i <= lockedGunId;i++)
        {
            decimal price = getShopPirce(i);
            decimal earns = getCarEarings(i);

            // A lower price per unit of output is better. The strict comparison keeps the lower id
            // on a tie.
            decimal charm = price / earns;
            
            if(charm < MostCharm)
            {
                MostCharm = charm;
                mostGunId = i;
            }
        }

        return mostGunId;
    }
    //获取车辆的收益
    public static decimal getCarEarings(int carid)
    {
        var carDesc = TableMgr.GetInstance().GetCarDesc(carid);
        return carDesc.output_gold_second;
    }
    //获取车辆的基础价格
    public static decimal getShopPirce(int gunId)
    {
        var gunInfo = TableMgr.GetInstance().GetCarDesc(gunId);

        // The price grows geometrically with the number already bought, and buyCarsNum counts from
        // zero while car ids start at 1: buy_gold 100, add_gold 1.5 and two bought give 225.
        float priceRate = Mathf.Pow(gunInfo.add_gold, Global.gPlayerData.buyCarsNum[gunId - 1]);
        return gunInfo.buy_gold * (decimal)priceRate;
    }
    //获取总收益
    public static decimal getEarnings(List<CarItem> arr)
    {
        decimal earn = new decimal(0.0f);

        for (int j = 0, c = arr.Count; j < c; j++)
        {
            // Skips empty slots and unopened boxes, so an empty list gives 0.
            if(arr[j].GunId > 0 && arr[j].CarBoxIsOpen)
            {
                earn += getCarEarings(arr[j].GunId);
            }
        }

        return earn;
    }

    public static void ResetShotBuff()
    {
        //商店道具的额外增益
        m_ShopBuff = 1 + (decimal)ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Add);
    }
//	刷新所有车辆收益
    public static void RefreshAllCarEarnings(float deltaTime)
    {
        List<CarItem> arr = UIGameMain.Instance.m_MergeCarMgr._curArrItem;

        float durationTime = Global.gPlayerData.speedUp == null ? 0 : Global.gPlayerData.speedUp.durationTime;
        float money5Time = Global.gPlayerData.Money5Time;
        for (int i = 0; i < arr.Count; i++)
        {
            if (arr[i].IsHaveCars && arr[i].CarBoxIsOpen)
            {
                decimal money = new decimal(0);
                if(money5Time > 0)
                    money = arr[i].m_CarDesc.output_gold * m_ShopBuff * 5;
                else
                    money = arr[i].m_CarDesc.output_gold * m_ShopBuff;

                // gold_interval is in milliseconds: 2000 pays every 2 s, or every 1 s while a
                // speed-up has time left.
                float interval = arr[i].m_CarDesc.gold_interval / 1000.0f;

                arr[i].curTime += deltaTime;

                float rate = 1f;//双倍时间

                float timer = interval;

                if(durationTime>0)
                {
                    rate =2f;
                }

                if (rate > 0)
                {
                    timer /= rate;
                }
                // A slot pays at most once per call, and curTime resets to 0 instead of keeping
                // the overshoot.
                if (arr[i].curTime >= timer)
                {
                    //如果当前金钱+产生金钱出现最大值溢出，将其设置为最大值
                    if (Global.gPlayerData.nOwnMoney >= new decimal(-1,-1,-1,false,0) - (money))//检查溢出
                    {
                        Global.gPlayerData.nOwnMoney = new decimal(-1, -1, -1, false, 0);
                    }
                    else
                    {
                        Global.gPlayerData.nOwnMoney += (money);
                    }
                    arr[i].curTime = 0;
                }
            }
        }
    }
//	检查是否需要弹出额外升级界面
    public static void CheckNeedShowBuyCarFreeLevelUp(CarItem item)
    {
        int data_iMaxLockedgunId = Global.gPlayerData.iMaxLockedCarId;
        if (data_iMaxLockedgunId < 7)
        {
            return;
        }

        //timestamp 时间戳：某一刻时间 用来计算时间差用
        var data_timestamp = Global.gPlayerData.LastFreeUpgrade;
        var Timestamp = System.DateTime.Now.Ticks;

        // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds. A stored
        // timestamp of 0 skips the cooldown.
        int second = (int)((Timestamp - data_timestamp) / 10000000);
        //在有免费升级次数的情况下免费升级次数的间隔
        if (data_timestamp > 0 && second < GameDefine.FreeUpGradeGunTime)
        {
            return;
        }

        int gunId = getShopLockCarId();
        //得到FreeGunsLevelUp表里对应的ID
        int lockvalue = gunId - item.GunId;
        FreeCarsLevelUpDesc info = TableMgr.GetInstance().GetFreeCarsLevelUpDesc(lockvalue);

        int random = UnityEngine.Random.Range(0, 10000);//概率计算
        // Range(0, 10000) gives 0 to 9999, so freelevelup_chance is out of 10000, and 2500 means
        // 25%.
        if (random < info.freelevelup_chance)
        {
            List<object> arr = new List<object>();
            arr.Add(info.plus_level);
            arr.Add(item);
            PageMgr.ShowPage<UIFreeUp>(arr);
            arr = null;
        }
    }

    /// <summary>
    /// 产出指定数量的随机车辆,isAD = true为广告、false为免费
    /// </summary>
    public static void CreateFreeDropCar(int num = 4, bool isAD = true)
    {
        for (int i = 0; i < num; i++)
        {
            int gunId = GetFreeDropCarID(isAD);
            if (gunId <= 0)
            {
                continue;
            }

            // Ad drops join the cache queue as Type02 boxes. Free drops are placed as Type03 boxes
            // only when a slot is empty, and are otherwise lost.
            if (isAD)
            {
                CacheCarData data = new CacheCarData();
                data.Init(gunId, CarBoxType.Type02, false);
                UIGameMain.Instance.m_MergeCarMgr.AddCacheCarData(data);
            }
            else
            {
                CacheCarData data = new CacheCarData();
                data.Init(gunId, CarBoxType.Type03, false); ;

                //如果有空位直接产出车盒
                if (UIGameMain.Instance.m_MergeCarMgr.GetNoHaveCarsLength() > 0)
                {
                    UIGameMain.Instance.m_MergeCarMgr.CreateItem(data, null);
                }
            }
        }
    }

    public static int GetFreeDropCarID(bool isAD) //isAD = true为广告、false为免费
    {
        List<int> random_weightList = null;
        List<int> random_levelList = null;

        int maxGunId = Global.gPlayerData.iMaxLockedCarId;
        if (isAD)
        {
            ADCarsDesc adDesc = TableMgr.GetInstance().GetADCarsDesc(maxGunId);

            random_weightList = adDesc.random_weightList;
            random_levelList = adDesc.random_levelList;
        }
        else
        {
            FreeCarsDesc freeDesc = TableMgr.GetInstance().GetFreeCarsDesc(maxGunId);

            random_weightList = freeDesc.random_weightList;
            random_levelList = freeDesc.random_levelList;
        }

        int totalWeight = 0;
        for (int i = 0; i < random_weightList.Count; i++)
        {
            totalWeight += random_weightList[i];
        }

        // Weights 50, 30, 20 roll 0 to 99; a roll of 60 passes 50, falls below 80 and returns the
        // second level.
        int randomWeight = UnityEngine.Random.Range(0, totalWeight);

        int weight = 0;
        for (int i = 0; i < random_weightList.Count; i++)
        {
            weight += random_weightList[i];
            if (randomWeight < weight)
            {

                return random_levelList[i];
            }
        }

        // Reached when the list is empty or all weights are 0, because the roll is then 0 and
        // never below the running sum; CreateFreeDropCar skips it.
        return -1;
    }

}
