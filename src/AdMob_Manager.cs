/*
 * Loads and shows interstitial and rewarded-video ads through the Google Mobile Ads API, and
 * credits the player's wallet when a rewarded video pays out. Start resets the static flags,
 * initializes the SDK when is_published is set, hooks the rewarded-video events and then requests
 * one ad of each kind. The load and close callbacks only set static flags. Update sees
 * RewardedAdClosed on a later frame and refreshes the coin text through evnt_mngr, while other
 * scripts read IsFailedtoLoad to decide whether to request again. Closing a rewarded video starts
 * loading the next one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;

public class AdMob_Manager : MonoBehaviour {

    private InterstitialAd interstitial;
    public RewardBasedVideoAd reward_Video;
    /// <summary>
    /// When false, Start skips MobileAds.Initialize and both ad requests add a test device.
    /// </summary>
    private bool is_published = true;
    public EventManager evnt_mngr;

    private string appId = "YOUR_ADMOB_APP_ID";
    private string Interstitial_adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private string RewardedVideo_adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    /// <summary>
    /// Set by the rewarded-video failure callback and cleared on a successful load; Dialog_Manager
    /// reads it to decide whether to request a new video.
    /// </summary>
    public static bool IsFailedtoLoad;

    /// <summary>
    /// Passes the close event from the ad callback to Update, which clears it and refreshes the
    /// coin text on the next frame.
    /// </summary>
    public static bool RewardedAdClosed;

    public static bool interstitialClosed = false;

    private void Start()
    {
        interstitialClosed = false;
        IsFailedtoLoad = false;
        RewardedAdClosed = false;

        if (is_published)
        {
            MobileAds.Initialize(appId);
        }

        // RewardBasedVideoAd.Instance is one shared object, so the handlers added here are removed
        // again in OnDestroy.
        reward_Video = RewardBasedVideoAd.Instance;

        reward_Video.OnAdRewarded += HandleRewardBasedVideoRewarded;
        reward_Video.OnAdLoaded += HandleRewardedAdLoaded;
        reward_Video.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
        reward_Video.OnAdClosed += HandleRewardedAdClosed;

        request_interstitial();
        request_RewardVideo();

    }

    private void OnDestroy()
    {
        reward_Video.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        reward_Video.OnAdLoaded -= HandleRewardedAdLoaded;
        reward_Video.OnAdFailedToLoad -= HandleRewardedAdFailedToLoad;
        reward_Video.OnAdClosed -= HandleRewardedAdClosed;
    }

    void Update() {
        if (RewardedAdClosed)
        {
            try
            {
                RewardedAdClosed = false;
                evnt_mngr.Set_Coins_text();
            }catch(Exception e) {}
            
        }
    }

    public void request_interstitial()
    {
        // A new InterstitialAd is created for every request, and Show_Interstitial shows it only
        // after it reports loaded.
        interstitial = new InterstitialAd(Interstitial_adUnitId);
        if (is_published)
        {
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
        else {
            AdRequest request = new AdRequest.Builder()
                                        .AddTestDevice("YOUR_TEST_DEVICE_ID")
                                        .Build();
            interstitial.LoadAd(request);
        }
        

    }

    public void Show_Interstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void request_RewardVideo() {
        if (is_published)
        {
            AdRequest request = new AdRequest.Builder().Build();
            reward_Video.LoadAd(request, RewardedVideo_adUnitId);
        }
        else {
            AdRequest request = new AdRequest.Builder()
                                        .AddTestDevice("YOUR_TEST_DEVICE_ID")
                                        .Build();
            reward_Video.LoadAd(request, RewardedVideo_adUnitId);
        }
        
    }

    /// <summary>
    /// Callers check reward_Video.IsLoaded() before calling this, as Dialog_Manager does.
    /// </summary>
    public void Display_RewardVideo() {
        
        reward_Video.Show();
    }

    public void HandleRewardedAdLoaded(object sender, EventArgs args)
    {
        IsFailedtoLoad = false;
        print("HandleRewardedAdLoaded event received");
        
    }

    public void HandleRewardedAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
       
        IsFailedtoLoad = true;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Adds the fixed Game_Values.ad_reward to the wallet; the amount carried in the Reward
        // argument is not read.
        Game_manager.wallet += Game_Values.ad_reward;
    }

    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        RewardedAdClosed = true;
        // Requesting right after the close means a new video is loading before the next watch_ad
        // tap.
        request_RewardVideo();
    }


 }
