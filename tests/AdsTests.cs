/*
 * Checks the ad manager against the ad network's host settings: interstitial loading and showing
 * by unlocked level, the ten-second retry after an offline or failed load, removed ads,
 * reward-video callback order, banner reuse, the exit ad and the interstitial after a long pause.
 * Each test moves time only through the host clock and reads results from the closed counter,
 * BannerAd.showing, Application.quit and whether the background music plays.
 */
using System.Collections.Generic;
using DAP;
using UnityEngine;
using Xunit;

public class AdsTests
{
    AdsManager ads;
    int closed = 0;

    // Each test gets its ads objects anew, built as their static constructors build them.
    public AdsTests()
    {
        // Static state outlives a test, so saved ints, network settings, reachability and the
        // shown banner are reset first.
        PlayerPrefs.DeleteAll();
        AdNetwork.loadErrorCode = 0;
        AdNetwork.watchedToEnd = true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        BannerAd.showing = null;
        // Destroy only takes effect in a frame, so the old instances stay live until the Advance
        // below, which also runs Start on the new ones.
        GameObject.Destroy(AdsManager.Instance.gameObject);
        GameObject.Destroy(DuAdsController.instance.gameObject);
        DuAdsController.instance = new GameObject("DuAdsController").AddComponent<DuAdsController>();
        ads = AdsManager.Instance = new GameObject("AdsManager").AddComponent<AdsManager>();
        // Counts interstitial closes over the whole test.
        ads.onInterstitialClose = () => closed++;
        Host.Advance(Host.frame);
    }

    static void unlock(int level)
    {
        PlayerPrefs.SetInt("unlocked_level", level);
    }

    static bool musicPlaying()
    {
        return SoundManager.instance.GetComponent<AudioSource>().isPlaying;
    }

    [Fact]
    public void interstitialShowsThenClosesAndResumesMusicNextFrame()
    {
        unlock(5);
        ads.loadInterstitial();
        Assert.True(ads.showInterstitial());
        Assert.False(musicPlaying());
        Assert.Equal(0, closed);
        // Closing and the music resume both wait one frame after the show, and a fresh
        // interstitial is expected ready by then.
        Host.Advance(Host.frame);
        Assert.Equal(1, closed);
        Assert.True(musicPlaying());
        Assert.True(ads.isInterstitialReady());
    }

    [Fact]
    public void interstitialLoadsOneLevelEarlyAndShowsFromTheLevel()
    {
        unlock(3);
        ads.loadInterstitial();
        Assert.False(ads.isInterstitialReady());
        unlock(4);
        ads.loadInterstitial();
        Assert.True(ads.isInterstitialReady());
        Assert.False(ads.showInterstitial());
        unlock(5);
        Assert.True(ads.showInterstitial());
    }

    [Fact]
    public void interstitialLoadIsRetriedTenSecondsAfterOfflineOrError()
    {
        unlock(5);
        Application.internetReachability = NetworkReachability.NotReachable;
        ads.loadInterstitial();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AdNetwork.loadErrorCode = 3;
        // Trace: the offline load is at t = 0 with a retry due at t = 10; at 9.5 s nothing is
        // ready, at 10 s the retry fails with code 3, and the next retry, 10 s later with no
        // error, succeeds.
        Host.Advance(9.5f);
        Assert.False(ads.isInterstitialReady());
        Host.Advance(0.5f);
        Assert.Equal(3, DuAdsController.instance.interstitialLoadFailReason);
        AdNetwork.loadErrorCode = 0;
        Host.Advance(9.5f);
        Assert.False(ads.isInterstitialReady());
        Host.Advance(0.5f);
        Assert.True(ads.isInterstitialReady());
    }

    [Fact]
    public void removedAdsStopInterstitialsAndBannersButNotRewardVideos()
    {
        unlock(5);
        AdsManager.setAdsRemoved();
        Assert.True(AdsManager.isAdsRemoved());
        ads.loadInterstitial();
        Assert.False(ads.isInterstitialReady());
        // Calling the controller directly still leaves nothing to show once ads are removed.
        DuAdsController.instance.loadInterstitial();
        Assert.False(ads.showInterstitial());
        ads.showBanner();
        Assert.Null(BannerAd.showing);
        // Level 1 is below the interstitial and banner gate, so the reward video shows without it.
        unlock(1);
        ads.loadRewardVideo();
        Assert.True(ads.showRewardVideo("coins"));
    }

    [Fact]
    public void rewardFollowsCloseOnlyWhenTheVideoCompleted()
    {
        List<string> calls = new List<string>();
        ads.onRewardVideoLoaded = () => calls.Add("loaded");
        ads.onRewardVideoClose = from => calls.Add("close " + from);
        ads.onRewardVideoComplete = from => calls.Add("reward " + from);
        ads.loadRewardVideo();
        Assert.True(ads.showRewardVideo("coins"));
        Assert.False(musicPlaying());
        Host.Advance(Host.frame);
        Assert.True(musicPlaying());
        AdNetwork.watchedToEnd = false;
        Assert.True(ads.showRewardVideo("life"));
        Host.Advance(Host.frame);
        // VideoAd raises VideoCompleted before VideoAdClose here, yet close is expected before
        // reward, no reward when closed early, and a new load after each close.
        Assert.Equal(new[] { "loaded", "close coins", "reward coins", "loaded", "close life", "loaded" }, calls);
    }

    [Fact]
    public void bannerIsGatedAndRebuiltAfterRemoval()
    {
        unlock(4);
        ads.showBanner();
        Assert.Null(BannerAd.showing);
        unlock(5);
        ads.showBanner();
        BannerAd banner = BannerAd.showing;
        Assert.NotNull(banner);
        DuAdsController.instance.hideBanner();
        Assert.Null(BannerAd.showing);
        ads.showBanner();
        // A hidden banner comes back as the same object; a removed one is rebuilt as a new object.
        Assert.Same(banner, BannerAd.showing);
        ads.removeBanner();
        Assert.Null(BannerAd.showing);
        ads.showBanner();
        Assert.NotNull(BannerAd.showing);
        Assert.NotSame(banner, BannerAd.showing);
    }

    [Fact]
    public void leavingThroughTheExitAdQuits()
    {
        Application.quit = false;
        ads.loadExitAds();
        ads.showExitAds();
        Assert.True(Application.quit);
    }

    /// <summary>
    /// The clock moves by the given seconds with no frame run between the two pause messages.
    /// </summary>
    void pauseFor(float seconds)
    {
        Host.Pause(true);
        Host.Advance(seconds);
        Host.Pause(false);
    }

    [Fact]
    public void longPauseShowsInterstitialHalfASecondAfterResume()
    {
        unlock(5);
        ads.loadInterstitial();
        // With the default 30 s: a 29 s pause shows nothing; a 30 s pause closes an interstitial
        // between 0.5 - 1/32 s and 0.5 + 1/32 s after resume; after a reward video even 31 s shows
        // none.
        pauseFor(RemoteConfig.Instance.interstitial_pause_interval - 1);
        Host.Advance(1);
        Assert.Equal(0, closed);
        pauseFor(RemoteConfig.Instance.interstitial_pause_interval);
        Host.Advance(0.5f - Host.frame);
        Assert.Equal(0, closed);
        Host.Advance(2 * Host.frame);
        Assert.Equal(1, closed);
        ads.loadRewardVideo();
        ads.showRewardVideo("coins");
        pauseFor(RemoteConfig.Instance.interstitial_pause_interval + 1);
        Host.Advance(1);
        Assert.Equal(1, closed);
    }
}
