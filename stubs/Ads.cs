// Stand-ins for the ad SDKs: Chartboost (ChartboostSDK), Supersonic, Unity Ads
// (UnityEngine.Advertisements) and Prime31's AdMob. Each answers as a network that has an ad, in the
// next frame, through the events the scripts listen to; a test's own call sets hasAds to false to
// make one have none.
using System;
using UnityHost;

namespace ChartboostSDK
{
    public class CBLocation
    {
        string name;
        public static CBLocation MainMenu = new CBLocation { name = "MainMenu" };

        public static CBLocation locationFromName(string name)
        {
            return new CBLocation { name = name };
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        NoAdFound
    }

    public class Chartboost
    {
        public static bool hasAds = true;
        public static event Action<CBLocation> didCacheInterstitial, didCloseInterstitial, didDismissInterstitial, didDisplayInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo, didDismissRewardedVideo, didClickRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        internal static void Reset()
        {
            hasAds = true;
            didCacheInterstitial = didCloseInterstitial = didDismissInterstitial = didDisplayInterstitial = null;
            didCacheRewardedVideo = didDismissRewardedVideo = didClickRewardedVideo = null;
            didFailToLoadInterstitial = didFailToLoadRewardedVideo = null;
            didCompleteRewardedVideo = null;
        }

        static void Cache(CBLocation location, Action<CBLocation> cached, Action<CBLocation, CBImpressionError> failed)
        {
            if (hasAds && cached != null)
                cached(location);
            else if (!hasAds && failed != null)
                failed(location, CBImpressionError.NoAdFound);
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Host.Post(() => Cache(location, didCacheInterstitial, didFailToLoadInterstitial));
        }

        public static void showInterstitial(CBLocation location)
        {
            Host.Post(() =>
            {
                if (!hasAds)
                {
                    Cache(location, didCacheInterstitial, didFailToLoadInterstitial);
                    return;
                }
                UnityEngine.Debug.Log("Chartboost: interstitial shown at " + location);
                if (didDisplayInterstitial != null)
                    didDisplayInterstitial(location);
                if (didDismissInterstitial != null)
                    didDismissInterstitial(location);
                if (didCloseInterstitial != null)
                    didCloseInterstitial(location);
            });
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Host.Post(() => Cache(location, didCacheRewardedVideo, didFailToLoadRewardedVideo));
        }

        /// <summary>
        /// Ignores hasAds: each call reports a completed view with reward 1 and then a dismissal,
        /// while the SDK reports completion only when a video plays through.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            Host.Post(() =>
            {
                UnityEngine.Debug.Log("Chartboost: rewarded video shown at " + location);
                if (didCompleteRewardedVideo != null)
                    didCompleteRewardedVideo(location, 1);
                if (didDismissRewardedVideo != null)
                    didDismissRewardedVideo(location);
            });
        }

        public static void cacheMoreApps(CBLocation location)
        {
        }

        /// <summary>
        /// Only logs; no more-apps page is shown, and cacheMoreApps does nothing.
        /// </summary>
        public static void showMoreApps(CBLocation location)
        {
            UnityEngine.Debug.Log("Chartboost: more apps shown at " + location);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool hasAds = true;
        static bool initialized;

        /// <summary>
        /// Always true here, while the real property is false on platforms Unity Ads does not
        /// support.
        /// </summary>
        public static bool isSupported
        {
            get { return true; }
        }

        internal static void Reset()
        {
            hasAds = true;
            initialized = false;
        }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized && hasAds;
        }

        /// <summary>
        /// Every show ends Finished and zoneId is ignored; the real result follows what the player
        /// did: Failed, Skipped or Finished.
        /// </summary>
        public static void Show(string zoneId, ShowOptions options)
        {
            Host.Post(() =>
            {
                Debug.Log("Unity Ads: video shown");
                options.resultCallback(ShowResult.Finished);
            });
        }
    }
}

public class SupersonicPlacement
{
}

public static class SupersonicEvents
{
    public static Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action onVideoEndEvent;
    public static Action<bool> onVideoAvailabilityChangedEvent;
}

public class Supersonic
{
    public static bool hasAds = true;
    static Supersonic agent = new Supersonic();

    public static Supersonic Agent
    {
        get { return agent; }
    }

    internal static void Reset()
    {
        hasAds = true;
        SupersonicEvents.onRewardedVideoAdRewardedEvent = null;
        SupersonicEvents.onRewardedVideoAdClosedEvent = null;
        SupersonicEvents.onVideoEndEvent = null;
        SupersonicEvents.onVideoAvailabilityChangedEvent = null;
    }

    public void start()
    {
    }

    public void initRewardedVideo(string appKey, string userId)
    {
        Host.Post(() =>
        {
            if (SupersonicEvents.onVideoAvailabilityChangedEvent != null)
                SupersonicEvents.onVideoAvailabilityChangedEvent(hasAds);
        });
    }

    public void showRewardedVideo()
    {
        Host.Post(() =>
        {
            UnityEngine.Debug.Log("Supersonic: rewarded video shown");
            if (SupersonicEvents.onVideoEndEvent != null)
                SupersonicEvents.onVideoEndEvent();
            if (SupersonicEvents.onRewardedVideoAdRewardedEvent != null)
                SupersonicEvents.onRewardedVideoAdRewardedEvent(new SupersonicPlacement());
            if (SupersonicEvents.onRewardedVideoAdClosedEvent != null)
                SupersonicEvents.onRewardedVideoAdClosedEvent();
        });
    }

    public void showOfferwall()
    {
        UnityEngine.Debug.Log("Supersonic: offer wall shown");
    }
}

namespace Prime31
{
    public static class AdMob
    {
        public static bool hasAds = true;
        static bool interstitialReady;
        public static event Action receivedAdEvent;
        public static event Action<string> failedToReceiveAdEvent;

        internal static void Reset()
        {
            hasAds = true;
            interstitialReady = false;
            receivedAdEvent = null;
            failedToReceiveAdEvent = null;
        }

        public static void requestInterstital(string androidUnitId, string iosUnitId)
        {
            Host.Post(() => interstitialReady = hasAds);
        }

        public static bool isInterstitalReady()
        {
            return interstitialReady;
        }

        /// <summary>
        /// Logs instead of showing an interstitial, and logs nothing when none is ready.
        /// </summary>
        public static void displayInterstital()
        {
            if (interstitialReady)
                UnityEngine.Debug.Log("AdMob: interstitial shown");
            interstitialReady = false;
        }
    }
}
