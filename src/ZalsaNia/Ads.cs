using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;

namespace ZalsaNia {
public class Ads : MonoBehaviour {
	private const string kTAG = "Core";
	
	/// <summary>
	/// Stays false until Initialize has started the SDK; every Show and IsReady in the ad
	/// components checks it first.
	/// </summary>
	private static bool isSupport = false; // static, prevent accidentaly null call on instance

	public bool IsAutoInitialize = true;
	public string AndroidFyberAppId = string.Empty;
	public string AndroidFyberSecurityToken = string.Empty;
	public string IosFyberAppId = string.Empty;
	public string IosFyberSecurityToken = string.Empty;
	public bool OfferWallIsCloseOnRedirect = false;
	public bool BannerIsPortraitMode = true;
	public int BannerVerboseRefresh = 120; // seconds
	public bool RewardsShowFyberNotification = true;
	public Text DebugUiText;
	public GoogleAnalyticsV4 GoogleAnalytics;

	// API
	private AdsBanner banner;
	private AdsInterstitial interstitial;
	private AdsRewardedVideo rewardedVideo;
	private AdsOfferWall offerWall;
	private AdsRewards rewards;

	private static Ads instance;
	private static bool applicationIsQuitting;
	public static Ads Instance {
		get {
			// Once the live instance has been destroyed, this returns null for the rest of the
			// run, so callers during shutdown must handle null.
			if (applicationIsQuitting)
				return null;
			// Search for existing instance.
			if (instance == null) {
				// Not found, create a new instance.
				GameObject go = new GameObject("ZalsaNiaAds");
				instance = go.AddComponent<Ads>();
				DontDestroyOnLoad(go);
				if (instance.IsAutoInitialize)
					instance.Initialize();
			}
			return instance;
		}
	}

	void Awake() {
		if (instance == null) {
			// As first time
			gameObject.transform.SetParent(null);
			instance = this;
			DontDestroyOnLoad(gameObject); // Makes this going to scene changes
			if (IsAutoInitialize)
				Initialize();
		} else {
			// Already have instance somewhere and this is unuseful
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Pairs with the null return in Instance: only the live instance sets the quitting flag.
	/// </summary>
	void OnDestroy() {
		// A destroyed duplicate leaves the instance in use.
		if (instance == this)
			applicationIsQuitting = true;
	}

	// Check to find out if supporting
	public static bool IsSupport {
		get { return isSupport; }
	}

	/// <summary>
	/// Each ad component is added to this same GameObject on first access, so there is at most one
	/// of each.
	/// </summary>
	public AdsBanner Banner { get {
		if (banner == null)
			banner = gameObject.AddComponent<AdsBanner>();
		return banner; } }
	public AdsInterstitial Interstitial { get {
		if (interstitial == null)
			interstitial = gameObject.AddComponent<AdsInterstitial>();
		return interstitial; } }
	public AdsRewardedVideo RewardedVideo { get {
		if (rewardedVideo == null)
			rewardedVideo = gameObject.AddComponent<AdsRewardedVideo>();
		return rewardedVideo; } }
	public AdsOfferWall OfferWall { get {
		if (offerWall == null)
			offerWall = gameObject.AddComponent<AdsOfferWall>();
		return offerWall; } }
	public AdsRewards Rewards { get {
		if (rewards == null)
			rewards = gameObject.AddComponent<AdsRewards>();
		return rewards; } }

	/// <summary>
	/// Subscribed and unsubscribed in pairs, so a disabled or destroyed object stops receiving SDK
	/// errors.
	/// </summary>
	void OnEnable() {
		// Register delegeate to watch Native SDK exceptions
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
	}

	void OnDisable() {
		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
	}

	/// <summary>
	/// Without an app id, the SDK is never started, isSupport stays false and no ad component is
	/// created here. The security token is optional.
	/// </summary>
	void Initialize() {
		// Prepare SDK settings
		string fyberAppId = AndroidFyberAppId;
		string fyberToken = AndroidFyberSecurityToken;

		// Appid is NOT optional!
		if (fyberAppId == string.Empty) {
			isSupport = false;
			return;
		}

		// Launch Fyber
		var fyberService = Fyber.With(fyberAppId);
		if (fyberToken != null && fyberToken != string.Empty)
			fyberService.WithSecurityToken(fyberToken);
		// The SDK is started before the components below send their first requests.
		fyberService.Start();

		// Ready!
		isSupport = true;

		// Initialize Fyber's ads
		Banner.Initialize();
		Interstitial.Initialize();
		RewardedVideo.Initialize();
		OfferWall.Initialize();
		Rewards.Initialize();
	}

	void OnNativeExceptionReceivedFromSDK(string message) {
		Log(kTAG, "OnNativeExceptionReceivedFromSDK: " + message);
	}

	/// <summary>
	/// Does nothing in release builds. Reading Instance here creates the Ads object if there is
	/// none.
	/// </summary>
	public static void Log(string tag, string message) {
		if (!Debug.isDebugBuild)
			return;
		message = "ZalsaNia:Ads:" + tag + ": " + message;
		Debug.Log(message);
		if (Instance.DebugUiText != null) {
			Instance.DebugUiText.text += message + "\n";
		}
	}
}

} // namespace ZalsaNia
