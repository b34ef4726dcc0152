/*
 * Checks the game's ads, in-app purchases, dialogs, shop, social sign-in and tilted background in
 * the shared session, pressing buttons through Game.Press and reading results from the wallet, UI
 * texts, prefs, the log captured by Game.Logged and static state such as BannerAd.Showing,
 * Social.Scores and Input.acceleration. UnityPurchasing.PayNextPurchase decides whether the next
 * purchase is paid, so each purchase test sets it or leaves it unset before pressing. Tests that
 * swap the IAP instance or set the purchase flag put them back at their end.
 */
using System;
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using FyberPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace SlotTests
{
    /// <summary>Sign-in, shop, dialogs, ads, billing and the tilted background.</summary>
    [Collection("Session")]
    public class F_ServiceTests
    {
        [Fact]
        public void Ads_show_and_refresh_the_banner_one_interstitial_rewarded_videos_offer_wall_and_reward_detection()
        {
            Game.Settle();
            // Leaving the slot scene for the lobby shows one interstitial: splitting the log on
            // its line gives two parts only for exactly one occurrence.
            string log = Game.Logged(() => { Game.Lobby(); Game.Wait(1); });
            Assert.Equal(1, BannerAd.Showing);
            Assert.Equal(2, log.Split("AdsInterstitial: OnAdStarted").Length);
            Assert.Contains("StopRewardDetection", log);
            Assert.Contains("StartRewardDetection", log);
            // After 121 seconds of waiting the banner has been refreshed while still only one is
            // showing.
            log = Game.Logged(() => Game.Wait(121));
            Assert.Contains("RefreshBanner", log);
            Assert.Equal(1, BannerAd.Showing);

            AdsSystemScript ads = Game.Find<AdsSystemScript>("AdsSystem");
            int credits = Game.Wallet.GetCredits();
            int gems = Game.Wallet.GetDiamonds();
            // Both rewards arrive within the calls: 5000 credits and 20 gems.
            ads.ShowVideoRewardCredits();
            ads.ShowVideoRewardGems();
            Assert.Equal(credits + 5000, Game.Wallet.GetCredits());
            Assert.Equal(gems + 20, Game.Wallet.GetDiamonds());
            Assert.Contains("AdsOfferWall: OnAdFinished", Game.Logged(() => ads.ShowOffer()));

            VirtualCurrencyResponse coin = new VirtualCurrencyResponse();
            // The response is built by hand with its properties set through reflection; a delta of
            // 1.0 coins becomes one gem.
            typeof(VirtualCurrencyResponse).GetProperty("DeltaOfCoins").SetValue(coin, 1.0);
            typeof(VirtualCurrencyResponse).GetProperty("LatestTransactionId").SetValue(coin, "one-coin");
            gems = Game.Wallet.GetDiamonds();
            ZalsaNia.Ads.Instance.Rewards.OnSuccess(coin);
            Assert.Equal(gems + 1, Game.Wallet.GetDiamonds());

            ZalsaNia.Ads first = ZalsaNia.Ads.Instance;
            // A second ads component is added; one frame later the instance is still the first, so
            // the first instance is kept.
            new GameObject("ZalsaNiaAds").AddComponent<ZalsaNia.Ads>();
            Game.Wait(0.1f);
            Assert.Same(first, ZalsaNia.Ads.Instance);
        }

        [Fact]
        public void Background_moves_toward_the_tilt_and_back_when_it_is_flat_again()
        {
            Game.Lobby();
            // With a tilt of (0.4, -0.2) the background reaches half of it, (0.2, -0.1), within a
            // second, and flat input brings it back to the origin within another.
            Input.acceleration = new Vector3(0.4f, -0.2f, 0);
            Game.Wait(1);
            Input.acceleration = Vector3.zero;
            Vector3 at = GameObject.Find("BackgroundImage").transform.localPosition;
            Assert.Equal(0.2f, at.x, 3);
            Assert.Equal(-0.1f, at.y, 3);
            Game.Wait(1);
            at = GameObject.Find("BackgroundImage").transform.localPosition;
            Assert.Equal(0f, at.x, 3);
            Assert.Equal(0f, at.y, 3);
        }

        [Fact]
        public void Dialogs_open_with_their_texts()
        {
            Game.Lobby();
            InitialControllerScript initial = Game.Find<InitialControllerScript>("InitialController");
            initial.ShowDialogNotHaveCredits();
            // The first dialog is parented under DialogRoot; the others are found by their clone
            // names.
            Assert.Equal("DialogRoot", GameObject.Find("NotHaveCreditsDialog(Clone)").transform.parent.name);
            initial.ShowDialogNotHaveGems();
            Assert.Equal("You have not enough gems", Game.Text("NotHaveGemsDialogText"));
            initial.ShowDialogIAPSuccessfulCredits(150000);
            // 150000 is shown with thousands separators.
            Assert.Equal("150,000", Game.Text("IAPAmountText"));
            initial.ShowDialogIAPFailedCredits();
            Assert.Equal("Purchase failed", Game.Text("IAPFailedDialogText"));
            foreach (string dialog in new[] { "NotHaveCreditsDialog(Clone)", "NotHaveGemsDialog(Clone)", "IAPSuccessfulDialog(Clone)", "IAPFailedDialog(Clone)" }) Game.Press(dialog, "Close");
            // After 0.3 s the closed dialogs are gone; the check uses the last one.
            Game.Wait(0.3f);
            Assert.Null(GameObject.Find("IAPFailedDialog(Clone)"));
        }

        [Fact]
        public void Iap_initialises_the_products_asks_the_store_and_hands_back_its_answer()
        {
            Game.Boot();
            ZalsaNia.IAP iap = ZalsaNia.IAP.Instance;
            // The IAP singleton is ready after Boot, and product ids map to the store ids in
            // SettingsScript.
            Assert.True(iap.IsReady());
            Assert.Equal(SettingsScript.ProductGemBundleId_2, iap.GetProduct("PackGem_2").definition.storeSpecificId);
            string answer = null;
            // Purchase answers through its callback before returning: a known product is accepted
            // but, without PayNextPurchase, not paid, and an unknown id returns false.
            Assert.True(iap.Purchase("Pack_2", (id, paid) => answer = id + ":" + paid));
            Assert.Equal("Pack_2:False", answer);
            Assert.False(iap.Purchase("Pack_9", (id, paid) => answer = id));
            UnityPurchasing.PayNextPurchase();
            iap.Purchase("Pack_3", (id, paid) => answer = id + ":" + paid);
            Assert.Equal("Pack_3:True", answer);
            // As with ads, a second IAP component leaves the instance unchanged.
            new GameObject("ZalsaNiaIAP").AddComponent<ZalsaNia.IAP>();
            Game.Wait(0.1f);
            Assert.Same(iap, ZalsaNia.IAP.Instance);
        }

        [Fact]
        public void Iap_demo_purchase_on_its_own_iap_writes_the_answer()
        {
            Game.Boot();
            // The private static instance is cleared so the demo sets up its own IAP, and put back
            // in finally so later tests keep the game's.
            FieldInfo instance = typeof(ZalsaNia.IAP).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            object gameIap = instance.GetValue(null);
            instance.SetValue(null, null);
            try
            {
                GameObject go = new GameObject("IAPDemo");
                ZalsaNiaIAPDemo demo = go.AddComponent<ZalsaNiaIAPDemo>();
                demo.debugText = go.AddComponent<Text>();
                // One frame lets the demo's start-up run before the purchase.
                Game.Wait(0.1f);
                demo.Purchase("test_product_id");
                Assert.Contains("productInnerId=test_product_id", demo.debugText.text);
                Assert.Contains("isSuccess=False", demo.debugText.text);
                UnityEngine.Object.Destroy(go);
            }
            finally
            {
                instance.SetValue(null, gameIap);
            }
        }

        [Fact]
        public void Shop_sells_boosters_and_credits_for_gems_and_packs_through_billing()
        {
            Game.Lobby();
            Game.Press("Menu", "OpenShopButtonPressed");
            // The shop shows the wallet's credits through the game's own formatter, its pack and
            // boost texts, and hides the banner while open.
            Assert.Equal(SingletonController.Instance.FormatCredits(Game.Wallet.GetCredits()), Game.Text("ShopCreditsText"));
            Assert.Equal("Pile of credits", Game.Text("Shop_Pack_1_Name"));
            Assert.Equal("+100,000", Game.Text("Shop_Pack_1_Qty"));
            Assert.Equal("25", Game.Text("Shop_Boost_AddWild_Cost"));
            Assert.Equal("50000", Game.Text("BuyCreditsByGemsCredits"));
            Assert.Equal(0, BannerAd.Showing);

            int gems = Game.Wallet.GetDiamonds();
            int wilds = Game.Wallet.GetBoostQtyByType(BoostersControllerScript.EnumBoosterType.AddWild);
            // An AddWild boost costs 25 gems for 3 boosts; buying credits for gems then takes 100
            // more for 50,000 credits, hence gems - 125.
            Game.Press("Shop_Boost_AddWild", "BuyBoostButtonPressed");
            Assert.Equal(wilds + 3, Game.Wallet.GetBoostQtyByType(BoostersControllerScript.EnumBoosterType.AddWild));
            Assert.Equal(gems - 25, Game.Wallet.GetDiamonds());
            int credits = Game.Wallet.GetCredits();
            Game.Press("Shop(Clone)", "BuyCreditsByGemsButtonPressed");
            Assert.Equal(credits + 50000, Game.Wallet.GetCredits());
            Assert.Equal(gems - 125, Game.Wallet.GetDiamonds());
            // Gems are set to exactly 10, below the 25 cost, so the next purchase opens the
            // not-enough-gems dialog; the starting count is added back afterwards.
            Game.Wallet.AddDiamonds(10 - Game.Wallet.GetDiamonds());
            Game.Press("Shop_Boost_AddWild", "BuyBoostButtonPressed");
            Assert.NotNull(GameObject.Find("NotHaveGemsDialog(Clone)"));
            Game.Press("NotHaveGemsDialog(Clone)", "Close");
            Game.Wallet.AddDiamonds(gems);

            // Without PayNextPurchase the pack purchase fails and opens the failed dialog; closing
            // the shop then brings the banner back.
            Game.Press("Shop_Pack_1", "BuyCredtisButtonPressed");
            Assert.NotNull(GameObject.Find("IAPFailedDialog(Clone)"));
            Game.Press("IAPFailedDialog(Clone)", "Close");
            Game.Press("Shop(Clone)", "CloseButtonPressed");
            Assert.Equal(1, BannerAd.Showing);
            Game.Press("Shop(Clone)", "Close");
            Game.Wait(0.3f);

            Game.Press("Menu", "OpenShopDiamondsButtonPressed");
            gems = Game.Wallet.GetDiamonds();
            // A paid PackGem_2 purchase gives 500 gems, the success dialog with that amount and
            // PurchaseCompleted = 1; after it, closing the shop leaves no banner showing.
            UnityPurchasing.PayNextPurchase();
            Game.Press("Shop_PackGem_2", "BuyCredtisButtonPressed");
            Assert.Equal("500", Game.Text("IAPAmountText"));
            Assert.Equal(gems + 500, Game.Wallet.GetDiamonds());
            Assert.Equal(1, ObscuredPrefs.GetInt("PurchaseCompleted"));
            Game.Press("Shop(Clone)", "CloseButtonPressed");
            Assert.Equal(0, BannerAd.Showing);
            Game.Press("Shop(Clone)", "Close");
            Game.Press("IAPSuccessfulDialog(Clone)", "Close");
            Game.Wait(0.3f);
            ObscuredPrefs.SetInt("PurchaseCompleted", 0);
        }

        [Fact]
        public void Social_signs_in_hides_the_connect_button_is_remembered_and_reports_the_balances()
        {
            Game.Lobby();
            // Sign-in removes the connect button, enables the rank button and stores LogedToGoogle
            // = 1 in PlayerPrefs.
            Game.Press("SocialController", "LoggingToGoogle");
            Assert.Null(GameObject.Find("GoogleConnectButton"));
            Assert.Equal("Enabled", Game.Find<Animator>("RankButton").LastState);
            Assert.Equal(1, PlayerPrefs.GetInt("LogedToGoogle"));
            // Showing the rank table reports the current credits and gems to their leaderboards
            // and logs the credits score.
            string log = Game.Logged(() => Game.Press("SocialController", "ShowRankTable"));
            Assert.Equal(Game.Wallet.GetCredits(), Social.Scores[GPGSIds.leaderboard_world_of_credits]);
            Assert.Equal(Game.Wallet.GetDiamonds(), Social.Scores[GPGSIds.leaderboard_world_of_gems]);
            Assert.Contains("Leaderboard LEADERBOARD_ID_CREDITS: " + Game.Wallet.GetCredits(), log);

            // Two separate host runs share one new prefs file: in the first the connect button is
            // found (the host answers that it has no SetActive method) before signing in; in the
            // second it is no longer active, so the sign-in was read back from the file.
            string prefs = Path.Combine(Path.GetTempPath(), "slot-run-" + Guid.NewGuid() + ".txt");
            string data = Path.Combine(Game.RepoRoot, "stubs", "GameSparks", "Settings.json");
            string first = Game.RunHost("wait 4\npress GoogleConnectButton SetActive\npress SocialController LoggingToGoogle\n", prefs, data);
            Assert.Contains("GoogleConnectButton has no method SetActive", first);
            string second = Game.RunHost("wait 4\npress GoogleConnectButton SetActive\n", prefs, data);
            Assert.Contains("no active object GoogleConnectButton", second);
        }
    }
}
