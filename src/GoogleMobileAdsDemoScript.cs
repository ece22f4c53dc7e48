/*
 * Drives the Google Mobile Ads plugin for the game. Start runs on an object kept across scene
 * loads. It requests a bottom banner once per app run, initializes the SDK, requests an
 * interstitial and, before play starts, a rewarded video. The rewarded-video events feed
 * gameManagerMt. A load raises its static showButtonR flag. A close clears the flag and requests
 * the next video. A reward either revives the player or adds diamonds, depending on
 * gameManagerMt.revive. Closed and Loaded handlers are attached in Start under the isOk guard, and
 * the rewarded handler is attached by ShowRewardBasedVideo; each of these handlers detaches itself
 * or others when it runs.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

// Example script showing how to invoke the Google Mobile Ads Unity plugin.
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public GameObject tes;
    public static GoogleMobileAdsDemoScript Instance { get; set; }

    public static string OutputMessage
    {
        set { outputMessage = value; }
    }
    static string outputMessage = string.Empty;
    public static bool rewardCanShow;
    // These are the ads to be shown.
    private BannerView bannerView;
    private BannerView bannerViewDead;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private float deltaTime = 0.0f;
    public gameManagerMt gameManagerMt;
    public bool isOn;
    public float startTimeBanner;
    public bool inWaitTime;
    public float comprobador;
    public static float timeBanner = 30;
    public float timeWait;
    public static bool bannerOpen;
    public bool comprobadorD;
    /// <summary>
    /// Guards Start from adding the Closed and Loaded handlers twice. The closed and rewarded
    /// handlers clear it, so a later Start attaches them again.
    /// </summary>
    public bool isOk;
    private RewardBasedVideoAd rewardBasedVideoAd;
    // Use this for initialization
    public void Start()
    {
        DontDestroyOnLoad(gameObject);
        // bannerOpen is static, so it survives scene reloads and the Start of a reloaded copy
        // skips a second banner request.
        if (!bannerOpen)
        {
            RequestBanner();
            bannerOpen = true;
        }

        string appId = "YOUR_ADMOB_APP_ID";

        MobileAds.SetiOSAppPauseOnBackground(true);
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
        

        // The plugin's rewarded ad object is a shared singleton, so handlers added to it stay
        // attached across scene reloads; that is why isOk guards the subscriptions.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Once play has started, no video is requested here. The closed handler, RequestVideo or
        // gameManagerMt.exitStore request the next one.
        if (!jumpP.tapToPlay)
        {
            RequestRewardBasedVideo();
        }
        RequestInterstitial();

        if (!isOk)
        {
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            isOk = true;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Exponential moving average of frame time with weight 0.1. For example, with 0.02 stored
        // and a 0.03 frame, it becomes 0.02 + (0.01 × 0.1) = 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    /// <summary>
    /// Shared by the banner and interstitial requests; the rewarded request builds a plain request
    /// without test devices or keyword.
    /// </summary>
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .Build();
    }
    public void destroyInst()
    {
        interstitial.Destroy();
    }
    /// <summary>
    /// Only sets jumpP.tapToPlay; no banner object is touched.
    /// </summary>
    public void destroyBanner()
    {
        jumpP.tapToPlay = true;
    }
    public void destroyBannerDim()
    {
        bannerView.Destroy();
    }
    public void RequestVideo()
    {
        RequestRewardBasedVideo();
    }
    /// <summary>
    /// The previous view is destroyed first so that two banners do not stack at the bottom of the
    /// screen.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        MonoBehaviour.print(adUnitId);
        // Clean up banner before reusing
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
        
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Clean up interstitial before using it
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }

    public void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);

    }
    /// <summary>
    /// When the ad has not finished loading, nothing is shown and no new load is started.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }
    /// <summary>
    /// The reward handler is added after Show, once even when an earlier video was closed before its
    /// reward, and removes itself when it runs, so each shown video grants at most one reward.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            
        }
        else
        {

        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, System.EventArgs args)
    {

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
    }


    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
    }

    #endregion

    #region RewardedVideo callback handlers

    /// <summary>
    /// gameManagerMt.Update reads showButtonR to decide whether to show the revive video button on
    /// death.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        gameManagerMt.showButtonR = true;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        gameManagerMt.showButtonR = false;
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        
    }

    /// <summary>
    /// Hides the button and loads the next video right away. It then detaches itself and clears
    /// isOk, so it fires again only after a later Start re-attaches it.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        isOk = false;
        gameManagerMt.showButtonR = false;
        RequestRewardBasedVideo();
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    /// <summary>
    /// Also detaches the Loaded handler, so showButtonR stays false until Start re-attaches it. If
    /// reviveFu marked a revive, the player is restored and the flag is cleared; otherwise
    /// mountDiamondsToBuy is added through storeDiamonds.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isOk = false;
        gameManagerMt.showButtonR = false;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        if (gameManagerMt.revive)
        {
            gameManagerMt.GetComponent<gameManagerMt>().OkTakeAChance();
            gameManagerMt.revive = false;
        }
        else
        {
            gameManagerMt.GetComponent<gameManagerMt>().storeDiamonds();
        }
        
    }


    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {

    }

    #endregion

}
