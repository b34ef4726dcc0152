// Stand-in for the Fyber ads SDK (an ad service, not available here). After Fyber.With(id).Start()
// a request answers its callback with an ad; an ad's Start() reports started, then finished with
// "CLOSE_FINISHED"; a banner shows until destroyed; the virtual-currency requester answers success
// with no new coins. Before Start every request answers an error.
using System;

namespace FyberPlugin
{
    public class Fyber
    {
        internal static bool Started;
        private readonly string appId;

        private Fyber(string appId) { this.appId = appId; }

        public static Fyber With(string appId) { return new Fyber(appId); }

        /// <summary>
        /// The token is dropped here; the Fyber SDK keeps it to sign its virtual-currency requests.
        /// </summary>
        public Fyber WithSecurityToken(string token) { return this; }

        public void Start()
        {
            Started = true;
            UnityEngine.Debug.Log("Fyber started for app " + appId);
        }
    }

    public static class FyberCallback
    {
        /// <summary>
        /// Never raised in this stub; the Fyber plugin raises it on errors from the native SDK.
        /// </summary>
        public static event Action<string> NativeError;
    }

    public enum AdFormat { BANNER, INTERSTITIAL, REWARDED_VIDEO, OFFER_WALL }

    public class RequestError
    {
        public string Description { get; internal set; }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }

        public string Message { get; internal set; }
    }

    public interface RequestCallback
    {
        void OnAdAvailable(Ad ad);

        void OnAdNotAvailable(AdFormat adFormat);

        void OnRequestError(RequestError error);
    }

    public interface AdCallback
    {
        void OnAdStarted(Ad ad);

        void OnAdFinished(AdResult result);
    }

    public class Ad
    {
        private AdCallback callback;

        internal Ad(AdFormat format) { AdFormat = format; }

        public AdFormat AdFormat { get; }

        public Ad WithCallback(AdCallback adCallback)
        {
            callback = adCallback;
            return this;
        }

        public virtual void Start()
        {
            callback?.OnAdStarted(this);
            callback?.OnAdFinished(new AdResult { AdFormat = AdFormat, Message = "CLOSE_FINISHED" });
        }
    }

    public class BannerAd : Ad
    {
        /// <summary>How many banners are on screen now.</summary>
        public static int Showing { get; private set; }

        private bool shown;

        internal BannerAd() : base(AdFormat.BANNER) { }

        /// <summary>
        /// The position is ignored here because nothing is drawn; the Fyber SDK places the banner
        /// at the top of the screen.
        /// </summary>
        public BannerAd DisplayAtTop() { return this; }

        public override void Start()
        {
            if (shown) return;
            shown = true;
            Showing++;
        }

        public void Destroy()
        {
            if (!shown) return;
            shown = false;
            Showing--;
        }
    }

    public class NetworkBannerSize { }

    public static class AdMobNetworkBannerSizes
    {
        public static readonly NetworkBannerSize BANNER = new NetworkBannerSize();
        public static readonly NetworkBannerSize LEADERBOARD = new NetworkBannerSize();
    }

    public abstract class Requester<T> where T : Requester<T>
    {
        private RequestCallback callback;

        internal abstract Ad NewAd();

        public T WithCallback(RequestCallback requestCallback)
        {
            callback = requestCallback;
            return (T)this;
        }

        public void Request()
        {
            if (callback == null) return;
            // The answer comes at once, inside Request, and is never OnAdNotAvailable; the Fyber
            // SDK answers later and reports when no ad is filled.
            if (!Fyber.Started) callback.OnRequestError(new RequestError { Description = "Fyber is not started" });
            else callback.OnAdAvailable(NewAd());
        }
    }

    public class BannerRequester : Requester<BannerRequester>
    {
        public static BannerRequester Create() { return new BannerRequester(); }

        public BannerRequester WithNetworkSize(NetworkBannerSize size) { return this; }

        internal override Ad NewAd() { return new BannerAd(); }
    }

    public class InterstitialRequester : Requester<InterstitialRequester>
    {
        public static InterstitialRequester Create() { return new InterstitialRequester(); }

        internal override Ad NewAd() { return new Ad(AdFormat.INTERSTITIAL); }
    }

    public class RewardedVideoRequester : Requester<RewardedVideoRequester>
    {
        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

        internal override Ad NewAd() { return new Ad(AdFormat.REWARDED_VIDEO); }
    }

    public class OfferWallRequester : Requester<OfferWallRequester>
    {
        public static OfferWallRequester Create() { return new OfferWallRequester(); }

        public OfferWallRequester CloseOnRedirect(bool close) { return this; }

        internal override Ad NewAd() { return new Ad(AdFormat.OFFER_WALL); }
    }

    public class VirtualCurrencyResponse
    {
        public double DeltaOfCoins { get; internal set; }

        public string LatestTransactionId { get; internal set; }
    }

    public class VirtualCurrencyErrorResponse
    {
        public string Type { get; internal set; }

        public string Code { get; internal set; }

        public string Message { get; internal set; }
    }

    public interface VirtualCurrencyCallback
    {
        void OnSuccess(VirtualCurrencyResponse response);

        void OnError(VirtualCurrencyErrorResponse vcsError);

        void OnRequestError(RequestError error);
    }

    public class VirtualCurrencyRequester
    {
        private VirtualCurrencyCallback callback;

        public static VirtualCurrencyRequester Create() { return new VirtualCurrencyRequester(); }

        public VirtualCurrencyRequester NotifyUserOnReward(bool notify) { return this; }

        public VirtualCurrencyRequester WithCallback(VirtualCurrencyCallback currencyCallback)
        {
            callback = currencyCallback;
            return this;
        }

        public void Request()
        {
            if (callback == null) return;
            if (!Fyber.Started) callback.OnRequestError(new RequestError { Description = "Fyber is not started" });
            else callback.OnSuccess(new VirtualCurrencyResponse { DeltaOfCoins = 0, LatestTransactionId = "none" });
        }
    }
}
