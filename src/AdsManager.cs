/*
 * Wraps the ad controller with game rules: whether ads were bought off, the level an interstitial
 * needs, and background music paused while an ad plays. Ad SDK events arrive through the private
 * handlers, which pass them to the main-thread dispatcher before calling the public callbacks, so
 * game code listening on onInterstitialClose or onRewardVideoClose runs on Unity's thread. Reward
 * video state lives in videoFrom and rewarded: showRewardVideo records the source, the complete
 * event marks the reward, and the close event reports both. OnApplicationPause shows a wake-up
 * interstitial after a long enough pause, except around a reward video.
 */
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the static constructor, so the first access to AdsManager creates its persistent
    /// GameObject and no scene setup is needed.
    /// </summary>
    public static AdsManager Instance;

    public Action<string> onRewardVideoClose;
    public Action<string> onRewardVideoComplete;
    public Action onRewardVideoLoaded;
    public Action onInterstitialClose;

    public int lastInterstitialShowTime = 0;

    float pauseStartTime = 0;
    bool unPauseFromVideo = false;
    string videoFrom = "";
    bool rewarded = false;

    /// <summary>
    /// Runs once, on first use of the type. AddComponent triggers Awake, which touches
    /// DuAdsController.instance and so creates that controller too.
    /// </summary>
    static AdsManager()
    {
        var adsManagerGameObject = new GameObject("AdsManager");
        DontDestroyOnLoad(adsManagerGameObject);
        Instance = adsManagerGameObject.AddComponent<AdsManager>();
    }

    /// <summary>
    /// Subscribes to the controller's events; the handlers below relay them to game code.
    /// </summary>
    void Awake()
    {
		DuAdsController.instance.onInterstitialClosed += onInterstitialClose1;
		DuAdsController.instance.onRewardVideoClose += onRewardVideoClose1;
		DuAdsController.instance.onRewardVideoComplete += onRewardVideoComplete1;
		DuAdsController.instance.onRewardVideoLoaded += onRewardVideoLoaded1;
    }

    void onDestory()
    {
        DuAdsController.instance.onInterstitialClosed -= onInterstitialClose1;
        DuAdsController.instance.onRewardVideoClose -= onRewardVideoClose1;
        DuAdsController.instance.onRewardVideoComplete -= onRewardVideoComplete1;
        DuAdsController.instance.onRewardVideoLoaded -= onRewardVideoLoaded1;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public static void setAdsRemoved()
    {
        PlayerPrefs.SetInt("ads_removed", 1);
    }
    /// <summary>
    /// Reads the flag stored by setAdsRemoved; a missing key reads as 0, so ads stay on until a
    /// purchase sets it.
    /// </summary>
    public static bool isAdsRemoved()
    {
        return PlayerPrefs.GetInt("ads_removed", 0) == 1 ? true : false;
    }
    public bool isInterstitialReady()
    {
        return DuAdsController.instance.isInterstitialReady();
    }
    public bool isRewardVideoReady()
    {
        return DuAdsController.instance.isRewardVideoReady();
    }
    public void loadInterstitial()
    {
        if (isAdsRemoved())
        {
            Debug.LogError("购买了去广告，不加载插页");
            return;
        }
        if (isInterstitialReady()) return;

        // Loading starts one level before showing is allowed. With interstitial_level_show 3 and
        // unlocked level 2, 2 + 1 < 3 is false, so this loads, while showInterstitial still
        // refuses because 2 < 3. The ad is then ready once the player reaches level 3.
        if (Data.getUnlockedLevel() + 1 < RemoteConfig.Instance.interstitial_level_show)
        {
            Debug.LogError("未达到关卡要求，不加载插页");
            return;
        }
        DuAdsController.instance.loadInterstitial();
    }
    public void loadRewardVideo()
    {
        // Unlike interstitials, reward videos load whether or not ads were removed.
        if (isRewardVideoReady()) return;
        DuAdsController.instance.loadRewardedVideo();
    }
    public bool showInterstitial(InterstitialFrom from = InterstitialFrom.levelFinish, string condition = "")
    {
        if (isAdsRemoved()) return false;
        if (Data.getUnlockedLevel() < RemoteConfig.Instance.interstitial_level_show) return false; 
        if (DuAdsController.instance.isInterstitialReady())
        {
            // Recorded at show time, in Util.GetCurrentTime units, for callers that space
            // interstitials apart.
            lastInterstitialShowTime = Util.GetCurrentTime();
            // Music stays paused until onInterstitialClose1 resumes it.
            SoundManager.instance.bgPause();
            DuAdsController.instance.showInterstitial();
            return true;
        }
        return false;
    }
    public bool showRewardVideo(string from)
    {
        if (DuAdsController.instance.isRewardVideoReady())
        {
            SoundManager.instance.bgPause();
            // Kept until the close event, which passes it to both onRewardVideoClose and
            // onRewardVideoComplete.
            videoFrom = from;
            DuAdsController.instance.showRewardVideo();
            // Stops OnApplicationPause from treating the return from the video as a wake-up. It is
            // cleared 3 seconds after the video closes.
            unPauseFromVideo = true;
            return true;
        }
        return false;
    }
    public void showBanner()
    {
        if (isAdsRemoved()) return;
        if (Data.getUnlockedLevel() < RemoteConfig.Instance.interstitial_level_show) return;
        DuAdsController.instance.showBanner();
    }
    public void removeBanner()
    {
        DuAdsController.instance.removeBanner();
    }
    public void loadExitAds()
    {
        DuAdsController.instance.loadExitAds();
    }
    public void showExitAds()
    {
        DuAdsController.instance.showExitAds();
    }
    void onInterstitialClose1()
    {
        // The game callback runs on the main thread before music resumes.
        UnityMainThreadDispatcher.EnqueueAction(() =>
        {
            if (onInterstitialClose != null) onInterstitialClose();
            SoundManager.instance.bgResume();
        });
    }
    void onRewardVideoClose1()
    {
        // The pause guard is cleared only after 3 seconds, so a resume arriving shortly after the
        // close is still ignored.
        Timer.Register(3f, () =>
        {
            unPauseFromVideo = false;
        },null,false,false,this);
        UnityMainThreadDispatcher.EnqueueAction(() =>
        {
            if (onRewardVideoClose != null) onRewardVideoClose(videoFrom);
            SoundManager.instance.bgResume();
        });
        // The reward is reported only if the complete event came before this close. It is queued
        // after the close callback.
        if (rewarded)
        {
            // Reset here so the next video starts unrewarded.
            rewarded = false;
            if(onRewardVideoComplete!=null)
            UnityMainThreadDispatcher.EnqueueAction(() =>
            {
                onRewardVideoComplete(videoFrom);
            });
        }

    }
    void onRewardVideoComplete1()
    {
        // Only marks the reward; it is delivered from onRewardVideoClose1.
        unPauseFromVideo = true;
        rewarded = true;
    }
    void onRewardVideoLoaded1()
    {
        if (onRewardVideoLoaded != null)
            UnityMainThreadDispatcher.EnqueueAction(() =>
            {
                onRewardVideoLoaded();
            });
    }

    /// <summary>
    /// Timing uses realtimeSinceStartup, which keeps counting while the app is paused.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
        }
        // While a reward video is on screen or just closed, pauses are not timed and no wake-up ad
        // is shown.
        if (!unPauseFromVideo)
        {
            if (pause)
            {
                pauseStartTime = Time.realtimeSinceStartup;
            }
            else
            {
                // Example: paused at 100 s and resumed at 145 s gives a pauseCost of 45. With
                // interstitial_pause_interval 30, an interstitial is attempted. showInterstitial
                // still applies the removal and level checks.
                float pauseCost = Time.realtimeSinceStartup - pauseStartTime;
                if (pauseCost >= RemoteConfig.Instance.interstitial_pause_interval)
                {
                    // Shown 0.5 seconds after resuming rather than inside the pause callback.
                    Timer.Register(0.5f, () =>
                     {
                         showInterstitial(InterstitialFrom.wakeup);
                     }, null, false, false, this);
                }
            }
        }
    }

}
