/*
 * Owns the ad SDK objects for interstitial, reward video, banner and exit ads. Each object is
 * created once with ad slot 0 and reused for every later load. Each load path follows one pattern:
 * skip if a load is running, cancel any pending retry, retry in 10 seconds when offline, and
 * otherwise attach handlers on first use and start loading. A load error clears the loading flag
 * and schedules a retry. Closing an interstitial or reward video starts the next load, so one
 * stays queued. Results leave through the public Action fields, which AdsManager subscribes to.
 */
using System;
using DAP;
using UnityEngine;
using UnityEngine.UI;

public class DuAdsController : MonoBehaviour {
    /// <summary>
    /// Set in the static constructor; its GameObject persists across scene loads.
    /// </summary>
    public static DuAdsController instance;
    public Action  onInterstitialClosed;
    public Action  onRewardVideoLoaded;
    public Action  onRewardVideoClose;
    public Action  onRewardVideoComplete;
    /// <summary>
    /// Last SDK error code. It stays -1 until a load fails, and a later success does not reset it.
    /// </summary>
    public int rewardVideoLoadFailReason = -1;
    public int interstitialLoadFailReason = -1;

    private InterstitialAd interstitial;
    private VideoAd rewardBasedVideo;
    private BannerAd bannerView;
    private ExitAd exitAd;
    /// <summary>
    /// Set just before LoadAd and cleared by the received or error handler, so a second load cannot
    /// start while one is in flight.
    /// </summary>
    bool isLoadingInterstitial = false;
    bool isLoadingRewardVideo = false;
    bool isLoadingBanner = false;
    /// <summary>
    /// Pending retry, kept so a fresh call can cancel it instead of letting two retry chains run.
    /// </summary>
    Timer interstitialTimer;
    Timer rewardVideoTimer;
    Timer bannerTimer;

    #region For Unity Instance
    static DuAdsController()
    {
        var duAdsControllerGameObject = new GameObject("DuAdsController");
        DontDestroyOnLoad(duAdsControllerGameObject);
        instance = duAdsControllerGameObject.AddComponent<DuAdsController>();
    }

    void Awake()
    {
        DAP.Loom.Current.StartUp();
    }
    #endregion

