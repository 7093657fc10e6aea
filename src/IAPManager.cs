/*
 * Wraps Unity IAP in a lazily created singleton that registers every ProductName member as a store
 * product and, once OnInitialized supplies the controller, buys, restores and prices products.
 * BuyProduct and RestoreTransaction show a loading overlay, set m_IsPurchasing and arm a 30-second
 * "PurchaseFailed" coroutine that a store callback cancels when it arrives. Success paths and the
 * timeout schedule "DelayShowPause", which clears m_IsPurchasing three seconds later. Before
 * initialization succeeds, calls only start Init and return.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 内购管理
/// </summary>
public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    /// <summary>
    /// 内购管理单例
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    //初始化成功还是失败
    private bool m_Inited;

    //可以用来购买商品和恢复旧的非消耗品的方式
    private IStoreController m_controller;
    private IExtensionProvider m_extensions;

    //Purchasing flag
    internal bool m_IsPurchasing;

    /// <summary>
    /// Products are registered in enum declaration order: the first name as non-consumable, every
    /// later one as consumable, so reordering ProductName changes product types. The result arrives
    /// later in OnInitialized or OnInitializeFailed.
    /// </summary>
    public void Init()
    {

        ConfigurationBuilder tempBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        //将产品添加到生成器中
        string[] tempStrArray = Enum.GetNames(typeof(ProductName));
        tempBuilder.AddProduct(tempStrArray[0], ProductType.NonConsumable);
        for (int i = 1; i < tempStrArray.Length; i++)
        {
            tempBuilder.AddProduct(tempStrArray[i], ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, tempBuilder);
    }


    /// <summary>
    /// If the store is not ready, the request is dropped after starting Init, so the caller must
    /// try again. Any pending DelayShowPause is removed first so an earlier timer cannot clear
    /// m_IsPurchasing during this purchase.
    /// </summary>
    public void BuyProduct(string ProductId)
    {
        if (!m_Inited)
        {
            Init();
            return;
        }
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
        m_controller.InitiatePurchase(ProductId);
    }

    /// <summary>
    /// 获取产品本地价格
    /// </summary>
    public string GetProdectPrice(string ProductId)
    {
        // An empty string means either that the store is still initializing or that no product id
        // matched exactly; OnInitialized asks the store window to refresh prices once the store is
        // ready.
        if (!m_Inited)
        {
            Init();
            return string.Empty;
        }
        Product[] tempProducts = m_controller.products.all;
        Debug.Log("==============获取到的产品数量===================" + tempProducts.Length);
        foreach (var item in tempProducts)
        {
            if (item.definition.id.Equals(ProductId))
            {
                Debug.Log("=============ProductId:" + ProductId + "  =================Price:" + item.metadata.localizedPriceString);
                return item.metadata.localizedPriceString;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 恢复购买 直接请求，无进度响应
    /// </summary>
    public void RestoreTransaction()
    {
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
        //苹果恢复购买
        m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            // The Apple restore callback does the same cleanup as ProcessPurchase: it cancels the
            // timeout, shows a result message, closes the overlay and schedules the flag reset.
            CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
            if (result)
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreSuccess, true);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreFailed, true);
            }
            UIRoot.Instance.CloseLoading();
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        });
    }

    //初始化成功
    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("===================内购 初始成功==========================");
        m_controller = controller;
        m_extensions = extensions;
        m_Inited = true;
        //刷新商店价格滴
        if(WindowManager.Instance!=null)
        {
           // Prices shown before initialization were empty, so an open store window is refreshed
           // now.
           var tempWindow= WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            if (tempWindow != null)
                tempWindow.RefreshPrice();
        }
    }
    //初始化失败
    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("=====================内购 初始失败=====================" + error);
        // m_Inited stays false, so the next BuyProduct or GetProdectPrice retries Init.
        m_Inited = false;
    }
    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        string Pid = e.purchasedProduct.definition.id;
        // Enum.Parse throws if the store id is not a ProductName member name; the enum value is
        // used both in the charge report and for ShowRewardGold.
        var tempProName = (ProductName)Enum.Parse(typeof(ProductName), Pid);
        //商品代码
        var tempIntPid = (int)tempProName;

        // tempIndex comes from the id: r15_removead, r15_giftcoin and r15_coin1 give 1, r15_coin2
        // to r15_coin4 give 2 to 4, and any other id gives 0; it is the third argument of
        // OnChargeRequest.
        int tempIndex = 0;
        if (Pid.Equals("r15_removead"))
        {
            tempIndex = 1;
        }
        else if (Pid.Equals("r15_giftcoin"))
        {
            tempIndex = 1;
        }
        else if (Pid.Equals("r15_coin1"))
        {
            tempIndex = 1;
        }
        else if (Pid.Equals("r15_coin2"))
        {
            tempIndex = 2;
        }
        else if (Pid.Equals("r15_coin3"))
        {
            tempIndex = 3;
        }
        else if (Pid.Equals("r15_coin4"))
        {
            tempIndex = 4;
        }

        string tempOrder = Guid.NewGuid().ToString();

        if (e.purchasedProduct.definition.id.Equals(ProductName.r15_removead.ToString()))
        {
            // The charge is reported only while IsBuyAd is false, so a repeated delivery of this
            // product sends no new report but still sets the flag, shows the message and hides the
            // store entry.
            if (!GameDataManager.IsBuyAd)
            {
                TDGAVirtualCurrency.OnChargeRequest(tempOrder, Pid, tempIndex, "USD", tempIntPid, "IAP");
                TDGAVirtualCurrency.OnChargeSuccess(tempOrder);
            }
            GameDataManager.IsBuyAd = true;
            UIRoot.Instance.ShowFloatingText(TextID.BtnRemoveAd, true);
            Window_Store tempWindow = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            if (tempWindow != null)
                tempWindow.m_ProductRemoveAd.SetActive(false);
        }
        else
        {
            ProductName temProName = (ProductName)Enum.Parse(typeof(ProductName), e.purchasedProduct.definition.id);
            int tempValue = (int)temProName;
            Window_CW tempWindow = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            tempWindow.ShowRewardGold(tempValue);
            if (temProName == ProductName.r15_giftcoin)
            {
                // r15_giftcoin is reported once, tracked by the BuyPromotion setting (default "0",
                // then "1"); every other product is reported on each delivery.
                if (GameDataManager.GetSetttingData("BuyPromotion", "0").Equals("0"))
                {
                    TDGAVirtualCurrency.OnChargeRequest(tempOrder, Pid, tempIndex, "USD", tempIntPid, "IAP");
                    TDGAVirtualCurrency.OnChargeSuccess(tempOrder);
                }
                GameDataManager.SaveSetting("BuyPromotion", "1");
                Window_Store tempStore = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
                if (tempStore != null)
                    tempStore.m_ProductPromotion.SetActive(false);
            }
            else
            {
                TDGAVirtualCurrency.OnChargeRequest(tempOrder, Pid, tempIndex, "USD", tempIntPid, "IAP");
                TDGAVirtualCurrency.OnChargeSuccess(tempOrder);
            }
        }
        UIRoot.Instance.CloseLoading();
        //延时重置购买状态
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        // Complete tells the store the transaction is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    ///  失败的时候 关闭加载界面即可
    /// </summary>
    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // No DelayShowPause is scheduled on this path, so m_IsPurchasing keeps its current value.
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        UIRoot.Instance.CloseLoading(false);
    }

    private System.Collections.IEnumerator PurchaseFailed(float time)
    {
        yield return new WaitForSeconds(time);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowConnectionFailed();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }

    private System.Collections.IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3);
        m_IsPurchasing = false;
    }
}
