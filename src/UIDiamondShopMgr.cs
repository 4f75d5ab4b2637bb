/*
 * Lazily created singleton that turns the store products in shopDic, keyed by PayItemType, into a
 * cached list of ProductItem pairs. It also maps each pay type to its diamond amount. shopDic is
 * public and is never assigned in this class.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

public class UIDiamondShopMgr
{
    private static UIDiamondShopMgr g_Instance = null;
    public bool isInitData;
    public Dictionary<PayItemType, Product> shopDic;
    private List<ProductItem> m_ShopList;
    public UIDiamondShopMgr() { }

    public static UIDiamondShopMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new UIDiamondShopMgr();
        }
        return g_Instance;
    }

    public List<ProductItem> GetShopList() 
    {
        // The list is rebuilt only while it is null or empty, so once filled it no longer follows
        // later changes to shopDic. A null shopDic yields an empty list and another attempt on the
        // next call.
        if (m_ShopList == null || m_ShopList.Count == 0)
        {
            m_ShopList = new List<ProductItem>();
            if(null == shopDic) {
                return m_ShopList;
            }
            foreach(var item in shopDic)
            {
                // The Invail key is left out, and list order follows the dictionary's enumeration.
                if (item.Key != PayItemType.Invail)
                {
                    var tmp = new ProductItem();
                    tmp.data = item.Value;
                    tmp.type = item.Key;
                    m_ShopList.Add(tmp);
                }
            }
        }
        return m_ShopList;
    }

    public int GetDiamondByType(PayItemType type)
    {
        int diamond = 0;
        switch (type)
        {
            case PayItemType.Coin30:
                diamond = 30;
                break;
            case PayItemType.Coin180:
                diamond = 180;
                break;
            case PayItemType.Coin420:
                diamond = 420;
                break;
            case PayItemType.Coin960:
                diamond = 960;
                break;
            case PayItemType.Coin2250:
                diamond = 2250;
                break;
            case PayItemType.Coin5700:
                diamond = 5700;
                break;
            // Any type without a case of its own gives 0 diamonds.
            default:
                break;
        }
        return diamond;
    }

    public class ProductItem
    {
        public Product data;
        public PayItemType type;
    }
}
