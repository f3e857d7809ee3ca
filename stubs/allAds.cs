// Stand-in for the ad networks (not a network): shows no ad and says which one was asked for.
// PACKAGE_NAME and MORE_APPS_URL are placeholders of the example studio.
using UnityEngine;

public static class allAds
{
    public const string PACKAGE_NAME = "com.examplegamestudio.game";
    public const string MORE_APPS_URL = "market://search?q=pub:examplegamestudio";

    public static void adMobIntWithUnity()
    {
        Engine.Say("ad: AdMob interstitial asked for, none shown");
    }

    public static void chartboostAdsInter()
    {
        Engine.Say("ad: Chartboost interstitial asked for, none shown");
    }

    public static void unityAdsWLeadbolt()
    {
        Engine.Say("ad: Unity Ads / Leadbolt asked for, none shown");
    }
}
