using UnityEngine;
using System;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class CommercialController : Singleton<CommercialController>
{
    public delegate void RewardReturn(bool isWatched);

    public string adMobAndroidSID;
    public string adMobIOSID;
    public string adMobAndroidBannerSID;
    public string adMobIOSBannerSID;

    public string adColonyIOSAppVer;
    public string adColonyIOSAppID;
    public string adColonyIOSinterctID;
    public string adColonyIOSRewardID;

    public string adColonyAndroidAppVer;
    public string adColonyAndroidAppID;
    public string adColonyAndroidinterctID;
    public string adColonyAndroidRewardID;

    public string unityAdsAndroidID;
    public string unityAdsIOSID;

    public string kindleAdsAppID;

    public string supersonicAndroidRewardedID;
    public string supersonicIOSRewardedID;

    private bool isChartintersLoaded;
    private bool isCommercialSkip;
    private bool isEndUpCommercial;
    private bool isCharRewardLoaded;
    private bool isCharRewardComplited;
    private string chartboostArea;

    public bool isChartBostOnScreen {get; private set;}

    private static float delayInters;
    private float timeInters;
    private bool canShowAdColony;
    private bool isAdColonyInterReady;
    private bool isAdColonyRewardReady;

    private bool supersonicRewarded;

    protected RewardReturn _rewardReturn;
    private string[] ChallangeDatabaseLines;
    private string[] mess;

    private static float delayToShowAdColony = 3.5f;
    private static float repeatCheckInters = 0.05f;

    public override void AfterInitInstance()
    {
        isChartBostOnScreen = false; 

        if (Advertisement.isSupported == true)
        {
            Advertisement.Initialize(unityAdsAndroidID, false);
        }        
    }

    void Awake()
    {
        AfterInitInstance();

        Chartboost.didCacheInterstitial           += didCacheInterstitial;
        Chartboost.didCloseInterstitial           += didCloseInterstitial;
        Chartboost.didFailToLoadInterstitial      += didFailedInterstitial;
        Chartboost.didDismissInterstitial         += didCloseInterstitial;
        Chartboost.didDisplayInterstitial         += didDisplayInterstitial;
        
        Chartboost.didCompleteRewardedVideo       += didCompliteRewardVideo;
        Chartboost.didCacheRewardedVideo          += didCacheRewardVideo;
        
        Chartboost.didDismissRewardedVideo        += didDismissRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo     += didFailedToLoadRewardVideo;
        Chartboost.didClickRewardedVideo          += didClickRewardVideo;

        // init Chartboost stuff
        Chartboost.cacheInterstitial (CBLocation.locationFromName (chartboostArea));
        Chartboost.cacheMoreApps (CBLocation.locationFromName ("Menu"));

        Supersonic.Agent.start();
        Supersonic.Agent.initRewardedVideo(supersonicAndroidRewardedID, SystemInfo.deviceUniqueIdentifier);

        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;

        Prime31.AdMob.receivedAdEvent += SuccessAdMobBanner;
        Prime31.AdMob.failedToReceiveAdEvent += FailedAdMobBanner;
    }

	void Start()
	{
		CacheRewardVideo ();
	}

    public void MakeNotify()
    {
        try
        {
            int i = PlayerPrefs.GetInt("bootCount");
            if (i >= 2)
            { 
                Singleton<Notification>.Instance.RequestForLocalNotify();
            }

            if (ChallangeDatabaseLines == null)
            {
                TextAsset textAsset = Resources.Load<TextAsset>("ChallangesData");
                ChallangeDatabaseLines = textAsset.text.Split("\n"[0]);
            }
#if UNITY_ANDROID
            Singleton<Notification>.Instance.ClearNotification();
            int Progression = PlayerPrefs.GetInt("ChallengesProgression");
            int TypeDay = PlayerPrefs.GetInt("ChallengesTypeDay" + Progression.ToString());                       
            int Value = PlayerPrefs.GetInt("ChallengesValueDay" + Progression.ToString());            
            string[] arr = ChallangeDatabaseLines[TypeDay].Split("\n"[0], ","[0]);
            int _v = PlayerPrefs.GetInt(arr[1] + "Day");
            string[] need = arr[0].Split(" "[0]);
            string _need = need[0] + " " + Value + " " + need[1];
            if (_v >= Value)
            {                
                Singleton<Notification>.Instance.MakeNotification("Zombie Run Day " + Progression + ": ", string.Empty, "'" + _need + "'waits for you!", 103680008, 1);
            }
            else
            {
                Singleton<Notification>.Instance.MakeNotification("Zombie Run Day " + Progression + ": ", string.Empty, "has almost expired. Play now!", 60 * 18 * 60 * 1000, 1);               
            }

            Singleton<Notification>.Instance.MakeNotification("Zombie Run", string.Empty, mess[UnityEngine.Random.Range(0, mess.Length)], 60 * 24 * 60 * 1000 * 3, 2);
            Singleton<Notification>.Instance.MakeNotification("Zombie Run", string.Empty, mess[UnityEngine.Random.Range(0, mess.Length)], 60 * 24 * 60 * 1000 * 6, 3);
#endif
        }
        catch(Exception)
        { }
    }

    void OnApplicationPause(bool pauseStatus)
    {
#if UNITY_ANDROID
        MakeNotify();
#endif
    }

    public void OnAdAvailabilityChange(bool availability, string zoneId)
    {
        if (availability && zoneId == adColonyAndroidinterctID)
        {
            isAdColonyInterReady = true;
            Debug.Log("AdColony: isAdColonyInterReady=" + isAdColonyInterReady);
        }
        else if (availability && zoneId == adColonyAndroidRewardID)
        {
            isAdColonyRewardReady = true;
            Debug.Log("AdColony: isAdColonyRewardReady=" + isAdColonyRewardReady);
        }
    }

    public void SuccessAdMobBanner()
    {
        Debug.Log("SuccessAdMobBanner: OK");
    }

    public void FailedAdMobBanner(string str)
    {
        Debug.Log("FailedAdMobBanner: " + str);
    }

    #region AdColonyVideoAd

    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
            if (_rewardReturn != null)
            {
                _rewardReturn(true);
            }
        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
            if (_rewardReturn != null)
            {
                _rewardReturn(false);
            }
        }
    }
    #endregion

    #region ChartBoost RewardVideo

    private void didClickRewardVideo(CBLocation location)
    {
        Debug.Log("didClickRewardVideo");
    }

    private void didFailedToLoadRewardVideo(CBLocation location, CBImpressionError error)
    {
        isCharRewardLoaded = false;
    }

    private void didFailedRewardVideo(CBLocation location)
    {
        isCharRewardComplited = false;

        if (_rewardReturn != null)
        {
            _rewardReturn(isCharRewardComplited);
        }
    }

    private void didDismissRewardedVideo(CBLocation location)
    {
        Debug.Log("didDismissRewardedVideo: " + location);

        isChartBostOnScreen = false;

        if (_rewardReturn != null)
        {
            _rewardReturn(isCharRewardComplited);
        }
    }

    private void didCompliteRewardVideo(CBLocation location, int coin)
    {
        Debug.Log("didCompliteRewardVideo: " + location + " reward=" + coin);
        isCharRewardComplited = true;
    }

    private void didCacheRewardVideo(CBLocation location)
    {
        isCharRewardLoaded = true;
    }

    private void VideoAvailabilityChangedEvent(bool available)
    {
        supersonicRewarded = available;
    }

    private void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
        if (_rewardReturn != null)
        {
            _rewardReturn(true);
        }
        
        _rewardReturn = null;
    }

    private void RewardedVideoAdClosedEvent()
    {
        Debug.Log("RewardedVideoAdClosedEvent");   
        if (_rewardReturn != null)
        {
            _rewardReturn(false);
        }

        _rewardReturn = null;
    }

    private void VideoEndEvent()
    {
        Debug.Log("VideoEndEvent");
    }

    public void CacheRewardVideo()
    {            
        Chartboost.cacheRewardedVideo(CBLocation.MainMenu);
    }

    public bool ShowRewardVideo(RewardReturn rewardReturn = null)
    {
        Debug.LogError("*** Location003");

        if (rewardReturn == null)
        {
            rewardReturn = DefaultRewardCallBack;
        }
        bool res = false;
        if (isCharRewardLoaded)
        {
            isCharRewardComplited = false;
            isChartBostOnScreen = true;

            _rewardReturn = rewardReturn;
            Chartboost.showRewardedVideo(CBLocation.MainMenu);
            res = true;
        }
        else if (Advertisement.IsReady())
        {
            // Setup rewards
            ShowOptions o = new ShowOptions();
            o.resultCallback = result =>
            {
                Debug.Log(result.ToString());

                rewardReturn(result == ShowResult.Finished);
            };
                
            Advertisement.Show(null, o);            
            res = true;
        }
        else if (supersonicRewarded)
        {
            _rewardReturn = rewardReturn;
            Supersonic.Agent.showRewardedVideo();
            res = true;
        }

        CacheRewardVideo();

        if (res == false)
        {
            Debug.Log("NoRewardVideoCached");
        }
        else
        {
            Debug.Log("ShowRewardVideoCached");
        }

        return res;
    }

    public bool IsRewardVideoAwailable()
    {
        return true;
    }

    #endregion

    private void didCloseInterstitial(CBLocation location)
    {
        Debug.Log("didCloseInterstitial: " + location);
        isChartBostOnScreen = false;
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    private void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("didCacheInterstitial: " + location);
        isChartintersLoaded = true;
    }

    private void didFailedInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log("didFailedInterstitial: " + error.ToString());
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
    

    public void StartLoadInterstitial()
    {

        if (!isCommercialSkip)
        {
            
            if (!isChartintersLoaded)
            {
                Prime31.AdMob.requestInterstital(adMobAndroidSID, adMobIOSID);
            }

            Chartboost.cacheInterstitial (CBLocation.locationFromName (chartboostArea));
        }
    }

    public void ShowBanner()
    {
        Debug.LogError("*** LocationShowBanner");
        Adunion4Unity.Instance.ShowBanner("8");
    }

    public void EndUpAllCommercial()
    {
        Debug.Log("EndUpAllCommercial");
        isEndUpCommercial = true;
        HideBanner();        
    }

    public void HideBanner()
    {
        Debug.LogError("*** LocationHideBanner");
        Adunion4Unity.Instance.CloseBanner();
    }

    private void RunChart()
    {
        Time.timeScale = 0;
        Chartboost.showInterstitial (CBLocation.locationFromName (chartboostArea));
        isChartintersLoaded = false;
    }

    private void didDisplayInterstitial(CBLocation location)
    {
        isChartBostOnScreen = true;
        Debug.Log("didDisplayInterstitial = " + location);
    }

    private void RunAdMob()
    {
        Prime31.AdMob.displayInterstital();
    }

    private void RunAdColony()
    {}

    private void RunAmazon()
    {}

    private void TryToRunCommercial()
    {
        timeInters -= repeatCheckInters;
        if (timeInters < 0)
        {
            timeInters = 0;
        }

        if (!isEndUpCommercial)
        {
            RunCommercial();
        }
    }

    private void RunCommercial()
    {
        bool canShowAmazon = false;
        bool canShowAdMob = Prime31.AdMob.isInterstitalReady();
        bool canShowAdColonyVideo = false;
        if (canShowAmazon)
        {
            Debug.Log("RunAmazon");
            Invoke("RunAmazon", timeInters);
        }
        else if (canShowAdMob)
        {
            Debug.Log("RunAdMob");
            Invoke("RunAdMob", timeInters);
        }
        else if (isChartintersLoaded)
        {
            Debug.Log("RunChart");
            Invoke("RunChart", timeInters);
        }
        else if (timeInters == 0 && canShowAdColony && canShowAdColonyVideo)
        {
            Debug.Log("RunAdColony");
            Invoke("RunAdColony", timeInters);
        }
        else
        {
            Invoke("TryToRunCommercial", repeatCheckInters);
        }
    }

    public void ShowUpInterstitial()
    {
        Debug.Log("ShowUpInterstitial");

        StartLoadInterstitial();

        if (!isCommercialSkip)
        {
            isEndUpCommercial = false;
            timeInters = delayInters;
            canShowAdColony = false;
            Invoke("AdcolonyAllowed", delayToShowAdColony);
            RunCommercial();
        }
    }

    public void ShowMoreApps()
    {
        ShowMoreApps("Default");
    }
    
    public void ShowMoreApps(string location,bool IsForceChartBoost = true)
    {
        Chartboost.cacheMoreApps (CBLocation.locationFromName (location));
        Chartboost.showMoreApps (CBLocation.locationFromName (location));
    }

    public void ShowOfferWall()
    {
        Supersonic.Agent.showOfferwall();
    }

    private void AdcolonyAllowed()
    {
        canShowAdColony = true;
    }

    public void DefaultRewardCallBack(bool isOk)
    {
        throw new Exception("DefaultRewardCallBack Is Empty");
    }
}
