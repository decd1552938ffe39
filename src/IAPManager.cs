/*
 * Sets up the store for one non-consumable product when the object wakes. OnInitialized keeps the
 * controller and extension provider that BuyNoAds and RestorePurchases use. ProcessPurchase stores
 * the no-ads flag and hides the banner through GPSandADS.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The no-ads purchase through Unity IAP. A bought or restored no-ads stores "noAds" and hides the banner.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;

    const string noAdsId = "YOUR_NO_ADS_PRODUCT_ID";
    IStoreController storeController;
    IExtensionProvider storeExtensions;

    void Awake()
    {
        Instance = this;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(noAdsId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyNoAds()
    {
        // storeController is set only in OnInitialized, so this depends on initialization having
        // completed.
        storeController.InitiatePurchase(noAdsId);
    }

    /// <summary>
    /// Restored purchases come back through ProcessPurchase.
    /// </summary>
    public void RestorePurchases()
    {
        // The callback's result only goes to the log.
        storeExtensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(result => Debug.Log("Восстановление покупок: " + result));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP не инициализирован: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Any other product id is still reported Complete without storing anything.
        if (args.purchasedProduct.definition.id == noAdsId)
        {
            PlayerPrefs.SetInt("noAds", 1);
            // Saves at once rather than waiting for the save when the program exits.
            PlayerPrefs.Save();
            GPSandADS.Instance.HideBanner();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Покупка не удалась: " + failureReason);
    }
}
