using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Loads and shows the interstitial and the rewarded video; kept across scenes. A rewarded video
/// sets rewardPlayer, which the screens wait on and clear.
/// </summary>
public class AdsManager : MonoBehaviour {

    public static AdsManager _adsManager;
    public string interstitialId;
    public string rewardBasedVideoId;
    public bool rewardPlayer;

    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;

    void Awake() {
        if (_adsManager != null) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        _adsManager = this;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    void Start() {
        RequestAds();
    }

    /// <summary>
    /// A shown interstitial is loaded again here, which Loading calls between the rate-limited
    /// shows, so one is not shown twice in a row.
    /// </summary>
    public void RequestAds() {
        if (!InterticialIsReady()) {
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
        if (!VideoIsReady()) {
            rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardBasedVideoId);
        }
    }

    public bool InterticialIsReady() {
        return interstitial != null && interstitial.IsLoaded();
    }

    public bool VideoIsReady() {
        return rewardBasedVideo.IsLoaded();
    }

    public void ShowIntertitial() {
        if (God._god.removeAds == 0 && InterticialIsReady()) {
            interstitial.Show();
        }
    }

    public void ShowRewardBasedVideo() {
        if (VideoIsReady()) {
            rewardBasedVideo.Show();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        rewardPlayer = true;
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardBasedVideoId);
    }
}
