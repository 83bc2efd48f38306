// Stand-in for the Google Mobile Ads plugin (not the plugin itself): no ad network is reached. A
// load succeeds at once, unless a test has set MobileAds.Offline; Show prints a line, and the
// rewarded video then raises OnAdRewarded and OnAdClosed. A shown ad is no longer loaded until
// the next LoadAd.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Only a test sets this: every load then fails as with no network.</summary>
        public static bool Offline;

        public static void Initialize(string appId)
        {
            // Here this only prints the id, where the plugin starts the ads SDK.
            Console.WriteLine("MobileAds.Initialize " + appId);
        }
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; private set; }

        AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices;
        }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !MobileAds.Offline;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("InterstitialAd " + adUnitId + " shown");
        }
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;
        string adUnitId;

        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = !MobileAds.Offline;
            Console.WriteLine("RewardBasedVideoAd " + adUnitId + (loaded ? " loaded" : " failed to load"));
            if (loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("RewardBasedVideoAd " + adUnitId + " shown");
            // Every show here gives a reward with an empty type and a zero amount, while the
            // plugin passes the type and amount set up for the ad unit, and only once the user has
            // earned it.
            OnAdRewarded?.Invoke(this, new Reward { Type = "", Amount = 0 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
