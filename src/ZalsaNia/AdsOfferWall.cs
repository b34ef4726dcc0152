/*
 * Keeps an offer wall ad loaded and re-requests it on timers. A delivered ad is replaced after 60
 * seconds and a failed request retries after 10. Showing the wall schedules a request 10 seconds
 * later, and finishing it schedules one 2 seconds later. Finishing also raises how often rewards
 * are polled.
 */
using FyberPlugin;
using UnityEngine;

namespace ZalsaNia {
public class AdsOfferWall : MonoBehaviour, RequestCallback, AdCallback {
	private Ad offerWallAd;

	public void Initialize() {
		RequestAd();
	}

	public bool Show() {
		if (!Ads.IsSupport)
			return false;
		
		if (!IsReady())
			return false;
		
		// Request offerWallAd with callback.
		offerWallAd.WithCallback(this).Start();
		InvokeNewRequestAd(10);
		return true;
	}

	public bool IsReady() {
		if (!Ads.IsSupport)
			return false;
		
		return (offerWallAd != null);
	}

	// Request an offerWallAd
	void RequestAd() {
		offerWallAd = null;
		// Cancelling here means the first scheduled request to fire removes the rest, for example
		// the 10-second one from Show and the 2-second one from OnAdFinished.
		CancelInvokeNewRequestAd();

		// Request offerWallAd with callback.
		var request = OfferWallRequester.Create().WithCallback(this).CloseOnRedirect(Ads.Instance.OfferWallIsCloseOnRedirect);
		request.Request();
	}

	// Invoke RequestAd
	void InvokeNewRequestAd(float timeout) {
		Invoke("RequestAd", timeout);
	}

	void CancelInvokeNewRequestAd() {
		CancelInvoke("RequestAd");
	}

	// Interface: RequestCallback
	public void OnAdAvailable(Ad ad) {
		Log("OnAdAvailable: " + ad.AdFormat); // Normal
		offerWallAd = ad;
		InvokeNewRequestAd(60);
	}

	public void OnAdNotAvailable(AdFormat adFormat) {
		Log("OnAdNotAvailable: " + adFormat); // eg: http error
		offerWallAd = null;
		InvokeNewRequestAd(10);
	}

	public void OnRequestError(RequestError error) { // eg unsupport or something
		Log("OnRequestError: " + error.Description);
		offerWallAd = null;
		InvokeNewRequestAd(10);
	}
	
	// Interface: AdCallback
	public void OnAdStarted(Ad ad) {
		Log("OnAdStarted: " + ad.AdFormat);
	}

	public void OnAdFinished(AdResult result) {
		Log("OnAdFinished: " + result.AdFormat);
		offerWallAd = null;
		InvokeNewRequestAd(2);
		Ads.Instance.Rewards.IncreaseCheckIntensity();
	}
	
	void Log(string message) {
		Ads.Log ("AdsOfferWall", message);
	}
}

} // namespace ZalsaNia
