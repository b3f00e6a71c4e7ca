// Stand-in for the Fyber ads SDK: every ad is ready and is watched to the end at once.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public static class Fyber
    {
        public static bool InterstitialReady => true;
        public static bool RewardedReady => true;

        public static void Preload()
        {
            Debug.Log("ads: preloaded");
        }

        public static void ShowInterstitial()
        {
            Debug.Log("ads: interstitial shown");
        }

        public static void ShowRewarded(Action<bool> finished)
        {
            Debug.Log("ads: rewarded video watched");
            finished(true);
        }

        public static void HideBanner()
        {
            Debug.Log("ads: banner hidden");
        }
    }
}
