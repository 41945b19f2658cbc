/*
 * Wraps Unity IAP for five consumable products, each paired with a reward amount and a display
 * price. Init leads to InitializePurchasing, which registers the products and hands this object to
 * UnityPurchasing.Initialize; the store then answers through OnInitialized or OnInitializeFailed.
 * BuyProduct starts a purchase whose result arrives through ProcessPurchase or OnPurchaseFailed.
 * Those callbacks set _ProductId, the message fields and _Updated, then invoke and clear the
 * one-shot callback lists. A simulate mode skips the store and fires the callbacks at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Purchasing;

public class Purchasing : IStoreListener
{
    /// <summary>
    /// Set to true by every store outcome and by a simulated purchase, and only ever to true here,
    /// so callers can poll it to learn that some result has arrived.
    /// </summary>
    private bool _Updated = false;
    /// <summary>
    /// Becomes true only in OnInitialized; a failed initialisation leaves it false.
    /// </summary>
    private bool _Available = false;
    private IStoreController _Controller = null;
    private IExtensionProvider _Extensions = null;
    /// <summary>
    /// When true, Init skips the store, IsInitialized reports true and BuyProduct fires callbacks
    /// at once; _SimulateFail then picks the failure list instead of the completion list.
    /// </summary>
    private bool _Simulate = false;
    private bool _SimulateFail = false;
    private string _ProductId = string.Empty;
    private string _InitialisationFailedMessage = string.Empty;
    private string _PurchaseFailedMessage = string.Empty;
    /// <summary>
    /// Callbacks receive the product ID. Both lists are cleared after any purchase outcome, so a
    /// subscription lasts for one purchase only.
    /// </summary>
    private List<Action<string>> _PurchaseFailed = new List<Action<string>>();
    private List<Action<string>> _PurchaseComplete = new List<Action<string>>();

    /// <summary>
    /// Order matters: BuyProduct takes an index into this array, and OnInitialized writes prices to
    /// the same index of ProductPrices.
    /// </summary>
    private ProductInfo[] Products = new ProductInfo[]
    {
        new ProductInfo("com.talbetro.ig.dimes100",100),
        new ProductInfo("com.talbetro.ig.dimes300",300),
        new ProductInfo("com.talbetro.ig.dimes1000",1000),
        new ProductInfo("com.talbetro.ig.dimes5000",5000),
        new ProductInfo("com.talbetro.ig.dimes10000",10000)
    };

    /// <summary>
    /// Fallback prices, one per entry of Products at the same index. Being static, they are shared
    /// by every instance, and OnInitialized overwrites each entry whose product the store returns.
    /// </summary>
    public static string[] ProductPrices = new string[]
    {
        "$0.99",
        "$1.99",
        "$3.99",
        "$9.99",
        "$14.99"
    };

    private class ProductInfo
    {
        public ProductInfo(string id, int reward)
        {
            ProductID = id;
            Reward = reward;
        }

        public string ProductID;
        public int Reward;
    };

    public string ProductId
    {
        get { return _ProductId; }
    }

    public string FailedInitialisationMessage
    {
        get { return _InitialisationFailedMessage; }
    }

    public string FailedPurchaseMessage
    {
        get { return _PurchaseFailedMessage; }
    }

    public bool Updated
    {
        get { return _Updated; }
    }

    public bool Available
    {
        get { return _Available; }
    }

    /// <summary>
    /// Linear search by product ID; an ID not in Products gives -1, while the second entry's ID
    /// gives 300.
    /// </summary>
    public int GetReward(string product_id)
    {
        foreach (ProductInfo product in Products)
        {
            if (product.ProductID == product_id)
                return product.Reward;
        }
        return -1;
    }

    /// <summary>
    /// A delegate equal to one already listed (same method and target) is ignored, so subscribing
    /// twice does not cause two calls.
    /// </summary>
    public void SubscribePurchaseComplete(Action<string> callback)
    {
        if (_PurchaseComplete.Contains(callback))
            return;
        _PurchaseComplete.Add(callback);
    }

    public void UnsubscribePurchaseComplete(Action<string> callback)
    {
        _PurchaseComplete.Remove(callback);
    }

    public void SubscribePurchaseFailed(Action<string> callback)
    {
        if (_PurchaseFailed.Contains(callback))
            return;
        _PurchaseFailed.Add(callback);
    }

    public void UnsubscribePurchaseFailed(Action<string> callback)
    {
        _PurchaseFailed.Remove(callback);
    }

    /// <summary>
    /// The guard depends on _Controller, which is set only when OnInitialized runs.
    /// </summary>
    public void Init()
    {
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("**** Purchasing Innit ****");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        if (_Simulate)
            return;
        if (_Controller == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Needs both the controller and the extension provider from OnInitialized; simulate mode
    /// always counts as initialised.
    /// </summary>
    public bool IsInitialized()
    {
        if (_Simulate)
            return true;
        return _Controller != null && _Extensions != null;
    }

    public void InitializePurchasing()
    {
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("* Initialising purchasing *");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        if (IsInitialized())
        {
            return;
        }
        // Registers every entry of Products as a consumable, in array order.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ProductInfo product in Products)
        {
            builder.AddProduct(product.ProductID, ProductType.Consumable);
        }

        // Initialisation is asynchronous: this returns at once, and the store later calls
        // OnInitialized or OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("******************");
        Debug.Log("* Added products *");
        Debug.Log("******************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
        Debug.Log("***************************");
    }


    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _Controller = controller;
        _Extensions = extensions;
        // index walks ProductPrices in step with Products; a product the store does not return
        // keeps its fallback price.
        int index = 0;
        foreach(ProductInfo product in Products)
        {
            var storeProduct = controller.products.WithID(product.ProductID);
            if (storeProduct != null)
            {
                ProductPrices[index] = storeProduct.metadata.localizedPriceString;
            }
            Debug.Log(">>>> Product " + product.ProductID + " costs " + ProductPrices[index]);
            ++index;
        }
        _InitialisationFailedMessage = string.Empty;
        _Updated = true;
        _Available = true;
    }

    /// <summary>
    /// Only three reasons get a message; any other reason leaves the previous message unchanged.
    /// _Available stays false, but _Updated still signals that an answer came.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (error == InitializationFailureReason.PurchasingUnavailable)
        {
            _InitialisationFailedMessage = "purchasing unavailable";
        }
        else if (error == InitializationFailureReason.AppNotKnown)
        {
            _InitialisationFailedMessage = "unknown app";
        }
        else if (error == InitializationFailureReason.NoProductsAvailable)
        {
            _InitialisationFailedMessage = "no products available";
        }
        Debug.Log("***************************");
        Debug.Log(_InitialisationFailedMessage);
        Debug.Log("***************************");
        _Updated = true;
    }

    /// <summary>
    /// Records which product failed and why. As in initialisation, a reason with no branch keeps
    /// the old message.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        _ProductId = product.definition.id;
        if (reason == PurchaseFailureReason.ExistingPurchasePending)
        {
            _PurchaseFailedMessage = "existing purchase pending";
        }
        else if (reason == PurchaseFailureReason.PaymentDeclined)
        {
            _PurchaseFailedMessage = "payment declined";
        }
        else if (reason == PurchaseFailureReason.ProductUnavailable)
        {
            _PurchaseFailedMessage = "product unavailable";
        }
        else if (reason == PurchaseFailureReason.PurchasingUnavailable)
        {
            _PurchaseFailedMessage = "purchasing unavailable";
        }
        else if (reason == PurchaseFailureReason.SignatureInvalid)
        {
            _PurchaseFailedMessage = "signature invalid";
        }
        else if (reason == PurchaseFailureReason.Unknown)
        {
            _PurchaseFailedMessage = "unknown error";
        }
        else if (reason == PurchaseFailureReason.UserCancelled)
        {
            _PurchaseFailedMessage = "user cancelled";
        }
        Debug.Log("***************************");
        Debug.Log(_PurchaseFailedMessage);
        Debug.Log("***************************");
        _Updated = true;
        // Each failure callback gets the product ID. A callback must not subscribe or unsubscribe
        // here, since changing a List while it is enumerated makes the loop throw. Both lists are
        // emptied afterwards, ending every subscription.
        foreach (Action<string> callback in _PurchaseFailed)
        {
            callback.Invoke(_ProductId);
        }
        _PurchaseComplete.Clear();
        _PurchaseFailed.Clear();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productID = e.purchasedProduct.definition.id;
        _ProductId = productID;
        // A success clears the failure message, so FailedPurchaseMessage is empty after a
        // completed purchase.
        _PurchaseFailedMessage = string.Empty;
        // Completion callbacks run only for IDs in Products. For any other ID the subscriptions
        // are kept, and only _Updated changes.
        foreach (ProductInfo product in Products)
        {
            if (productID == product.ProductID)
            {
                foreach (Action<string> callback in _PurchaseComplete)
                {
                    callback.Invoke(_ProductId);
                }
                _PurchaseComplete.Clear();
                _PurchaseFailed.Clear();
                break;
            }
        }
        
        _Updated = true;
        // Returning Complete tells Unity IAP the consumable needs no further processing, so the
        // store does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// index must lie from 0 to 4, or the array access throws. Returns true when a real purchase
    /// has started or a simulated one has finished; the real outcome arrives later through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public bool BuyProduct(int index)
    {
        string productIDToBuy = Products[index].ProductID;
        // Simulated purchases fire the chosen callback list before this method returns and clear
        // both lists, as a real outcome would.
        if (_Simulate)
        {
            _ProductId = productIDToBuy;
            _Updated = true;
            if (_SimulateFail)
            {
                foreach (Action<string> callback in _PurchaseFailed)
                {
                    callback.Invoke(_ProductId);
                }
                _PurchaseComplete.Clear();
                _PurchaseFailed.Clear();
            }
            else
            {
                foreach (Action<string> callback in _PurchaseComplete)
                {
                    callback.Invoke(_ProductId);
                }
                _PurchaseComplete.Clear();
                _PurchaseFailed.Clear();
            }
            return true;
        }
        if (IsInitialized())
        {
            Product product = _Controller.products.WithID(productIDToBuy);
            // WithID gives null for an ID the store does not know; a known product can still be
            // unavailable to buy.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                _Controller.InitiatePurchase(product);
                return true;
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // On a false return no callback runs and no list is cleared, so subscribers stay
                // registered; callers must read FailedPurchaseMessage instead.
                _PurchaseFailedMessage = "product not found or unavailable for purchase";
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            _PurchaseFailedMessage = "not initialised";
        }
        return false;
    }
}
