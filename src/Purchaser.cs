/*
 * Wraps Unity IAP for one purchase at a time. Initialize registers consumable and non-consumable
 * product ids, and the store answers through OnInitialized, which keeps the controller in static
 * fields. Purchase records purchasingItemCode as a busy marker and starts the store purchase; the
 * store replies with ProcessPurchase or OnPurchaseFailed, and both, like early failures, go
 * through NotifyAboutPurchaseComplete, which raises OnPurchaseComplete and clears the marker.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;
 
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// Needs the Awake singleton plus both objects handed over by OnInitialized.
	/// </summary>
	public static bool isInitialized
	{
		get{ return instance != null && m_StoreController != null && m_StoreExtensionProvider != null; }
	}

    public delegate void PurchaseComplete(string inAppCode, bool success);
    public event PurchaseComplete OnPurchaseComplete;

    string[] consumableCodes;
	string[] nonConsumableCodes;
    protected string purchasingItemCode;

    protected const bool SUCCESS = true;
    protected const bool FAIL = false;

	void Awake()
	{
		CreateSingleton();
	}

	protected void CreateSingleton()
	{	
		instance = this;
	}
	
	public virtual void Initialize(string[] _consumableCodes, string[] _nonConsumableCodes)
    {
        consumableCodes = _consumableCodes;
		nonConsumableCodes = _nonConsumableCodes;
 
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		foreach(string code in _consumableCodes)
        {
            builder.AddProduct(code, ProductType.Consumable);
        }
 
		foreach(string code in _nonConsumableCodes)
        {
            builder.AddProduct(code, ProductType.NonConsumable);
        }
        
        // Asynchronous: the store calls OnInitialized or OnInitializeFailed later, so purchases
        // fail until then.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
    {
        Debug.Log("Purchaser: Initialized");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    
    
    public void OnInitializeFailed(InitializationFailureReason error){
        Debug.LogError("Purchaser: Inintialize FAIL:" + error);
    }

    public virtual void Purchase(string inAppCode)
    {
        // Rejected requests still raise OnPurchaseComplete with FAIL, so listeners get an answer
        // without the store being asked.
        if(CanNotPurchase(inAppCode)){
			NotifyAboutPurchaseComplete(inAppCode, FAIL);
			return;
		}
		
        // Set before InitiatePurchase so a second Purchase call is refused until a store callback
        // clears it.
        purchasingItemCode = inAppCode;
		Product product = m_StoreController.products.WithID(inAppCode);

        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchaser: Try to purchase item: " + product.definition.id);
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.LogWarning("Purchaser: FAIL. Not purchasing product, either is not found or is not available for purchase");
			NotifyAboutPurchaseComplete(inAppCode, FAIL);
        }
    }
    
    bool CanNotPurchase(string inAppCode)
    {
		// Short-circuit order matters: IsProductPurchased touches the store controller and is
		// reached only after isInitialized is true.
		return !isInitialized || CheckLastPurchaseIsNotOver() || 
		( IsProductNonConsumable(inAppCode) && IsProductPurchased(inAppCode) );
	}

    bool CheckLastPurchaseIsNotOver()
    {
        if(string.IsNullOrEmpty(purchasingItemCode)){
			return false;
		}

        Debug.LogWarning("Purchaser: Last purchasing is not over yet. (" + purchasingItemCode + ")");

        return true;
    }

	public bool IsProductNonConsumable(string inAppCode)
	{
		foreach(string code in nonConsumableCodes)
		{
			if(inAppCode == code){return true;}
		}

        return false;
    }

    public virtual bool IsProductPurchased(string inAppCode)
    {
        Product product = m_StoreController.products.WithID(inAppCode);
        return product != null && product.hasReceipt;
    }

	protected void NotifyAboutPurchaseComplete(string inAppCode, bool success)
	{
		if(OnPurchaseComplete != null)
		{
			OnPurchaseComplete(inAppCode, success);
		}
		
		// Cleared after the listeners run, so a handler that calls Purchase again is refused as
		// still in progress.
		purchasingItemCode = null;
    }

    public virtual string GetProductPrice(string inAppCode)
    {
        // Returns a fixed string until the store is ready.
        if(isInitialized == false){return "00.0$";}
		return m_StoreController.products.WithID(inAppCode).metadata.localizedPriceString;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The event carries definition.id while the log shows the store-specific id.
        NotifyAboutPurchaseComplete(product.definition.id, FAIL);
        Debug.Log(string.Format("Purchaser: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        NotifyAboutPurchaseComplete(e.purchasedProduct.definition.id, SUCCESS);
        // Complete tells Unity IAP the purchase is finished so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }
}
