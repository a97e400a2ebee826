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
            if (AdNetwork.loadErrorCode != 0)
            {
                if (InterstitialAdError != null) InterstitialAdError(AdNetwork.loadErrorCode);
                return;
            }
            ready = true;
            if (InterstitialAdReceive != null) InterstitialAdReceive();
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
            if (InterstitialAdPresent != null) InterstitialAdPresent();
            if (InterstitialAdDismissed != null) InterstitialAdDismissed();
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
            if (AdNetwork.loadErrorCode != 0)
            {
                if (VideoAdError != null) VideoAdError(AdNetwork.loadErrorCode);
                return;
            }
            ready = true;
            if (VideoAdPlayable != null) VideoAdPlayable();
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
            if (AdNetwork.watchedToEnd && VideoCompleted != null) VideoCompleted();
            if (VideoAdClose != null) VideoAdClose();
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
            if (AdNetwork.loadErrorCode != 0)
            {
                if (BannerAdError != null) BannerAdError("error " + AdNetwork.loadErrorCode);
                return;
            }
            if (BannerAdLoaded != null) BannerAdLoaded();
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
            if (AdNetwork.loadErrorCode != 0)
            {
                if (ExitAdError != null) ExitAdError(AdNetwork.loadErrorCode);
                return;
            }
            ready = true;
            if (ExitAdReceived != null) ExitAdReceived();
        }
        // Showing stands for the user leaving through the exit ad.
        public void Show()
        {
            if (!ready) return;
            Console.WriteLine("[ad] exit ad shown, user exits");
            if (ExitAdExit != null) ExitAdExit();
        }
    }
}
