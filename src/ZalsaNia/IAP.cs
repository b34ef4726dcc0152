/*
 * Wraps Unity IAP in a single persistent object. Initialize lets the caller add products, builds a
 * receipt validator and starts purchasing. OnInitialized then stores the store controller that
 * IsReady, GetProduct and Purchase depend on. Purchase allows one purchase at a time and remembers
 * the callback and the product's store-specific id. ProcessPurchase or OnPurchaseFailed reports
 * the outcome to that callback and clears the in-progress flag. On Google Play Android and Apple
 * platforms, a purchase counts as valid only if its receipt validates and lists the remembered id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;

namespace ZalsaNia {

public class IAP : MonoBehaviour, IStoreListener {
	private static IAP instance = null;

	public Text DebugUiText;

	private StandardPurchasingModule m_Module;
	private IStoreController m_Controller;

	// PURCHASE
	bool m_PurchaseInProgress;
	private Action<string, bool> purchaseCompleteCallback;
	private string purchaseProductId;

	private CrossPlatformValidator validator;

	/// <summary>
	/// This is set once the live instance is destroyed; from then on Instance returns null rather
	/// than building a replacement.
	/// </summary>
	private static bool applicationIsQuitting;
	public static IAP Instance {
		get {
			if (applicationIsQuitting)
				return null;
			// Search for existing instance.
			if (instance == null) {
				// Not found, create a new instance.
				GameObject go = new GameObject("ZalsaNiaIAP");
				instance = go.AddComponent<IAP>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	/// <summary>
	/// The first IAP to wake becomes the instance and is moved to the scene root so
	/// DontDestroyOnLoad applies to it; any later one destroys its own GameObject.
	/// </summary>
	void Awake() {
		if (instance == null) {
			// As first time
			gameObject.transform.SetParent(null);
			instance = this;
			DontDestroyOnLoad(gameObject); // Makes this going to scene changes
		} else {
			// Already have instance somewhere and this is unuseful
			Destroy(gameObject);
		}
	}

	void OnDestroy() {
		// A destroyed duplicate leaves the instance in use.
		if (instance == this)
			applicationIsQuitting = true;
	}

	public void Initialize(Action<ConfigurationBuilder> initializeProductIdsCallback) {
		if (initializeProductIdsCallback == null)
			return;
		
		// A non-null module marks initialization as already started, so repeated calls are ignored
		// even if the first one failed.
		if (m_Module != null)
			return;

		m_Module = StandardPurchasingModule.Instance();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(m_Module);

		initializeProductIdsCallback(builder);

		validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsReady() {
		if (m_Controller == null)
			return false;
		// Ready means the store has initialized and returned at least one product.
		return (m_Controller.products.all.Length > 0);
	}

	public Product GetProduct(string productId) {
		if (m_Controller == null)
			return null;

		return m_Controller.products.WithID(productId);
	}

	public bool Purchase(string productId, Action<string, bool> purchaseCallback) {
		if (m_PurchaseInProgress)
			return false;

		if (purchaseCallback == null)
			return false;

		if (m_Controller == null)
			return false;

		Product product = GetProduct(productId);
		if (product == null)
			return false;

		m_PurchaseInProgress = true;
		purchaseCompleteCallback = purchaseCallback;
		// The store-specific id is kept because ProcessPurchase matches receipts against it, not
		// against the cross-store product id.
		purchaseProductId = product.definition.storeSpecificId;
		m_Controller.InitiatePurchase(product, "MegaPayloadHere");
		return true;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		m_Controller = controller;
		DebugLog ("Available items:");
		foreach (var item in controller.products.all) {
			if (item.availableToPurchase) {
				DebugLog(string.Join(" - ", new[] {
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString(),
					item.metadata.localizedPriceString,
					item.transactionID,
					item.receipt
				}));
			}
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		DebugLog("Billing failed to initialize!");
		switch (error) {
			case InitializationFailureReason.AppNotKnown:
				DebugLog("ERROR: Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				DebugLog("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				DebugLog("No products available for purchase!");
				break;
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		DebugLog("Purchase OK: " + e.purchasedProduct.definition.id);
		bool validPurchase = true; // Presume valid for platforms with no R.V.

		// Unity IAP's validation logic is only included on these platforms.
		if (Application.platform == RuntimePlatform.Android && m_Module.androidStore == AndroidStore.GooglePlay ||
			Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.tvOS) {
			try {

				// On Google Play, result has a single product ID.
				// On Apple stores, receipts contain multiple products.
				var result = validator.Validate(e.purchasedProduct.receipt);
				DebugLog("Receipt is valid");

				DebugLog("Try to find purchaseId=" + purchaseProductId);
				// From here the purchase is valid only if some product in the validated receipt
				// matches the remembered id; an Apple receipt listing several products passes if
				// any one of them matches.
				validPurchase = false;
				foreach (IPurchaseReceipt productReceipt in result) {
					DebugLog("foreach: productId=" + productReceipt.productID);
					if (productReceipt.productID == purchaseProductId) {
						DebugLog("foreach: ValidePurchase!");
						validPurchase = true;
						break;
					}
				}
			} catch (IAPSecurityException) {
				DebugLog("Invalid receipt, not unlocking content");
				validPurchase = false;
			}
		}

		// The callback and flag are cleared even when no Purchase call is pending, and Complete
		// tells the store the purchase has been handled.
		if (purchaseCompleteCallback != null)
			purchaseCompleteCallback(e.purchasedProduct.definition.id, validPurchase);
		purchaseCompleteCallback = null;
		m_PurchaseInProgress = false;
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product item, PurchaseFailureReason reason) {
		DebugLog(string.Format("Purchase failed: {0}. Reason: {1}", item.definition.id, reason.ToString()));
		if (purchaseCompleteCallback != null)
			purchaseCompleteCallback(item.definition.id, false);
		purchaseCompleteCallback = null;
		m_PurchaseInProgress = false;
	}

	void OnTransactionsRestored(bool success) {
		DebugLog("Transactions restored.");
	}

	void DebugLog(string message) {
		Debug.Log("ZalsaNia:IAP: " + message);
		if (DebugUiText != null) {
			DebugUiText.text += message + "\n";
		}
	}

}

} // namespace ZalsaNia
