/*
 * Keeps one rewarded video loaded and tells a caller whether it was watched to the end. Show
 * stores the caller's callback and starts the loaded ad. OnAdFinished passes true only when the
 * result message is exactly "CLOSE_FINISHED", then drops the callback, clears the ad and requests
 * the next one at once. Failed requests retry after 10 seconds.
 */
using System;
using FyberPlugin;
using UnityEngine;

namespace ZalsaNia {

public class AdsRewardedVideo : MonoBehaviour, RequestCallback, AdCallback {
	private Ad rewardedVideoAd;
	private Action<bool> rewardedVideoCallback;

	public void Initialize() {
		RequestAd();
	}

	public bool Show(Action<bool> callback) {
		if (!Ads.IsSupport)
			return false;
		
		if (!IsReady())
			return false;
		
		rewardedVideoCallback = callback;

		// Request rewardedVideoAd with callback.
		rewardedVideoAd.WithCallback(this).Start();
		return true;
	}

	public bool IsReady() {
		if (!Ads.IsSupport)
			return false;

		return (rewardedVideoAd != null);
	}

	void RequestAd() {
		// The SDK's own completion notice to the user is turned off.
		var request = RewardedVideoRequester.Create().WithCallback(this).NotifyUserOnCompletion(false);
		request.Request();
	}

	// Invoke RequestAd
	void InvokeNewRequestAd() {
		Invoke("RequestAd", 10);
	}

	// Interface: RequestCallback
	public void OnAdAvailable(Ad ad) {
		Log("OnAdAvailable: " + ad.AdFormat); // Normal
		rewardedVideoAd = ad;
	}

	public void OnAdNotAvailable(AdFormat adFormat) {
		Log("OnAdNotAvailable: " + adFormat); // eg: http error
		rewardedVideoAd = null;
		InvokeNewRequestAd();
	}

	public void OnRequestError(RequestError error) { // eg unsupport or something
		Log("OnRequestError: " + error.Description);
		rewardedVideoAd = null;
		InvokeNewRequestAd();
	}
	
	// Interface: AdCallback
	public void OnAdStarted(Ad ad) {
		Log("OnAdStarted: " + ad.AdFormat);
	}

	public void OnAdFinished(AdResult result) {
		Log("OnAdFinished: " + result.AdFormat + " with message " + result.Message);

		if (rewardedVideoCallback != null) {
			rewardedVideoCallback.Invoke(result.Message == "CLOSE_FINISHED");
			// Clearing the callback keeps a later finish from reporting to an earlier caller.
			rewardedVideoCallback = null;
		}

		rewardedVideoAd = null;
		RequestAd();
	}

	void Log(string message) {
		Ads.Log ("AdsRewardedVideo", message);
	}
}

} // namespace ZalsaNia
