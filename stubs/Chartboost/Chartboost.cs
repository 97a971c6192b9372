// Stand-in for the Chartboost Unity SDK (ChartboostSDK.Chartboost, ChartboostSDK.CBLocation): an ad
// service that is not rebuilt, so this is a plain stand-in. Caching is recorded, the Has checks answer
// whether an ad was cached, and a show displays nothing: it prints what was asked and reports the
// more-apps wall as displayed and closed at once. CBStatusBarBehavior is declared by the game itself
// (DMEnumGameManager.cs) and is not repeated here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didDisplayMoreApps;
        // Never raised: nothing is shown, so nothing can be clicked.
#pragma warning disable CS0067
        public static event Action<CBLocation> didClickMoreApps;
#pragma warning restore CS0067
        public static event Action<CBLocation> didCloseMoreApps;

        private static readonly HashSet<CBLocation> cachedInterstitials = new HashSet<CBLocation>();
        private static readonly HashSet<CBLocation> cachedMoreApps = new HashSet<CBLocation>();
        private static bool autoCacheAds;

        public static void cacheInterstitial(CBLocation location)
        {
            cachedInterstitials.Add(location);
            StandInEvents.Print("Chartboost", "cacheInterstitial(" + location + "): cached (no ad is fetched)");
        }

        public static void cacheMoreApps(CBLocation location)
        {
            cachedMoreApps.Add(location);
            StandInEvents.Print("Chartboost", "cacheMoreApps(" + location + "): cached (no ad is fetched)");
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            Chartboost.autoCacheAds = autoCacheAds;
            StandInEvents.Print("Chartboost", "setAutoCacheAds(" + autoCacheAds + ")");
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cachedInterstitials.Contains(location);
        }

        public static bool hasMoreApps(CBLocation location)
        {
            return cachedMoreApps.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            StandInEvents.Print("Chartboost", "showInterstitial(" + location + "): nothing shown");
            if (!autoCacheAds)
            {
                cachedInterstitials.Remove(location);
            }
        }

        // Nothing is shown: the wall is reported displayed, then closed, before this returns.
        public static void showMoreApps(CBLocation location)
        {
            StandInEvents.Print("Chartboost", "showMoreApps(" + location + "): nothing shown, reported displayed and closed");
            if (!autoCacheAds)
            {
                cachedMoreApps.Remove(location);
            }
            StandInEvents.Raise(didDisplayMoreApps, location);
            StandInEvents.Raise(didCloseMoreApps, location);
        }
    }
}
