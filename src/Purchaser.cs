/*
 * Sells in-app products through Unity IAP and applies each purchase to PlayerPrefs. Start
 * registers five consumable coin packs and seven non-consumable unlocks with the store. UI-facing
 * Buy methods pass a product id to BuyProductID, which only starts a purchase once the store
 * controller has arrived through OnInitialized. The store then calls ProcessPurchase, which
 * matches the id and writes coin totals, ad flags, mode, chapter, vehicle and level keys. The
 * static controller fields are the shared state that gates every purchase.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Each id is used twice: once to register with the store and once to match in ProcessPurchase,
    /// so renaming one changes both.
    /// </summary>
    public static string PRODUCT_5000COINS = "coins5000";
    public static string PRODUCT_10000COINS = "coins10000";
    public static string PRODUCT_25000COINS = "coins25000";
    public static string PRODUCT_1000COINS = "coins1000";
    public static string PRODUCT_50000COINS = "coins50000";
    /// <summary>
    /// The ids from here down are registered as NonConsumable, while the five coin ids are
    /// Consumable.
    /// </summary>
    public static string PRODUCT_NO_ADS = "ads9";
    public static string PRODUCT_Unlock_Night = "unlocknight";
    public static string PRODUCT_Unlock_all = "unlockall";
    public static string PRODUCT_Unlock_Rickshaw = "unlockrickshaw";
    public static string PRODUCT_Unlock_Monster = "unlockmonster";
    public static string PRODUCT_Unlock_Rainy = "unlockrainy";
    public static string PRODUCT_Unlock_Package = "unlockpackage";

    /// <summary>
    /// These fields are static, so they persist across scene reloads and stay set after any later
    /// Purchaser object starts.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Awake assigns this, so the Purchaser that woke most recently is the one Instance refers to.
    /// </summary>
    public static Purchaser Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Only the controller is checked here, while InitializePurchasing checks both fields
        // before building anything.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Every id passed to AddProduct below is offered to the store, and products.WithID later
        // finds only these ids.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_5000COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_10000COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_25000COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_1000COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_50000COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Unlock_Night, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Unlock_all, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Unlock_Monster, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Unlock_Rickshaw, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Unlock_Rainy, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Unlock_Package, ProductType.NonConsumable);
        // Initialization is asynchronous and ends in either OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // This returns true only after OnInitialized has stored both values.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void Buy5000COINS()
    {
        this.BuyProductID(PRODUCT_5000COINS);
    }
    public void Buy10000COINS()
    {
        this.BuyProductID(PRODUCT_10000COINS);
    }
    public void Buy25000COINS()
    {
        this.BuyProductID(PRODUCT_25000COINS);
    }
    public void Buy1000COINS()
    {
        this.BuyProductID(PRODUCT_1000COINS);
    }
    public void Buy50000COINS()
    {
        this.BuyProductID(PRODUCT_50000COINS);
    }
    public void BuyNoAds()
    {
        this.BuyProductID(PRODUCT_NO_ADS);
    }

    public void BuyNight()
    {
        this.BuyProductID(PRODUCT_Unlock_Night);
    }
    public void BuyRainy()
    {
        this.BuyProductID(PRODUCT_Unlock_Rainy);
    }
    public void BuyPackage()
    {
        this.BuyProductID(PRODUCT_Unlock_Package);
    }
    public void UnlockAll()
    {
        this.BuyProductID(PRODUCT_Unlock_all);
    }
    /// <summary>
    /// Only VehicleNumber 8 and 10 start a purchase, and any other value does nothing. Number 8
    /// buys the rickshaw, which sets the key "IsVehicle9Bought?".
    /// </summary>
    public void VehicleUnlocking()
    {
        if (VehicleSelection.VehicleNumber == 8)
        {
            this.UnlockRickshaw();
        }
        if(VehicleSelection.VehicleNumber == 10)
        {
            this.UnlockMonster();
        }
    }
    public void UnlockRickshaw()
    {
        this.BuyProductID(PRODUCT_Unlock_Rickshaw);
    }
    public void UnlockMonster()
    {
        this.BuyProductID(PRODUCT_Unlock_Monster);
    }
    /// <summary>
    /// A purchase starts only when the store is initialized and the id exists and is available.
    /// Every other case just logs a message and returns.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The purchase outcome comes back later through ProcessPurchase or
                // OnPurchaseFailed, not as a return value.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // After these two assignments IsInitialized returns true and BuyProductID can start
        // purchases.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The static fields stay null here, so later buy calls log "Not initialized".
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// The product id is compared ordinally against each constant in turn, and the first match
    /// applies its rewards.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_5000COINS, System.StringComparison.Ordinal))
        {
            // The balance is read and written back with a fixed amount added. For example, a
            // stored 1200 becomes 6200, and a missing key starts at 0.
            int Money = PlayerPrefs.GetInt("MoneyCount", 0);
            Money = Money + 5000;
            PlayerPrefs.SetInt("MoneyCount", Money);
            Debug.Log("You have just bought 5000 coins");
        }

              else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_10000COINS, System.StringComparison.Ordinal))
        {
            int Money = PlayerPrefs.GetInt("MoneyCount", 0);
            Money = Money + 10000;
            PlayerPrefs.SetInt("MoneyCount", Money);
            Debug.Log("You have just bought 10000 coins");
        }

        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_25000COINS, System.StringComparison.Ordinal))
        {
            int Money = PlayerPrefs.GetInt("MoneyCount", 0);
            Money = Money + 25000;
            PlayerPrefs.SetInt("MoneyCount", Money);
            Debug.Log("You have just bought 25000 coins");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_1000COINS, System.StringComparison.Ordinal))
        {
            int Money = PlayerPrefs.GetInt("MoneyCount", 0);
            Money = Money + 1000;
            PlayerPrefs.SetInt("MoneyCount", Money);
            Debug.Log("You have just bought 1000 coins");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_50000COINS, System.StringComparison.Ordinal))
        {
            int Money = PlayerPrefs.GetInt("MoneyCount", 0);
            Money = Money + 50000;
            PlayerPrefs.SetInt("MoneyCount", Money);
            Debug.Log("You have just bought 50000 coins");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {

            // The stored value is replaced with 1 whatever it held before.
            int N_ADs = PlayerPrefs.GetInt("NoAds", 0);
            N_ADs = 1;
            PlayerPrefs.SetInt("NoAds", N_ADs);
            AdmobAd.Instance().DisableAd();
            Debug.Log("No Ads");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Unlock_Night, StringComparison.Ordinal))
        {
            Debug.Log("You have just bought night mode");

            // The concatenation produces the key "ModeSelection2". Rainy mode writes
            // "ModeSelection3" in the same way.
            PlayerPrefs.SetInt("ModeSelection" + 2, 1);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Unlock_Rainy, StringComparison.Ordinal))
        {
            Debug.Log("You have just bought rainy mode");

            PlayerPrefs.SetInt("ModeSelection" + 3, 1);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Unlock_Package, StringComparison.Ordinal))
        {
            Debug.Log("You have just bought package mode");

            // This writes the key "ChapterSelection2", which the unlock-all branch also sets.
            PlayerPrefs.SetInt("ChapterSelection" + 2, 1);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Unlock_all, StringComparison.Ordinal))
        {
            // Unlock-all repeats the effects of the no-ads, package, night and rainy branches,
            // then sets the vehicle and level keys.
            Debug.Log("You have just Unlock EveryThing");
            int N_ADs = PlayerPrefs.GetInt("NoAds", 0);
            N_ADs = 1;
            PlayerPrefs.SetInt("NoAds", N_ADs);
            AdmobAd.Instance().DisableAd();
            PlayerPrefs.SetInt("ChapterSelection" + 2, 1);

            PlayerPrefs.SetInt("ModeSelection" + 2, 1);
            PlayerPrefs.SetInt("ModeSelection" + 3, 1);

            // This sets all eleven vehicle keys, from "IsVehicle1Bought?" through
            // "IsVehicle11Bought?", including the two that the rickshaw and monster products
            // grant.
            PlayerPrefs.SetInt("IsVehicle1Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle2Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle3Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle4Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle5Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle6Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle7Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle8Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle9Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle10Bought?", 1);
            PlayerPrefs.SetInt("IsVehicle11Bought?", 1);


            // This writes "NoOfLevelsUnlocked1" as 13, "NoOfLevelsUnlocked2" as 13 and
            // "NoOfLevelsUnlocked3" as 5, replacing any earlier counts.
            PlayerPrefs.SetInt("NoOfLevelsUnlocked" + 1, 13);
            PlayerPrefs.SetInt("NoOfLevelsUnlocked" + 2, 13);
            PlayerPrefs.SetInt("NoOfLevelsUnlocked" + 3, 5);
            PlayerPrefs.SetInt("unlocklevels", 1);


        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Unlock_Rickshaw, StringComparison.Ordinal))
        {
            // The rickshaw product sets vehicle key 9 and the monster product sets key 11,
            // matching the VehicleNumber values 8 and 10 checked in VehicleUnlocking.
            PlayerPrefs.SetInt("IsVehicle9Bought?", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Unlock_Monster, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("IsVehicle11Bought?", 1);
            
        }
        else
        {
            // An unrecognized id still falls through to the Complete return below.
            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Returning Complete tells Unity IAP that the transaction is finished, so the store does
        // not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // This logs the store-specific id rather than the id used in the product constants.
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
