/*
 * Exercises CommercialController and InApp by switching the static availability and payment flags
 * of the ad and store network classes between steps. Results are read from Log, from
 * Receiver.heard and from the callbacks passed in. Each step sets its flags before the call, then
 * plays game time with Host.Run so that deferred work has run before the assertions.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityHost;
using Xunit;

public class AdsTests : SceneTest
{
    /// <summary>
    /// Plays 0.1 s after Start so the controller's start-up has run before a test makes its first
    /// call.
    /// </summary>
    CommercialController Ads()
    {
        GameObject go = Obj("Ads");
        CommercialController ads = go.AddComponent<CommercialController>();
        Start(go);
        Host.Run(0.1f);
        return ads;
    }

    [Fact]
    public void InterstitialShowsAdMobElseChartboostWithTimeFrozen()
    {
        Chartboost.hasAds = false;
        CommercialController ads = Ads();
        ads.ShowUpInterstitial();
        Host.Run(0.2f);
        Assert.Contains("AdMob: interstitial shown", Log);
        Assert.DoesNotContain("Chartboost: interstitial shown", Log);

        Prime31.AdMob.hasAds = false;
        Chartboost.hasAds = true;
        float frozen = -1;
        // The handler keeps Time.timeScale from the moment Chartboost displays. The 0 asserted
        // below therefore shows that time was frozen while the ad was up, and the later 1 shows
        // that it was restored.
        Chartboost.didDisplayInterstitial += location => frozen = Time.timeScale;
        ads.ShowUpInterstitial();
        Host.Run(0.2f);
        Assert.Contains("Chartboost: interstitial shown", Log);
        Assert.Equal(0f, frozen);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ads.isChartBostOnScreen);

        // The interstitial is cached and one frame is played before ads are turned off, so the
        // show attempt fails; it must still leave timeScale at 1.
        Chartboost.cacheInterstitial(CBLocation.MainMenu);
        Host.Run(Host.FrameTime);
        Chartboost.hasAds = false;
        ads.ShowUpInterstitial();
        Host.Run(0.2f);
        Assert.Contains("didFailedInterstitial", Log);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WithNoAdTheInterstitialIsCheckedAgainUntilOneIsReady()
    {
        Chartboost.hasAds = false;
        Prime31.AdMob.hasAds = false;
        CommercialController ads = Ads();
        ads.ShowUpInterstitial();
        Host.Run(1);
        Assert.DoesNotContain("interstitial shown", Log);

        Chartboost.hasAds = true;
        Chartboost.cacheInterstitial(CBLocation.MainMenu);
        Host.Run(0.1f);
        Assert.Contains("Chartboost: interstitial shown", Log);

        ads.EndUpAllCommercial();
        Assert.Contains("AdUnion: banner closed", Log);
        ads.ShowUpInterstitial();
        ads.EndUpAllCommercial();
        Host.Run(1);
        // Splitting on the phrase gives one piece more than its occurrences, so 2 means exactly
        // one interstitial was shown in all: the request ended at once by EndUpAllCommercial shows
        // nothing.
        Assert.Equal(2, Log.Split("interstitial shown").Length);
    }

    [Fact]
    public void RewardVideoComesFromChartboostElseUnityAdsElseSupersonic()
    {
        CommercialController ads = Ads();
        List<bool> rewards = new List<bool>();
        ads.ShowRewardVideo(watched => rewards.Add(watched));
        // Chartboost is turned off only after the request, yet its video is still expected, so
        // this change does not redirect a request already made.
        Chartboost.hasAds = false;
        Host.Run(0.1f);
        Assert.Contains("Chartboost: rewarded video shown", Log);

        ads.ShowRewardVideo(watched => rewards.Add(watched));
        Host.Run(0.1f);
        Assert.Contains("Unity Ads: video shown", Log);

        Advertisement.hasAds = false;
        ads.ShowRewardVideo(watched => rewards.Add(watched));
        Host.Run(0.1f);
        Assert.Contains("Supersonic: rewarded video shown", Log);

        ads.ShowRewardVideo(watched => rewards.Add(watched));
        SupersonicEvents.onRewardedVideoAdClosedEvent();
        Host.Run(0.1f);
        SupersonicEvents.onVideoAvailabilityChangedEvent(false);
        // There are five requests but only four results are expected, so one of the last two adds
        // nothing to rewards.
        Assert.False(ads.ShowRewardVideo(watched => rewards.Add(watched)));
        Host.Run(0.1f);
        Assert.Equal(new[] { true, true, true, false }, rewards);
    }

    [Fact]
    public void BannerMoreAppsAndOfferWallGoThroughTheirNetworks()
    {
        CommercialController ads = Ads();
        ads.ShowBanner();
        ads.HideBanner();
        ads.ShowMoreApps();
        ads.ShowOfferWall();
        Assert.Contains("AdUnion: banner shown at 8", Log);
        Assert.Contains("AdUnion: banner closed", Log);
        Assert.Contains("Chartboost: more apps shown at Default", Log);
        Assert.Contains("Supersonic: offer wall shown", Log);
    }

    InApp Store()
    {
        Other("StoreKitEventListener");
        GameObject go = Obj("InApp");
        InApp inApp = Host.Add<InApp>(go, "crossProductIds", new[] { "0", "1", "2", "3" });
        Start(go);
        return inApp;
    }

    [Fact]
    public void ReCallSendsTheFourPotionPacks()
    {
        InApp inApp = Store();
        inApp.ReCall();
        Assert.Equal(4, Receiver.heard.Count);
        // Each BuildList argument is '|'-separated: product id, two texts and a price, with a
        // trailing separator.
        Assert.Equal("StoreKitEventListener.BuildList 0|10000 POTIONS|10000 POTIONS CONSUMBLE|1.12|", Receiver.heard[0]);
        Assert.Equal("StoreKitEventListener.BuildList 3|200000 POTIONS|200000 POTIONS|15.48|", Receiver.heard[3]);
        Host.Run(0.1f);
        // Another four messages arrive within 0.1 s, eight in all.
        Assert.Equal(8, Receiver.heard.Count);
    }

    [Fact]
    public void PurchasesAnswerUnpaidUnlessATestPays()
    {
        InApp inApp = Store();
        List<string> dialogs = new List<string>(), actions = new List<string>();
        inApp.InitInApp(ok => dialogs.Add("" + ok));
        inApp.PurchaceNonConsumable("pack", (id, ok) => actions.Add(id + " " + ok));
        inApp.PurchaceConsumable("1");
        Host.Run(0.1f);
        Assert.Equal(new[] { "pack False" }, actions);
        // The InitInApp callback has been called twice with False, and the listener has heard
        // nothing.
        Assert.Equal(new[] { "False", "False" }, dialogs);
        Assert.Empty(Receiver.heard);

        // Both payment flags are set before time runs. Afterwards only the consumable sends
        // purchaseSuccessfulJc to the listener, and the non-consumable reports success through its
        // callback.
        Adunion4Unity.paid = true;
        inApp.PurchaceConsumable("2");
        Prime31.IAP.paid = true;
        inApp.PurchaceNonConsumable("pack", (id, ok) => actions.Add(id + " " + ok), false);
        Host.Run(0.1f);
        Assert.Equal(new[] { "StoreKitEventListener.purchaseSuccessfulJc 2" }, Receiver.heard);
        Assert.Equal("pack True", actions[1]);

        inApp.AddCallbackForPurchace("pack", (id, ok) => actions.Add("restored " + id));
        inApp.Restore();
        Host.Run(0.1f);
        // Only the added callback writes "restored", so Restore reaches it twice; the InitInApp
        // callback's last two results are True.
        Assert.Equal(new[] { "pack False", "pack True", "restored pack", "restored pack" }, actions);
        Assert.Equal(new[] { "True", "True" }, dialogs.GetRange(dialogs.Count - 2, 2));
    }
}
