// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): any ad unit loads a blank
// ad at once, and ads "on screen" are listed in AdScreen for the host to show and close. Nothing in
// it completes an in-app purchase. Written for this project from what its scripts call; not
// Google's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        AdSize() { }
    }

    public enum AdPosition { Bottom, Top }

    public enum Gender { Unknown, Male, Female }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        AdRequest() { }

        public class Builder
        {
            /// <summary>
            /// Every Builder method ignores its argument, so keywords and test devices never reach
            /// the request, unlike the plug-in's builder.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

#pragma warning disable 0067 // events the stand-in never raises
    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        /// <summary>
        /// Raises OnAdLoaded at once and never OnAdFailedToLoad, whereas the plug-in loads over the
        /// network and reports later.
        /// </summary>
        public void LoadAd(AdRequest request) { OnAdLoaded?.Invoke(this, EventArgs.Empty); }

        /// <summary>
        /// Only Show lists the banner; the plug-in shows a banner by itself once it loads.
        /// </summary>
        public void Show() { AdScreen.Put(this, "banner " + adUnitId); }

        public void Destroy() { AdScreen.Take(this); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // Loading always succeeds at once, so IsLoaded is true right after LoadAd.
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        // Stays on screen until the user closes it (AdScreen.CloseAd).
        public void Show()
        {
            if (!loaded || AdScreen.IsOn(this)) return;
            AdScreen.Put(this, "interstitial " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { AdScreen.Take(this); }

        internal void RaiseClosed() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
    }
#pragma warning restore 0067

    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
    }

    public interface IInAppPurchaseResult
    {
        void FinishPurchase();
    }

    // Host-facing: the ads on screen, in the order they were shown.
    public static class AdScreen
    {
        static readonly List<(object ad, string text)> shown = new List<(object, string)>();

        public static IReadOnlyList<string> OnScreen { get { return shown.Select(s => s.text).ToList(); } }

        // The user closes the interstitial on screen: it goes and its OnAdClosed is raised.
        public static bool CloseAd()
        {
            int i = shown.FindLastIndex(s => s.ad is InterstitialAd);
            if (i < 0) return false;
            var ad = (InterstitialAd)shown[i].ad;
            shown.RemoveAt(i);
            ad.RaiseClosed();
            return true;
        }

        public static void Reset() { shown.Clear(); }

        internal static bool IsOn(object ad) { return shown.Any(s => ReferenceEquals(s.ad, ad)); }

        internal static void Put(object ad, string text) { if (!IsOn(ad)) shown.Add((ad, text)); }

        internal static void Take(object ad) { shown.RemoveAll(s => ReferenceEquals(s.ad, ad)); }
    }
}
