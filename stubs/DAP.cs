// Stand-in for the ad SDK (namespace DAP), which can't be had here: the ad objects and callbacks
// DuAdsController uses. A load succeeds at once and raises its loaded callback; showing raises the
// present or completed callback and then the dismissed or closed one, and prints what it shows.
using System;

namespace DAP
{
    // Host settings, set only by a test: a non-zero code makes every load fail with it, and a
    // video that is not watched to the end closes without completing.
    public static class AdNetwork
    {
        public static int loadErrorCode = 0;
        public static bool watchedToEnd = true;

        // Whether a load succeeds; a failed one raises the error callback with the code.
        internal static bool loads(Action<int> onError)
        {
            if (loadErrorCode == 0) return true;
            onError?.Invoke(loadErrorCode);
            return false;
        }
    }

    // Callbacks here are raised on the caller's thread, so there is nothing to start.
    public class Loom
    {
        public static Loom Current = new Loom();

        public void StartUp()
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class InterstitialAd
    {
        public event Action InterstitialAdReceive;
        public event Action<int> InterstitialAdError;
        public event Action InterstitialAdClicked;
        public event Action InterstitialAdDismissed;
        public event Action InterstitialAdPresent;
        bool ready;

        public InterstitialAd(int slot)
        {
        }
        public void LoadAd()
        {
            if (!AdNetwork.loads(InterstitialAdError)) return;
            ready = true;
            InterstitialAdReceive?.Invoke();
        }
        public bool IsReadyToShow()
        {
            return ready;
        }
        public void ShowAd()
        {
            if (!ready) return;
            ready = false;
            Console.WriteLine("[ad] interstitial shown");
            InterstitialAdPresent?.Invoke();
            InterstitialAdDismissed?.Invoke();
        }
    }

    public class VideoAd
    {
        public event Action VideoAdPlayable;
        public event Action<int> VideoAdError;
        public event Action VideoAdClose;
        public event Action VideoCompleted;
        bool ready;

        public VideoAd(int slot)
        {
        }
        public void LoadAd()
        {
            if (!AdNetwork.loads(VideoAdError)) return;
            ready = true;
            VideoAdPlayable?.Invoke();
        }
        public bool IsAdPlayable()
        {
            return ready;
        }
        public void PlayAdVideo()
        {
            if (!ready) return;
            ready = false;
            Console.WriteLine("[ad] reward video played" + (AdNetwork.watchedToEnd ? " to the end" : ", closed early"));
            if (AdNetwork.watchedToEnd) VideoCompleted?.Invoke();
            VideoAdClose?.Invoke();
        }
    }

    public class BannerAd
    {
        // The banner on screen, if any.
        public static BannerAd showing;

        public event Action BannerAdLoaded;
        public event Action<string> BannerAdError;
        AdPosition position;

        public BannerAd(int slot, AdPosition position)
        {
            this.position = position;
        }
        public void LoadAd()
        {
            if (!AdNetwork.loads(code => BannerAdError?.Invoke("error " + code))) return;
            BannerAdLoaded?.Invoke();
        }
        public void Show()
        {
            showing = this;
            Console.WriteLine("[ad] banner shown at " + position);
        }
        public void HideAd()
        {
            if (showing == this) showing = null;
        }
        public void Dispose()
        {
            HideAd();
        }
    }

    public class ExitAd
    {
        public Action<int> ExitAdError;
        public Action ExitAdExit;
        public Action ExitAdReceived;
        bool ready;

        public ExitAd(int slot)
        {
        }
        public void Load()
        {
            if (!AdNetwork.loads(ExitAdError)) return;
            ready = true;
            ExitAdReceived?.Invoke();
        }
        // Showing stands for the user leaving through the exit ad.
        public void Show()
        {
            if (!ready) return;
            Console.WriteLine("[ad] exit ad shown, user exits");
            ExitAdExit?.Invoke();
        }
    }
}
