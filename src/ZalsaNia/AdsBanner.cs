/*
 * Shows one banner at the top of the screen while enabled, unless a stored purchase flag is set or
 * the ad service did not start. Show sets the enabled flag and requests a banner. Every request
 * callback ends in FinalizeBannerRequest, which displays a received banner and schedules a refresh
 * after the configured interval, or after 5 seconds if nothing arrived. The cycle repeats until
 * Hide clears the flag, destroys the banner and cancels pending invokes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FyberPlugin;
using UnityEngine;

namespace ZalsaNia {
public class AdsBanner : MonoBehaviour, RequestCallback {
	private bool isBannerEnabled;

	private float TabletDisplayDiagonal = 7f; // inches

	private BannerRequester bannerRequester;
	private BannerAd bannerAd;

	public void Initialize() {
	}

	public void Show() {
		if (ObscuredPrefs.GetInt("PurchaseCompleted", 0) == 1)
			return;

		if (!Ads.IsSupport)
			return;
		
		if (isBannerEnabled)
			return;

		Log("Show");
		isBannerEnabled = true;
		RequestBanner();
	}

	public void Hide() {
		if (!Ads.IsSupport)
			return;

		if (!isBannerEnabled)
			return;

		Log("Hide");
		isBannerEnabled = false;
		DestroyBanner();
		CancelInvoke();
	}

	void RequestBanner() {
		// A request already in flight is left to finish, because its callback will display the
		// result.
		if (bannerRequester != null)
			return;

		Log("RequestBanner");
		bannerRequester = BannerRequester.Create();

		// Decleare size through code
		if (IsTablet())
			bannerRequester = bannerRequester.WithNetworkSize (AdMobNetworkBannerSizes.LEADERBOARD);
		else
			bannerRequester = bannerRequester.WithNetworkSize (AdMobNetworkBannerSizes.BANNER);

		bannerRequester.WithCallback(this).Request();
	}

	void RefreshBanner() {
		Log("RefreshBanner");
		DestroyBanner();
		CancelInvoke();
		Invoke("RequestBanner", 1.0f);
	}

	void DestroyBanner() {
		if (bannerAd == null)
			return;
		Log("DestroyBanner");
		bannerAd.Destroy();
		bannerAd = null;
	}

	// Interface: RequestCallback
	public void OnAdAvailable(Ad ad) {
		Log("OnAdAvailable: " + ad.AdFormat);
		FinalizeBannerRequest(ad);
	}

	public void OnAdNotAvailable(AdFormat adFormat) {
		Log("OnAdNotAvailable: " + adFormat);
		FinalizeBannerRequest(null);
	}

	public void OnRequestError(RequestError error) {
		Log("OnRequestError: " + error.Description);
		FinalizeBannerRequest(null);
	}

	void FinalizeBannerRequest(Ad ad) {
		bannerRequester = null;
		// A reply that arrives after Hide is dropped and schedules no refresh, which ends the
		// cycle.
		if (!isBannerEnabled)
			return;
		
		if (ad != null) {
			bannerAd = (BannerAd)ad;
			bannerAd.DisplayAtTop().Start();
			Invoke("RefreshBanner", Ads.Instance.BannerVerboseRefresh);
		} else {
			bannerAd = null;
			Invoke("RefreshBanner", 5);
		}
	}

	void Log(string message) {
		Ads.Log ("AdsBanner", message);
	}

	public bool IsTablet() {
		// The diagonal is in inches; for example, 1080x1920 at 440 dpi gives about 2203/440 ≈ 5.0,
		// which is below 7, so the phone banner size is used.
		float screen_size = Mathf.Sqrt (Mathf.Pow(Screen.width,2) + Mathf.Pow(Screen.height,2)) / Screen.dpi;
		return screen_size >= TabletDisplayDiagonal;
	}
}

} // namespace ZalsaNia
