/*
 * Bridges Unity IAP for the ruby packs. Start initializes purchasing when no controller exists
 * yet, and OnInitialized caches product metadata and sets FetchingState. BuyProductID starts a
 * purchase. ProcessPurchase validates the receipt locally, grants items from
 * ItemPricesRepository.rubyGrants, and notifies justBoughtResponse; valid Google receipts also
 * trigger a request to a validation server whose response is ignored. RestorePurchases works only
 * on Apple platforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Store product IDs, which are also the allow-list IsValidId checks receipt entries against.
    /// </summary>
    public static string rubyPackA = "ruby_pack_a";
    public static string rubyPackB = "ruby_pack_b";
    public static string rubyPackC = "ruby_pack_c";
    public static string rubyPackD = "ruby_pack_d";
    public static string rubyPackE = "ruby_pack_e";
    public static string rubyPackOneTime = "ruby_pack_one_time";

    /// <summary>
    /// ES key saved as true once the one-time pack has been granted.
    /// </summary>
    public const string OneTimePackAlreadyPurchasedKey = "OneTimePackAlreadyPurchased";

    /// <summary>
    /// Static, so a store initialized by one instance is reused later; Start initializes again only
    /// while this is null.
    /// </summary>
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionProvider;

    /// <summary>
    /// Assigned in Awake, so the Purchaser that awoke most recently is the one exposed.
    /// </summary>
    public static Purchaser Instance;
    public Dictionary<string, ProductMetadata> FetchedProducts;

    public static bool IsValidId(string id)
    {
        return id.IsOneOf(rubyPackA, rubyPackB, rubyPackC, rubyPackD, rubyPackE, rubyPackOneTime);
    }

    public StoreFetchingState FetchingState { get; set; }

    /// <summary>
    /// Called after a grant with the granted item type and its new owned count.
    /// </summary>
    public Action<InventoryItemType, int> justBoughtResponse;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (_storeController == null)
        {
            InitializePurchasing();
        }
    }

    private bool IsInitialized()
    {
        return _storeController != null && _storeExtensionProvider != null;
    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) return;
        // State stays Fetching until Unity IAP calls OnInitialized or OnInitializeFailed.
        FetchingState = StoreFetchingState.Fetching;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // All six packs are registered as consumables.
        builder.AddProduct(rubyPackOneTime, ProductType.Consumable);
        builder.AddProduct(rubyPackA, ProductType.Consumable);
        builder.AddProduct(rubyPackB, ProductType.Consumable);
        builder.AddProduct(rubyPackC, ProductType.Consumable);
        builder.AddProduct(rubyPackD, ProductType.Consumable);
        builder.AddProduct(rubyPackE, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = _storeController.products.WithID(productId);

            // A null product means the ID is not in the catalog; both failure cases only log.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                _storeController.InitiatePurchase(product);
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

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform.IsOneOf(RuntimePlatform.IPhonePlayer, RuntimePlatform.OSXPlayer))
        {
            Debug.Log("RestorePurchases started ...");

            var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only logs the outcome.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public bool HasFetchedProduct
    {
        // True only after a successful initialization that returned at least one product.
        get { return FetchedProducts != null && FetchedProducts.Any(); }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        FetchedProducts = controller.products.all.ToDictionary(x => x.definition.id, x => x.metadata);
        _storeController = controller;
        _storeExtensionProvider = extensions;
        FetchingState = StoreFetchingState.Success;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        FetchingState = StoreFetchingState.Failure;
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct));

        // Starts true. Any receipt entry with an unknown product ID, or a validation exception,
        // clears it and nothing is granted.
        bool validPurchase = true;

        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            foreach (IPurchaseReceipt productReceipt in result)
            {
                // Once an entry fails, validPurchase stays false, so server validation is also
                // skipped for any later entries in a multi-product receipt.
                if (!IsValidId(productReceipt.productID))
                {
                    validPurchase = false;
                }

                var google = productReceipt as GooglePlayReceipt;
                
                if (validPurchase && google != null)
                {
                    StartCoroutine(StartServerValidation(productReceipt.productID, google.purchaseToken));
                }
            }
        }
        catch (IAPSecurityException)
        {
            // If the purchase is an unknown product, the validation will throw an IAPSecurityException
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            // The grant is looked up by the purchased definition ID. The count is read after
            // granting, so the callback receives the new total.
            if (ItemPricesRepository.rubyGrants.ContainsKey(args.purchasedProduct.definition.id))
            {
                ItemGrant grant = ItemPricesRepository.rubyGrants[args.purchasedProduct.definition.id];
                InventoryManager.GrantItems(grant.ItemType, grant.Amount);
                int count = InventoryManager.GetOwnedCount(grant.ItemType);

                // The one-time pack gets 500 Crystal and 3 each of Magic_1 and Magic_2 on top of
                // its rubyGrants entry, and records the purchased flag.
                if (args.purchasedProduct.definition.id == rubyPackOneTime)
                {
                    InventoryManager.GrantItems(InventoryItemType.Crystal, 500);
                    InventoryManager.GrantItems(InventoryItemType.Magic_1, 3);
                    InventoryManager.GrantItems(InventoryItemType.Magic_2, 3);
                    ES.Save(OneTimePackAlreadyPurchasedKey, true);
                }

                if (justBoughtResponse != null)
                {
                    justBoughtResponse(grant.ItemType, count);
                }
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
        }

        // Complete is returned in every branch, including invalid receipts, so the store treats
        // the transaction as finished.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Sends a request with the saved analytics ID, item ID and purchase token in the path. The
    /// yield waits for completion before the request is disposed, and the response is not read.
    /// </summary>
    IEnumerator StartServerValidation(string itemId, string purchaseToken)
    {
        string userAnalyticsKey = ES.LoadString("GUIDAnalyticsID", string.Empty);
        var url = "http://validation.example/api/demongate/validate/{0}/{1}/{2}";

        using (WWW www = new WWW(string.Format(url, userAnalyticsKey, itemId, purchaseToken)))
        {
            yield return www;
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs; no state changes and justBoughtResponse is not called.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
