using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Game-wide helper kept across scenes: the anti-cheat key, the scene the loading screen goes to,
/// delayed actions, credit formatting, the internet check and the shop popup.
/// </summary>
public class SingletonController : MonoBehaviour
{
	public static string AntiCheatCryptoKey = "SlotGameKey";

	private static SingletonController instance;

	/// <summary>
	/// Read by LoadingScript; set before LoadingScene is loaded.
	/// </summary>
	public string LoadingSceneName = "LobbyScene";

	public bool InternetExists;

	public static SingletonController Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SingletonController");
				instance = go.AddComponent<SingletonController>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	/// <summary>
	/// Runs as a coroutine of whichever script starts it.
	/// </summary>
	public IEnumerator DelayAction(float DeltaTime, Action Callback)
	{
		yield return new WaitForSeconds(DeltaTime);
		Callback();
	}

	/// <summary>
	/// Group separators every three digits: 100000 gives "100,000".
	/// </summary>
	public string FormatCredits(int Value)
	{
		return Value.ToString("N0", CultureInfo.InvariantCulture);
	}

	public void CheckInternetConnection()
	{
		InternetExists = Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// A copy of the shop prefab under RootShop, stretched over it, filled and opened on IndexPage.
	/// </summary>
	public void ButtonOpenShopPressed(int IndexPage, GameObject ShopPrefab, RectTransform RootShop, InitialControllerScript InitialController)
	{
		GameObject ShopInstance = Instantiate(ShopPrefab);
		ShopInstance.transform.SetParent(RootShop);
		ShopInstance.transform.localScale = new Vector3(1, 1, 1);
		ShopInstance.transform.localPosition = new Vector3(0, 0, 0);
		RectTransform rect = ShopInstance.GetComponent<RectTransform>();
		rect.offsetMin = new Vector2(0, 0);
		rect.offsetMax = new Vector2(0, 0);

		ShopControllerScript ShopController = ShopInstance.GetComponent<ShopControllerScript>();
		ShopController.InitData(InitialController);
		ShopController.SetActivePage(IndexPage);
		ShopController.PopupScript.Open();
	}
}
