/*
 * Connects one scene to the shared ads singleton. Start hands it the debug text and shows the
 * banner. Update shows a single interstitial as soon as one is ready. The rewarded-video methods
 * credit an amount read from ObscuredPrefs through the controller passed to InitController, so
 * InitController must run before any reward callback fires.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsSystemScript : MonoBehaviour {
    private InitialControllerScript InitialController;
    public Text DebugText;

    public bool NeedShowBanner = true;
    public bool NeedShowInterstition = true;

    public void InitController(InitialControllerScript AInitialController)
    {
        InitialController = AInitialController;
    }

    void Start()
    {       
        ZalsaNia.Ads.Instance.DebugUiText = DebugText;
        ShowBanner();
    }

    public void ShowBanner()
    {
        if (NeedShowBanner)
        {
            ZalsaNia.Ads.Instance.Banner.Show();
        }
    }

    public void HideBanner()
    {
        // Only this method checks the singleton for null, since OnDestroy calls it during
        // teardown.
        if (ZalsaNia.Ads.Instance != null)
        {
            ZalsaNia.Ads.Instance.Banner.Hide();
        }
    }

    public void ShowInterstital()
    {
        ZalsaNia.Ads.Instance.Interstitial.Show();
    }

    public void ShowVideoRewardCredits()
    {
        // The callback's flag is true when the video earned its reward; a stored amount of zero
        // adds nothing.
        ZalsaNia.Ads.Instance.RewardedVideo.Show((bool Value) =>
        {
            if (Value)
            {
                int ReardValue = ObscuredPrefs.GetInt("VideoRewardCredits");
                if (ReardValue != 0)
                {
                    InitialController.CreditsController.AddCredits(ReardValue);
                }
            }
        });
    }

    public void ShowVideoRewardGems()
    {
        ZalsaNia.Ads.Instance.RewardedVideo.Show((bool Value) =>
        {
            if (Value)
            {
                int ReardValue = ObscuredPrefs.GetInt("VideoRewardGems");
                if (ReardValue != 0)
                {
                    InitialController.CreditsController.AddDiamonds(ReardValue);
                }
            }
        });
    }

    public void ShowOffer()
    {
        ZalsaNia.Ads.Instance.OfferWall.Show();
    }

    void OnDestroy()
    {
        HideBanner();
    }

    void Update()
    {
        if (NeedShowInterstition)
        {
            if (ZalsaNia.Ads.Instance.Interstitial.IsReady())
            {
                // The flag is cleared before showing so later frames do not show the ad again;
                // setting the public flag back to true rearms it.
                NeedShowInterstition = false;
                ShowInterstital();        
            }
        }
    }
}
