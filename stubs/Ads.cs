// Stands in for Google Mobile Ads: ads load at once on LoadAd and Show plays them instantly (log line and events).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// What both kinds share: LoadAd makes the ad ready, Show plays it at once and unloads it.
    /// </summary>
    public abstract class Ad
    {
        protected string adUnitId;
        private bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;

        protected void Load()
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        protected void Play(string kind, Action whilePlaying)
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Showing " + kind + " ad " + adUnitId);
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            whilePlaying();
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load(); }

        public void Show() { Play("interstitial", () => { }); }
    }

    public class RewardBasedVideoAd : Ad
    {
        public event EventHandler<Reward> OnAdRewarded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        internal RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        public void Show()
        {
            // The reward is always type "coins" and amount 1 in this stub, whereas the Google
            // Mobile Ads SDK reports the reward type and amount set up for the ad unit.
            Play("rewarded video", () => { if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 }); });
        }
    }
}
