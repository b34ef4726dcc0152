/*
 * Holds static store product identifiers. Each short product name is paired by its number with a
 * store bundle id: four packs for the non-consumable build and four gem packs for the consumable
 * one.
 */
using UnityEngine;

/// <summary>
/// Описание NON-Consumable продуктов (созданных для нон-консьюмэбл модификации игры).
/// </summary>
public class SettingsScript : MonoBehaviour {
	/// <summary>
	/// The fields are static but not readonly, so any code can reassign them at runtime; a name and
	/// its bundle id are matched only by their shared suffix number.
	/// </summary>
	public static string Product_1 = "Pack_1";
	public static string ProductBundleId_1 = "com.dalraro.stonesofaztec.internal_1";
	public static string Product_2 = "Pack_2";
	public static string ProductBundleId_2 = "com.dalraro.stonesofaztec.internal_2";
	public static string Product_3 = "Pack_3";
	public static string ProductBundleId_3 = "com.dalraro.stonesofaztec.internal_3";
	public static string Product_4 = "Pack_4";
	public static string ProductBundleId_4 = "com.dalraro.stonesofaztec.internal_4";


	/// <summary>
	/// Описание CONSUMABLE продуктов (созданных для консьюмэбл модификации игры - покупка камней за реальные деньги).
	/// </summary>
	public static string ProductGem_1 = "PackGem_1";
	/// <summary>
	/// Same pairing as above: ProductGem_N goes with ProductGemBundleId_N.
	/// </summary>
	public static string ProductGemBundleId_1 = "com.dalraro.stonesofaztec.internal_gem_1";
	public static string ProductGem_2 = "PackGem_2";
	public static string ProductGemBundleId_2 = "com.dalraro.stonesofaztec.internal_gem_2";
	public static string ProductGem_3 = "PackGem_3";
	public static string ProductGemBundleId_3 = "com.dalraro.stonesofaztec.internal_gem_3";
	public static string ProductGem_4 = "PackGem_4";
	public static string ProductGemBundleId_4 = "com.dalraro.stonesofaztec.internal_gem_4";

}
