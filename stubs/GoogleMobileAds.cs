// Stand-in for the Google Mobile Ads service, not the real plug-in: no ad is fetched. A load always
// succeeds, a shown ad plays to its end unless a rewarded video is closed early, and, as the real
// service answers later, every answer comes on the next engine frame. It prints one line where the
// screen would show an ad.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal static class Answers
    {
        /// <summary>Runs the answer once, on the next engine frame.</summary>
        internal static void Later(Action answer) => Engine.EveryFrame(() =>
        {
            answer();
            return false;
        });
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public enum AdSize
    {
        SmartBanner
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// What the kinds of ad share: a load that succeeds, a show, and their events. A load never fails and
    /// no ad is tapped, so OnAdFailedToLoad and OnAdLeavingApplication never come.
    /// </summary>
    public class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        bool loaded, destroyed;

        protected void Load(string shown)
        {
            Answers.Later(() =>
            {
                if (destroyed)
                {
                    return;
                }
                loaded = true;
                if (shown != null)
                {
                    Console.WriteLine(shown);
                }
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Answers.Later(() =>
            {
                Console.WriteLine("[ad] " + GetType().Name + " shown");
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Played();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void Played()
        {
        }

        public virtual void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class BannerView : Ad
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Load("[ad] banner shown at the " + position);

        public override void Destroy()
        {
            base.Destroy();
            Console.WriteLine("[ad] banner removed");
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => Load(null);
    }

    /// <summary>
    /// One rewarded video for the whole app; a shown one rewards and then closes, unless the player
    /// closes it early: then it closes with no reward.
    /// </summary>
    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        /// <summary>Set, the next shown video is closed early by the player.</summary>
        public bool closedEarly;

        public void LoadAd(AdRequest request, string adUnitId) => Load(null);

        protected override void Played()
        {
            if (!closedEarly)
            {
                OnAdRewarded?.Invoke(this, new Reward());
            }
            closedEarly = false;
        }
    }
}
