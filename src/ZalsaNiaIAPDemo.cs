/*
 * Demonstrates the IAP wrapper. Start initializes it with one consumable product mapped to a
 * Google Play id, and Purchase forwards a product id whose outcome is appended to a debug text
 * field.
 */
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ZalsaNiaIAPDemo : UnityEngine.MonoBehaviour {
	public Text debugText;

	void Start() {
		ZalsaNia.IAP.Instance.Initialize(InitializeIapProductIds);
	}

	void InitializeIapProductIds(ConfigurationBuilder builder) {
		builder.AddProduct("test_product_id", ProductType.Consumable, new IDs()
			{
				{ "com.examplestudio.samplegame.internal_1", UnityEngine.Purchasing.GooglePlay.Name },
			});
	}

	public void Purchase(string productInnerId) {
		// The boolean from IAP.Purchase is ignored, so a refused purchase produces no callback and
		// no text.
		ZalsaNia.IAP.Instance.Purchase(productInnerId, PurchaseCompleteCallback);
	}

	void PurchaseCompleteCallback(string productInnerId, bool isSuccess) {
		if (debugText != null) {
			debugText.text += "PurchaseCompleteCallback: productInnerId=" + productInnerId + "\n";
			debugText.text += "PurchaseCompleteCallback: isSuccess=" + isSuccess + "\n";
		}
	}
}
