/*
 * Sets up one shop entry from saved prefs and handles its buy buttons. Booster entries read keys
 * built from Boost_ plus the booster type name and are bought with diamonds. Credit and gem
 * entries use KeyForCredits both as the pref key and as the store product id, and are bought
 * through the shop controller's purchase methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopLinkBoostScript : MonoBehaviour
{
	private ShopControllerScript ShopController;
	private CreditsControllerScript CreditsController;
	public BoostersControllerScript.EnumBoosterType BoosterType;
	public bool IsCredits;
	public bool IsGem;
	public string KeyForCredits;
	public Text NameText;
	public Text DescText;
	public Text CostText;
	public Text QtyText;
	public GameObject IsPopularObject;	
	public int Cost = 0;
	public int Qty = 0;
	public int BonusQty = 0;
	public bool IsPopular = false;

	public void InitData(ShopControllerScript AShopController, CreditsControllerScript ACreditsController)
	{
		ShopController = AShopController;
		CreditsController = ACreditsController;

		// For a booster type named X, the entry reads Boost_X_Name, Boost_X_Desc, Boost_X_Qty and
		// the other keys below.
		string BoosterName = "Boost_" + BoosterType.ToString();

		if (IsCredits || IsGem)
		{
			BoosterName = KeyForCredits;
		}

		if (NameText != null)
		{
			NameText.text = ObscuredPrefs.GetString(BoosterName + "_Name");
		}

		if (DescText != null)
		{
			DescText.text = ObscuredPrefs.GetString(BoosterName + "_Desc");
		}

		this.Qty = ObscuredPrefs.GetInt(BoosterName + "_Qty", 0);
		this.BonusQty = ObscuredPrefs.GetInt(BoosterName + "_BonusQty", 0);

		this.IsPopular = ObscuredPrefs.GetBool(BoosterName + "_IsPopular");

		if (CostText != null)
		{
			if (IsCredits || IsGem)
			{
				string PriceText = string.Empty;

				// The price stays empty until the store is ready and returns the product.
				if (ZalsaNia.IAP.Instance.IsReady())
				{
					Product product = ZalsaNia.IAP.Instance.GetProduct(KeyForCredits);

					if (product != null)
					{
						PriceText = product.metadata.localizedPriceString;
					}
				}				

				CostText.text = PriceText;
			}
			else
			{
				// Cost is loaded only for booster entries; credit and gem entries keep their
				// inspector Cost.
				Cost = ObscuredPrefs.GetInt(BoosterName + "_Cost");
				CostText.text = SingletonController.Instance.FormatCredits(Cost);
			}			
		}

		if (QtyText != null)
		{
			
			if (IsCredits)
			{
				// Only credits get a plus sign and credits formatting; gems and boosters show the
				// raw count.
				QtyText.text = "+" + SingletonController.Instance.FormatCredits(Qty);
			}
			else
			{
				QtyText.text = Qty.ToString();
			}
		}

		if (IsPopularObject != null)
		{
			IsPopularObject.SetActive(this.IsPopular);
		}
	}

	public void BuyBoostButtonPressed()
	{		
		int DiamondsValue = CreditsController.GetDiamonds();		

		// Cost is in diamonds: the boosters are added first, then Cost is taken off by adding its
		// negative.
		if (DiamondsValue >= Cost)
		{			
			CreditsController.AddBoostQtyByType(BoosterType, Qty, false);			
			CreditsController.AddDiamonds(-Cost, true, true);

			// Refreshes the matching boost button's count when a boosters controller exists.
			if (ShopController.InitialController.BoostersController != null)
			{
				BoostButtonScript boostButtonScript = ShopController.InitialController.BoostersController.GetBoostButtonByTyme(BoosterType);

				if (boostButtonScript != null)
				{
					boostButtonScript.SetBoostQtyText();
				}
			}
		}
		else
		{
			ShopController.InitialController.ShowDialogNotHaveGems();
		}
	}

	public void BuyCredtisButtonPressed()
	{
		// The two flags are checked separately, so if both are set, both purchases run.
		if (IsCredits)
		{		
			ShopController.Purchase(KeyForCredits, Qty, BonusQty);
		}

		if (IsGem)
		{
			ShopController.PurchaseDiamonds(KeyForCredits, Qty, BonusQty);
		}
	}

}
