/*
 * Builds the shop's item list from the item table and marks each entry as bought, buyable or
 * locked, using the player's purchase dictionary. It then sorts the list by state and id. Each
 * entry's state depends on the entry before it, both its id and its type, so the table's order
 * decides which items unlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMgr
{
    public ItemMgr()
    {

    }
    private static ItemMgr g_Instance = null;

    public enum BuyTypeEnum
    {
        /// <summary>
        /// 可购买
        /// </summary>
        CanBuy = 0,
        /// <summary>
        /// 未解锁
        /// </summary>
        UnLock = 1,
        /// <summary>
        /// 已购买
        /// </summary>
        HaveBuy,

    }
    public struct Item
    {
        public BuyTypeEnum curType;
        public ItemDesc item;
    }
    public static ItemMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new ItemMgr();
        }
        return g_Instance;
    }

    

    public List<Item> GetItemList()
    {
        List<Item> lst = new List<Item>();
        List<ItemDesc> itemList = Game.TableMgr.GetInstance().GetItemDescList();
        // lastType holds the type of the most recent entry that was bought or buyable. The value
        // -1 means there is none yet, which makes the first unbought entry buyable.
        int lastType = -1;
        for (int i = 0; i < itemList.Count; i++)
        {
            Item curItem = new Item();
            curItem.item = itemList[i];
            //已购买的物品状态为havebuy
            if (Global.gPlayerData.buyItemDic.ContainsKey(itemList[i].ID))
            {
                curItem.curType = BuyTypeEnum.HaveBuy;
                lastType = itemList[i].type;
            }
            //未购买--上一个物品已购买
            else if (Global.gPlayerData.buyItemDic.ContainsKey(itemList[i].ID - 1))
            {   
                // An unbought item becomes buyable when the id one below it is owned; for example,
                // id 102 opens once 101 is in buyItemDic.
                curItem.curType = BuyTypeEnum.CanBuy;
                lastType = itemList[i].type;
            }
            //未购买的物品(遍历表物品第一次)
            else if(lastType == -1)
            {
                curItem.curType = BuyTypeEnum.CanBuy;
                lastType = itemList[i].type;
            }
            //未购买的物品(遍历表物品 不是第一次)--不是一种type--可购买
            else if (itemList[i].type != lastType)
            {
                curItem.curType = BuyTypeEnum.CanBuy;
                lastType = itemList[i].type;
            }
            //未购买的物品(遍历表物品 不是第一次 ) ------是一种type --没解锁
            else
            {
                // This entry is unbought, its predecessor is not owned, and its type matches the
                // last bought or buyable entry, so it stays locked and lastType is left unchanged.
                curItem.curType = BuyTypeEnum.UnLock;
            }

            lst.Add(curItem);
        }

        lst.Sort((a, b)=>{
            // The states sort as CanBuy (0), then UnLock (1), then HaveBuy (2), and ties are
            // broken by ascending item id.
            return a.curType == b.curType ? (a.item.ID - b.item.ID) : (int)a.curType - (int)b.curType ;
        });

        return lst;
    }
}
