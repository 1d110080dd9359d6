// Stand-ins for the ad networks (StartApp, Google Mobile Ads, Chartboost) and Facebook's analytics:
// each call prints one line of what it was asked. There is no ad server, so a requested Google
// banner counts as loaded at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// StartApp's ads, attached in the scene.
/// </summary>
public class StartAppAds : MonoBehaviour
{
    public bool isShowingBanner;

    public void loadAd() => Console.WriteLine("StartApp: loadAd");

    public void addBanner()
    {
        Console.WriteLine("StartApp: addBanner");
        isShowingBanner = true;
    }
}

/// <summary>
/// Google's interstitial and banner.
/// </summary>
public static class GoogleMobileAdsScript
{
    public static BannerView bannerView;

    public static void RequestInterstitial() => Console.WriteLine("Google: RequestInterstitial");

    public static void RequestBanner()
    {
        Console.WriteLine("Google: RequestBanner");
        bannerView = new BannerView { isLoaded = true };
    }
}

/// <summary>
/// Google's banner.
/// </summary>
public class BannerView
{
    public bool isLoaded;
    public bool isShowingBanner;

    public void Show()
    {
        Console.WriteLine("Google: banner Show");
        isShowingBanner = true;
    }
}

/// <summary>
/// Facebook's SDK.
/// </summary>
public static class FB
{
    /// <summary>
    /// Facebook's analytics events.
    /// </summary>
    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Console.WriteLine("Facebook: " + logEvent + " " + string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value)));
        }
    }
}

namespace ChartboostSDK
{
    /// <summary>
    /// Chartboost's ad caching.
    /// </summary>
    public static class Chartboost
    {
        public static void setAutoCacheAds(bool autoCacheAds) => Console.WriteLine("Chartboost: setAutoCacheAds " + autoCacheAds);

        public static void cacheInterstitial(CBLocation location) => Console.WriteLine("Chartboost: cacheInterstitial " + location.name);

        public static void cacheMoreApps(CBLocation location) => Console.WriteLine("Chartboost: cacheMoreApps " + location.name);
    }

    /// <summary>
    /// Where in the game an ad is shown.
    /// </summary>
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation { name = "Default" };
        public string name;
    }
}
