/*
 * Polls the virtual currency service for new rewards while detection is on, with at most one
 * request in flight. StartRewardDetection stores the callback and makes the first request. Each
 * reply or error clears the requester and schedules the next poll: 2 seconds apart for the five
 * polls after IncreaseCheckIntensity, 30 seconds otherwise. A reply whose transaction id differs
 * from the last one seen counts as new; a positive coin delta goes to the callback and fast
 * polling ends.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using FyberPlugin;
using UnityEngine;

namespace ZalsaNia {

public class AdsRewards : MonoBehaviour, VirtualCurrencyCallback {
	private const float kSyncDelayOnNormalMode = 30.0f;
	private const float kSyncDelayOnIntensityMode = 2.0f;

	private bool isRewardDetectionActive;
	private string latestTransactionId = string.Empty; // for duplicate reward detection
	/// <summary>
	/// This counts the remaining polls that use the 2-second delay, and each scheduled poll uses up
	/// one.
	/// </summary>
	private int highCheckIntensityCounters;

	private VirtualCurrencyRequester virtualCurrencyRequester;

	private Action<double> rewardNotifyCallback;

	public void Initialize() {

	}

	public void StartRewardDetection(Action<double> rewardCallback) {
		if (!Ads.IsSupport)
			return;

		Log("StartRewardDetection");
		rewardNotifyCallback = rewardCallback;

		// A second start only swaps the callback, and the running poll loop continues.
		if (isRewardDetectionActive)
			return;
		isRewardDetectionActive = true;

		DoRewardRequest();
	}

	public void StopRewardDetection() {
		if (!Ads.IsSupport)
			return;
		
		Log("StopRewardDetection");
		rewardNotifyCallback = null;

		isRewardDetectionActive = false;

		CancelInvokeNextRewardRequest();
	}

	public void IncreaseCheckIntensity() {
		if (!Ads.IsSupport)
			return;

		Log("IncreaseCheckIntensity");
		highCheckIntensityCounters = 5;
		// With a request in flight the poll is not forced; its reply schedules the next poll using
		// the raised counter.
		if (virtualCurrencyRequester == null) { // @HACK! prevent network error level exceed
			CancelInvokeNextRewardRequest();
			DoRewardRequest();
		}
	}

	void DoRewardRequest() {
		// After Stop, a reply from a request still in flight still schedules a call here, and this
		// check keeps that call from restarting polling.
		if (!isRewardDetectionActive)
			return;

		if (virtualCurrencyRequester != null)
			return;

		virtualCurrencyRequester = VirtualCurrencyRequester.Create();
		virtualCurrencyRequester.NotifyUserOnReward(Ads.Instance.RewardsShowFyberNotification);
		virtualCurrencyRequester.WithCallback(this);
		virtualCurrencyRequester.Request();
	}

	void InvokeNextRewardRequest() {
		if (highCheckIntensityCounters > 0) {
			--highCheckIntensityCounters;
			Invoke("DoRewardRequest", kSyncDelayOnIntensityMode);
		} else {
			Invoke("DoRewardRequest", kSyncDelayOnNormalMode);
		}
	}

	void CancelInvokeNextRewardRequest() {
		CancelInvoke("DoRewardRequest");		
	}

	// VirtualCurrencyCallback implementation
	public void OnSuccess(VirtualCurrencyResponse response) {
		Log("OnSuccess: Coins=" + response.DeltaOfCoins + "; TransId=" + response.LatestTransactionId);

		if (latestTransactionId != response.LatestTransactionId) {
			if (response.DeltaOfCoins > 0 && rewardNotifyCallback != null)
				rewardNotifyCallback(response.DeltaOfCoins);
			highCheckIntensityCounters = 0;
			latestTransactionId = response.LatestTransactionId;
		}

		virtualCurrencyRequester = null;
		InvokeNextRewardRequest();
	}

	public void OnError(VirtualCurrencyErrorResponse vcsError) {
		Log("OnError. Error Type=" + vcsError.Type + "; Code=" + vcsError.Code + "; Message=" + vcsError.Message);

		virtualCurrencyRequester = null;
		InvokeNextRewardRequest();
	}

	public void OnRequestError (RequestError error) {
		Log("OnRequestError: " + error.Description);
		virtualCurrencyRequester = null;
		InvokeNextRewardRequest();
	}

	// for logs
	void Log(string message) {
		Ads.Log ("AdsRewards", message);
	}

}

} // namespace ZalsaNia
