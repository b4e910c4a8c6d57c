/*
 * Connects AdsManager's product list to the billing service and turns each finished purchase into
 * its reward. Start reads AdsManager.Instance.productIds, so AdsManager must have woken first. The
 * store then calls back OnInitialized, and only after that can BuyProductID start a purchase.
 * ProcessPurchase maps the bought product back to its index to pick the reward, and
 * OnPurchaseFailed reports through AdsManager's toast.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using CoverShooter;

/// <summary>
/// In-app purchases through the store's billing. Products come from AdsManager.productIds and are
/// bought by their index there; the store's price strings are saved under the product ids for the
/// store pages to show.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser Instance;

    IStoreController storeController;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        StoreProduct[] ids = AdsManager.Instance.productIds;
        for (int i = 0; i < ids.Length; i++)
        {
            // The six coin packs can be bought again; the unlocks are bought once.
            builder.AddProduct(ids[i].id, i < 6 ? ProductType.Consumable : ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(int index)
    {
        // storeController stays null until the store calls OnInitialized, so a tap before then, or
        // after a failed start, only shows the toast.
        if (storeController == null)
        {
            AdsManager.Instance.ShowToast("Store is not ready");
            return;
        }
        string id = AdsManager.Instance.productIds[index].id;
        storeController.InitiatePurchase(System.Array.Find(storeController.products, p => p.definition.id == id));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        foreach (Product p in controller.products)
        {
            // A product with no price string leaves in place any price saved under its id earlier.
            if (!string.IsNullOrEmpty(p.metadata.localizedPriceString))
                PlayerPrefs.SetString(p.definition.id, p.metadata.localizedPriceString);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        print("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        StoreProduct[] ids = AdsManager.Instance.productIds;
        // An id missing from the list gives index -1, which matches no branch, so nothing is
        // granted, yet the purchase is still returned as Complete.
        int index = System.Array.FindIndex(ids, p => p.id == e.purchasedProduct.definition.id);
        if (index >= 0 && index < 6)
            AdsManager.AddCoins(ids[index].coins);
        else if (index == 6)
            AdsManager.AdsRemoved = true;
        else if (index == 7)
            Upgrade.UnlockAllGuns();
        else if (index == 8)
            SelectAvatar.UnlockAllChars();
        else if (index == 9)
            SelectLevel.UnlockAllLevels();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        AdsManager.Instance.ShowToast("Purchase failed: " + reason);
    }
}
