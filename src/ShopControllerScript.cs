/*
 * Runs the shop popup. InitData wires it to the credits controller so the credit and diamond
 * counters follow every change, and CloseButtonPressed removes that wiring and shows the ad banner
 * again, so the two must be called as a pair. Purchases go through an in-app purchase singleton
 * with a callback, and the amounts to grant are held in fields until the callback reports success.
 * Gems can also be traded for credits at a rate read from ObscuredPrefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class ShopControllerScript : MonoBehaviour {
	[HideInInspector]
	public InitialControllerScript InitialController;
	public AnimationScore CreditsText;
	public AnimationScore DiamondsText;
	public Popup PopupScript;
	public Toggle Page1;
	public Toggle Page2;
	public Toggle Page3;
	public Toggle Page4;
	public CanvasGroup CanvasGroup1;
	public CanvasGroup CanvasGroup2;
	public CanvasGroup CanvasGroup3;
	public CanvasGroup CanvasGroup4;
	public ScrollRect ScrollGroup1;
	public ScrollRect ScrollGroup2;
	public ScrollRect ScrollGroup3;
	public ScrollRect ScrollGroup4;
	public ShopLinkBoostScript[] ShopLinkBoostList;
	public GameObject NotInetText1;
	public GameObject NotInetText2;
	public GameObject NotInetText3;
	public GameObject NotInetText4;
	public Text BuyCreditsByGems_CreditsText;
	public Text BuyCreditsByGems_GemsText;
	/// <summary>
	/// Set by Purchase and read by PurchaseCompleteCallback, because the callback receives only the
	/// product id and a success flag; the callback uses whatever the most recent Purchase call
	/// stored.
	/// </summary>
	private int LastBuyCredits = 0;
	private int LastBuyBonusCredits = 0;
	private int LastBuyDiamonds = 0;
	private int LastBuyBonusDiamonds = 0;

	public void InitData(InitialControllerScript AInitialController) {
		// The key is set before any ObscuredPrefs read below, so stored values are read with the
		// shared key.
		ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
		InitialController = AInitialController;
		InitialController.CreditsController.OnCreditsChange += OnCreditsChange;
		InitialController.CreditsController.OnDiamondsChange += OnDiamondsChange;
		// The initial values are set with false, unlike the true used by the change handlers.
		CreditsText.SetScore(InitialController.CreditsController.GetCredits(), false);
		DiamondsText.SetScore(InitialController.CreditsController.GetDiamonds(), false);

		// The boost shop buttons are set up only when the boost settings flag was stored;
		// otherwise all four scroll groups are hidden and their no-internet texts are shown
		// instead.
		if (ObscuredPrefs.GetBool("BoostsSettingsLoaded", false)) {
			foreach (ShopLinkBoostScript BoostButton in ShopLinkBoostList) {
				BoostButton.InitData(this, InitialController.CreditsController);
			}
		} else {
			ScrollGroup1.gameObject.SetActive(false);
			ScrollGroup2.gameObject.SetActive(false);
			ScrollGroup3.gameObject.SetActive(false);
			ScrollGroup4.gameObject.SetActive(false);
			NotInetText1.SetActive(true);
			NotInetText2.SetActive(true);
			NotInetText3.SetActive(true);
			NotInetText4.SetActive(true);
		}
		// Shows the same two stored values that BuyCreditsByGemsButtonPressed uses as its trade
		// rate.
		BuyCreditsByGems_CreditsText.text = ObscuredPrefs.GetInt("BuyCredits", 0).ToString();
		BuyCreditsByGems_GemsText.text = ObscuredPrefs.GetInt("SellGems", 0).ToString();
		InitialController.AdsSystemController.HideBanner();
	}

	void OnCreditsChange() {
		CreditsText.SetScore(InitialController.CreditsController.GetCredits(), true);
	}

	void OnDiamondsChange() {
		DiamondsText.SetScore(InitialController.CreditsController.GetDiamonds(), true);
	}

	public void CloseButtonPressed() {
		// Removes the handlers added in InitData; without this call they stay attached to the
		// credits controller.
		InitialController.CreditsController.OnCreditsChange -= OnCreditsChange;
		InitialController.CreditsController.OnDiamondsChange -= OnDiamondsChange;
		InitialController.AdsSystemController.ShowBanner();
	}

	public void SetActivePage(int IndexPage) {
		// Pages are numbered 1 to 4; any other value switches all toggles off and hides every
		// group. For IndexPage 2, only group 2 gets alpha 1 and becomes interactable and
		// raycast-blocking, so the hidden groups cannot catch taps.
		Page1.isOn = IndexPage == 1;
		Page2.isOn = IndexPage == 2;
		Page3.isOn = IndexPage == 3;
		Page4.isOn = IndexPage == 4;

		CanvasGroup1.alpha = IndexPage == 1 ? 1 : 0;
		CanvasGroup1.interactable = IndexPage == 1 ? true : false;
		CanvasGroup1.blocksRaycasts = IndexPage == 1 ? true : false;

		CanvasGroup2.alpha = IndexPage == 2 ? 1 : 0;
		CanvasGroup2.interactable = IndexPage == 2 ? true : false;
		CanvasGroup2.blocksRaycasts = IndexPage == 2 ? true : false;

		CanvasGroup3.alpha = IndexPage == 3 ? 1 : 0;
		CanvasGroup3.interactable = IndexPage == 3 ? true : false;
		CanvasGroup3.blocksRaycasts = IndexPage == 3 ? true : false;

		CanvasGroup4.alpha = IndexPage == 4 ? 1 : 0;
		CanvasGroup4.interactable = IndexPage == 4 ? true : false;
		CanvasGroup4.blocksRaycasts = IndexPage == 4 ? true : false;
	}

	public void Purchase(string productInnerId, int BuyCredits, int BuyBonusQty) {
		LastBuyCredits = BuyCredits;
		LastBuyBonusCredits = BuyBonusQty;
		// The result arrives later in PurchaseCompleteCallback; the try event is logged as soon as
		// the request has been made.
		ZalsaNia.IAP.Instance.Purchase(productInnerId, PurchaseCompleteCallback);
		ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Credits", "TryBuy", productInnerId, 1L);
	}

	private void PurchaseCompleteCallback(string productInnerId, bool isSuccess) {
		if (isSuccess) {
			// The grant is the base amount plus the bonus: for example, 1000 credits with a bonus
			// of 200 shows and adds 1200.
			InitialController.ShowDialogIAPSuccessfulCredits(LastBuyCredits + LastBuyBonusCredits);
			// Начисление кредитов игроку в случае успешной покупки
			InitialController.CreditsController.AddCredits(LastBuyCredits + LastBuyBonusCredits, true, true);
			ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Credits", "BuyOk", productInnerId, 1L);
			// After any successful buy, a PurchaseCompleted flag of 1 is saved at once and the
			// banner is hidden.
			ObscuredPrefs.SetInt("PurchaseCompleted", 1);
			ObscuredPrefs.Save();
			ZalsaNia.Ads.Instance.Banner.Hide();
		} else {
			InitialController.ShowDialogIAPFailedCredits();
			ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Credits", "BuyFailed", productInnerId, 1L);
		}
	}

	// Покупка консьюмэбл продуктов (камни). Структура аналогична Purchase
	public void PurchaseDiamonds(string productInnerId, int BuyCredits, int BuyBonusQty) {
		// In this method the parameter named BuyCredits holds the diamond amount.
		LastBuyDiamonds = BuyCredits;
		LastBuyBonusDiamonds = BuyBonusQty;
		ZalsaNia.IAP.Instance.Purchase(productInnerId, DiamondsPurchaseCompleteCallback);
		ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Gems", "TryBuy", productInnerId, 1L);
	}

	// Callback покупки консьюмэбл продуктов (камни). Структура аналогична PurchaseCompleteCallback
	private void DiamondsPurchaseCompleteCallback(string productInnerId, bool isSuccess) {
		if (isSuccess) {
			InitialController.ShowDialogIAPSuccessfulCredits(LastBuyDiamonds + LastBuyBonusDiamonds);
			InitialController.CreditsController.AddDiamonds(LastBuyDiamonds + LastBuyBonusDiamonds, true, true);
			ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Gems", "BuyOk", productInnerId, 1L);
			ObscuredPrefs.SetInt("PurchaseCompleted", 1);
			ObscuredPrefs.Save();
			ZalsaNia.Ads.Instance.Banner.Hide();
		} else {
			InitialController.ShowDialogIAPFailedCredits();
			ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Gems", "BuyFailed", productInnerId, 1L);
		}
	}

	public void ShowVideoButtonPressed() {
		InitialController.AdsSystemController.ShowVideoRewardCredits();
		ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("ADS", "ShowVideoCredits", string.Empty, 1L);
	}

	public void ShowVideoGemsButtonPressed() {
		InitialController.AdsSystemController.ShowVideoRewardGems();
		ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("ADS", "ShowVideoGems", string.Empty, 1L);
	}

	public void ShowOfferButtonPressed() {
		InitialController.AdsSystemController.ShowOffer();
		ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("ADS", "ShowOffer", string.Empty, 1L);
	}

	public void BuyCreditsByGemsButtonPressed() {
		int BuyCredits = ObscuredPrefs.GetInt("BuyCredits", 0);
		int BuyGems = ObscuredPrefs.GetInt("SellGems", 0);
		// Trades only when the player has at least the stored gem price. With SellGems 10,
		// BuyCredits 5000 and 12 diamonds, 10 diamonds are removed, leaving 2, and 5000 credits
		// are added; with 8 diamonds the not-enough-gems dialog is shown instead.
		if (BuyGems <= InitialController.CreditsController.GetDiamonds()) {
			// Diamonds are taken by adding a negative amount, before the credits are added.
			InitialController.CreditsController.AddDiamonds(-BuyGems, true, false);
			InitialController.CreditsController.AddCredits(BuyCredits, true, true);
			ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Credits", "BuyCreditsByGems", string.Empty, 1L);
		} else {
			InitialController.ShowDialogNotHaveGems();
		}
	}
}
