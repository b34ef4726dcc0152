/*
 * Keeps one preloaded interstitial. Initialize requests it, a delivered ad is stored, and a failed
 * request retries after 10 seconds. Show plays the stored ad only when no purchase flag is set and
 * an ad is loaded. When the ad finishes, the slot is cleared and the next request is made at once.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FyberPlugin;
using UnityEngine;

namespace ZalsaNia {
public class AdsInterstitial : MonoBehaviour, RequestCallback, AdCallback {

	private Ad interstitialAd;

	public void Initialize() {
		RequestAd();
	}

	public bool Show() {
		if (ObscuredPrefs.GetInt("PurchaseCompleted", 0) == 1)
			return false;

		if (!Ads.IsSupport)
			return false;

		if (!IsReady())
			return false;
		
		// Request interstitialAd with callback.
		interstitialAd.WithCallback(this).Start();
		return true;
	}

	public bool IsReady() {
		if (!Ads.IsSupport)
			return false;
		
		// The ad stays stored while it plays and is cleared only in OnAdFinished.
		return (interstitialAd != null);
	}

	// Request an interstitialAd
	void RequestAd() {
		// Request interstitialAd with callback.
		var request = InterstitialRequester.Create().WithCallback(this);
		request.Request();
	}

	// Invoke RequestAd
	void InvokeNewRequestAd() {
		Invoke("RequestAd", 10);
	}

	// Interface: RequestCallback
	public void OnAdAvailable(Ad ad) {
		Log("OnAdAvailable: " + ad.AdFormat); // Normal
		interstitialAd = ad;
	}

	public void OnAdNotAvailable(AdFormat adFormat) {
		Log("OnAdNotAvailable: " + adFormat); // eg: http error
		interstitialAd = null;
		InvokeNewRequestAd();
	}

	public void OnRequestError(RequestError error) { // eg unsupport or something
		Log("OnRequestError: " + error.Description);
		interstitialAd = null;
		InvokeNewRequestAd();
	}
	
	// Interface: AdCallback
	public void OnAdStarted(Ad ad) {
		Log("OnAdStarted: " + ad.AdFormat);
	}

	public void OnAdFinished(AdResult result) {
		Log("OnAdFinished: " + result.AdFormat);
		interstitialAd = null;
		RequestAd();
	}

	void Log(string message) {
		Ads.Log ("AdsInterstitial", message);
	}
}

} // namespace ZalsaNia