    #region Interstitial
    /// <summary>
    /// Returns false when no ad is loaded. A shown interstitial reports back through
    /// InterstitialAdDismissed.
    /// </summary>
    public bool showInterstitial()
    {
        if (isInterstitialReady())
        {
            interstitial.ShowAd();
            Debug.LogWarning("baidu show interstitial  ");
            return true;
        }
        return false;
    }
    public bool isInterstitialReady()
    {
        if (interstitial == null) return false;
        return interstitial.IsReadyToShow();

    }
    public void loadInterstitial()
    {
        // A running attempt either succeeds or schedules its own retry, so this call is dropped.
        if (isLoadingInterstitial) return;
        // Cancels a waiting retry so that this call replaces it.
        if (interstitialTimer != null)
        {
            interstitialTimer.Cancel();
            interstitialTimer = null;
        }
        // When offline, tries again in 10 seconds instead of calling the SDK.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            interstitialTimer= Timer.Register(10, () => {
                loadInterstitial();
            });
            return;
        }
        int adSlot = 0;
        // Handlers are attached only when the ad object is built, so repeated loads never stack
        // duplicate subscriptions.
        if (this.interstitial == null)
        {
            this.interstitial = new InterstitialAd(adSlot);
            interstitial.InterstitialAdReceive += () => {
                isLoadingInterstitial = false;
                Debug.LogError(String.Format("baidu Interstitial loaded"));
            };
            interstitial.InterstitialAdError += (int errorCode) => {             
                Debug.LogError(String.Format("baidu Interstitial failed to load: " + errorCode));

                interstitialLoadFailReason = errorCode;
                isLoadingInterstitial = false;
                // Stored in interstitialTimer so the next explicit load can cancel it.
                interstitialTimer = Timer.Register(10, () => {
                    loadInterstitial();
                });
            };
            interstitial.InterstitialAdClicked += () => {
            };
            // Closing uses up the ad, so the next one starts loading right away.
            interstitial.InterstitialAdDismissed += () => {
                if (onInterstitialClosed != null) onInterstitialClosed();
                loadInterstitial();
            };
            interstitial.InterstitialAdPresent += () => {

            };
        }
        // Set before LoadAd, so a callback fired during LoadAd still leaves it cleared.
        isLoadingInterstitial = true;
        interstitial.LoadAd();
    }
    #endregion

    #region RewardVideo
    /// <summary>
    /// Returns false before the first load has created the video object.
    /// </summary>
    public bool isRewardVideoReady()
    {
        if (rewardBasedVideo == null) return false;
        return rewardBasedVideo.IsAdPlayable();
    }
    public bool showRewardVideo()
    {
        if (isRewardVideoReady())
        {
            rewardBasedVideo.PlayAdVideo();
           
            return true;
        }
        return false;
    }
    public void loadRewardedVideo()
    {
        if (isLoadingRewardVideo) return;
        if (rewardVideoTimer != null)
        {
            rewardVideoTimer.Cancel();
            rewardVideoTimer = null;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            rewardVideoTimer= Timer.Register(10, () => {
                loadRewardedVideo();
            });
            return;
        }
        int adSlot = 0;
        if (this.rewardBasedVideo == null)
        {
            rewardBasedVideo = new VideoAd(adSlot);
            // Besides clearing the loading flag, this notifies onRewardVideoLoaded, which
            // AdsManager forwards to the main thread.
            this.rewardBasedVideo.VideoAdPlayable += () =>
            {
                isLoadingRewardVideo = false;
                Debug.LogError("baidu rewardVideo loaded");
                if (onRewardVideoLoaded != null) onRewardVideoLoaded();
            };
            rewardBasedVideo.VideoAdError += (int errorCode) =>
            {
                Debug.LogError("baidu rewardVideo.VideoAdError + " + errorCode);
                rewardVideoLoadFailReason = errorCode;
                isLoadingRewardVideo = false;
                rewardVideoTimer = Timer.Register(10, () => {
                    loadRewardedVideo();
                });
            };

            // Fires the close callback first, then loads the next video.
            rewardBasedVideo.VideoAdClose += () =>
            {
                if (onRewardVideoClose != null) onRewardVideoClose();
                loadRewardedVideo();
                Debug.LogError("baidu rewardvideo close");

            };

            // Raised on VideoCompleted. AdsManager holds the reward until the following close.
            rewardBasedVideo.VideoCompleted += () =>
            {
                if (onRewardVideoComplete != null) onRewardVideoComplete();
                Debug.LogError("baidu rewardvideo reward");

            };
        }
        isLoadingRewardVideo = true;
        rewardBasedVideo.LoadAd();
    }
    #endregion

    #region Banner
    /// <summary>
    /// Loading and showing are one step here, with the same guard, retry and offline rules as the
    /// interstitial load.
    /// </summary>
    public void showBanner()
    {
        if (isLoadingBanner) return;
        if (bannerTimer != null)
        {
            bannerTimer.Cancel();
            bannerTimer = null;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            bannerTimer= Timer.Register(10, () => {
                showBanner();
            });
            return;
        }
        if (this.bannerView == null)
        {
            int adSlot = 0;
            this.bannerView = new BannerAd(adSlot, AdPosition.Bottom);

            bannerView.BannerAdLoaded += () => {
                Debug.LogError("baidu banner广告加载成功");
                // Shown as soon as it loads, so each showBanner call both loads and displays.
                this.bannerView.Show();

                isLoadingBanner = false;
            };

            bannerView.BannerAdError += (string errorMessage) => {
                Debug.LogError("baidu banner广告加载失败:" + errorMessage);

                isLoadingBanner = false;
                bannerTimer = Timer.Register(10, () => {
                    showBanner();
                });
            };
        }
        isLoadingBanner = true;
        this.bannerView.LoadAd();
    }
    /// <summary>
    /// Only hides the banner; the object and its handlers stay for the next showBanner.
    /// </summary>
    public void hideBanner()
    {
        if (bannerView != null)
            bannerView.HideAd();
    }
    /// <summary>
    /// Unlike hideBanner, this disposes the banner, so the next showBanner builds a new one with
    /// fresh handlers. A pending retry or a load in flight ends with it.
    /// </summary>
    public void removeBanner()
    {
        if (bannerTimer != null)
        {
            bannerTimer.Cancel();
            bannerTimer = null;
        }
        isLoadingBanner = false;
        if (this.bannerView != null)
        {
            this.bannerView.HideAd();
            this.bannerView.Dispose();
            this.bannerView = null;
        }
    }
    #endregion

    #region ExitAd
    /// <summary>
    /// Builds the exit ad on the first call and loads it on every call. This path has no offline
    /// check and no retry.
    /// </summary>
    public void loadExitAds()
    {
        if (exitAd == null)
        {
            int adSlot = 0;
            exitAd = new ExitAd(adSlot);
            exitAd.ExitAdError = (int errorCode) => {
                Debug.Log("baidu ExitAdError : " + errorCode);
            };
            // Leaving through the exit ad quits the application.
            exitAd.ExitAdExit = () => {
                Debug.Log("baidu ExitAdExit");
                Application.Quit();
            };
            exitAd.ExitAdReceived = () => {
                Debug.Log("baidu ExitAdReceived");
            };

        }
        exitAd.Load();
    }
    /// <summary>
    /// Does nothing until loadExitAds has created the ad.
    /// </summary>
    public void showExitAds()
    {
        if (exitAd != null)
        {
            exitAd.Show();
        }
    }
    #endregion

}
