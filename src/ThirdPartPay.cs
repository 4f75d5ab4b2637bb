/*
 * Wraps Unity IAP in a lazily created singleton that is also the store listener. The Init overload
 * taking a shop list registers each product ID with its type, keeps three caller callbacks and
 * starts initialization, which Unity ends in OnInitialized or OnInitializeFailed.
 * StartPurchase(string) asks the store to buy and raises m_bStartPurchase. ProcessPurchase uses
 * that flag to separate a purchase started here, which is posted to the payment server and
 * reported as bought, from any other, which is reported as a restore. Two switch tables map
 * product IDs to PayItemType and must stay in step.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections.Generic;
using System;
using Tools;
using Utils;

public class ThirdPartPay : IStoreListener
{
     static ThirdPartPay g_Pay = null;
    const string cfg_TestSendUrl = "http://test_sdk.studio.example:9090/pay.do";
    const string cfg_SendUrl = "https://sdk-bj.studio.example/pay.do";
    IStoreController controller;
    IExtensionProvider extensions;
    /// <summary>
    /// True from StartPurchase(string) until the matching ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    bool m_bStartPurchase = false;

    System.Action<PayItemType, Product, bool> m_OnBuyOver;
    System.Action<PayItemType, Product> m_OnRestore;
    System.Action<Dictionary<PayItemType, Product>> m_ProductListBack;

    public static ThirdPartPay GetInstance()
    {
        if(g_Pay == null)
        {
            g_Pay = new ThirdPartPay();
        }
        return g_Pay;
    }

    /// <summary>
    /// Registers nothing with the store and ignores both purchase callbacks; it only calls
    /// onGetProduct with null at once.
    /// </summary>
    public void Init(System.Action<Dictionary<PayItemType, Product>> onGetProduct = null, System.Action<PayItemType, Product, bool> onBuyResult = null, System.Action<PayItemType, Product> onRestore = null)
    {
        if (onGetProduct != null)
        {
            onGetProduct(null);
        }
    }

    public void Init(Dictionary<string, ProductType> ShopList, System.Action<Dictionary<PayItemType, Product>> onGetProduct = null, System.Action<PayItemType, Product, bool> onBuyResult = null, System.Action<PayItemType, Product> onRestore = null)
    {
        // A null or empty list returns before any callback is stored.
        if (ShopList == null || ShopList.Count <= 0)
        {
            Debug.LogError("商店数据无效");
            return;
        }
        m_OnBuyOver = onBuyResult;
        m_OnRestore = onRestore;
        m_ProductListBack = onGetProduct;
        var cfgBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var pair in ShopList)
        {
            cfgBuilder.AddProduct(pair.Key, pair.Value);
        }
        // Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, cfgBuilder);
    }

    /// <summary>
    /// controller is assigned only in OnInitialized, so this needs a successful initialization
    /// first.
    /// </summary>
    public void StartPurchase(string ProductID)
    {
        controller.InitiatePurchase(ProductID);
        m_bStartPurchase = true;
    }

    /// <summary>
    /// Does not contact the store; it reports the product through m_OnBuyOver as not bought.
    /// </summary>
    public void StartPurchase(Product product)
    {
        if (m_OnBuyOver != null)
        {
            m_OnBuyOver(IDToPayType(product.definition.id), product, false);
        }
    }

    /// <summary>
    /// Like StartPurchase(string), this needs OnInitialized to have run.
    /// </summary>
    public Product[] ProductInfo
    {
        get
        {
            return controller.products.all;
        }
    }

    /// <summary>
    /// This will be called when Unity IAP has finished initialising.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        Debug.Log("Initialize success:");
        if (m_ProductListBack != null)
        {
            Dictionary<PayItemType, Product> ProductDict = new Dictionary<PayItemType, Product>();
            foreach (var product in this.controller.products.all)
            {
                // Unavailable products are left out, and IDs unknown to IDToPayType all map to
                // Invail and overwrite each other. If nothing remains, the callback is not
                // invoked.
                if (product.availableToPurchase == true)
                {
                    ProductDict[IDToPayType(product.definition.id)] = product;
                }
            }
            if (ProductDict.Count > 0)
            {
                m_ProductListBack(ProductDict);
            }
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Initialize fail:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Without the flag, the purchase is treated as restored and no receipt is posted.
        if (m_bStartPurchase == true)
        {
            BuildAndSendGoogleJson(e.purchasedProduct.receipt);
            SuccessBuy(e.purchasedProduct);
            m_bStartPurchase = false;
        }
        else
        {
            RestoreBuy(e.purchasedProduct);
        }
        // Returns Complete in both branches, so the store treats the transaction as finished
        // without waiting for the server reply.
        return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        m_bStartPurchase = false;
        FailBuy(i);
    }

    void SuccessBuy(Product e)
    {
        if (m_OnBuyOver != null)
        {
            m_OnBuyOver(IDToPayType(e.definition.id), e, true);
        }
    }

    void FailBuy(Product e)
    {
        if (m_OnBuyOver != null)
        {
            m_OnBuyOver(IDToPayType(e.definition.id), e, false);
        }
    }

    void RestoreBuy(Product e)
    {
        if (m_OnRestore != null)
        {
            m_OnRestore(IDToPayType(e.definition.id), e);
        }
    }

    struct GoogleSendJson
    {
        public string sid;
        public string uid;
        public string code;
        public string role_name;
        public string purchase_data;
        public string receipt;
    }

    struct AppleSendJson
    {
        public string sid;
        public string uid;
        public string code;
        public string role_name;
        public string receipt;
    }

    void BuildAndSendGoogleJson(string receipt)
    {
        // The receipt's Payload is itself JSON, and its json and signature fields become
        // purchase_data and receipt.
        IAPReceipts Reciptsobj = JsonUtility.FromJson<IAPReceipts>(receipt);
        GooglePayload payOBJ = JsonUtility.FromJson<GooglePayload>(Reciptsobj.Payload);

        GoogleSendJson sendData;
        sendData.sid = "999";
        sendData.uid = "2";
        sendData.code = "102";
        sendData.role_name = SystemInfo.deviceUniqueIdentifier;
        sendData.purchase_data = payOBJ.json;
        sendData.receipt = payOBJ.signature;

        var SendStr = JsonUtility.ToJson(sendData);
        Dictionary<string, string> Header = new Dictionary<string, string>();
        Header["Content-Type"] = "application/json";
        Debug.Log("send Json:" + SendStr);
        // The reply is only logged, and SuccessBuy runs right after the post without waiting for
        // it.
        HttpTool.GetInstance().Post(cfg_SendUrl, System.Text.Encoding.Default.GetBytes(SendStr), HttpSuccessBack, HttpFailBack, Header);

    }

    void BuildAndSendAppleJson(string receipt)
    {
        // Unlike the Google path, Payload is sent as the receipt without a second parse.
        IAPReceipts obj = JsonUtility.FromJson<IAPReceipts>(receipt);
        AppleSendJson sendData;
        sendData.sid = "999";
        sendData.uid = "201";
        sendData.code = "201";
        sendData.role_name = SystemInfo.deviceUniqueIdentifier;
        sendData.receipt = obj.Payload;

        var SendStr = JsonUtility.ToJson(sendData);
        Dictionary<string, string> Header = new Dictionary<string, string>();
        Header["Content-Type"] = "application/json";
        Debug.Log("send Json:" + SendStr);
        HttpTool.GetInstance().Post(cfg_SendUrl, System.Text.Encoding.Default.GetBytes(SendStr), HttpSuccessBack, HttpFailBack, Header);
    }

    void HttpSuccessBack(WWW www)
    {
        Debug.Log("HttpBack:" + www.text);
    }

    void HttpFailBack(string error)
    {
        Debug.Log("HttpFail:" + error);
    }

    /// <summary>
    /// This is the inverse of IDToPayType: Coin420 maps to the third ID, which maps back to
    /// Coin420. Unknown types give an empty string.
    /// </summary>
    string PayTypeToID(PayItemType eType)
    {
        switch (eType)
        {
            case PayItemType.Coin30: return "com.quararix.drift.01";
            case PayItemType.Coin180: return "com.quararix.drift.02";
            case PayItemType.Coin420: return "com.quararix.drift.03";
            case PayItemType.Coin960: return "com.quararix.drift.04";
            case PayItemType.Coin2250:return "com.quararix.drift.05";
            case PayItemType.Coin5700: return "com.quararix.drift.06";
            case PayItemType.OffAds: return "com.quararix.drift.07";
            case PayItemType.Buff: return "com.quararix.drift.08";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Unknown IDs give Invail.
    /// </summary>
    PayItemType IDToPayType(string id)
    {
        switch (id)
        {
            case "com.quararix.drift.01":return PayItemType.Coin30;
            case "com.quararix.drift.02":return PayItemType.Coin180;
            case "com.quararix.drift.03":return PayItemType.Coin420;
            case "com.quararix.drift.04":return PayItemType.Coin960;
            case "com.quararix.drift.05":return PayItemType.Coin2250;
            case "com.quararix.drift.06":return PayItemType.Coin5700;
            case "com.quararix.drift.07":return PayItemType.OffAds;
            case "com.quararix.drift.08":return PayItemType.Buff;
            default:return PayItemType.Invail;
        }
    }

    static Dictionary<string, int> fl;

}
