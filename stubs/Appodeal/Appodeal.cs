// Stand-in for the Appodeal ads SDK (its Unity API class). Nothing is drawn: ads are ready once initialize has an app
// key, and a shown ad reports shown, (finished) and closed to the registered listener at once; with the setting
// APPODEAL_CLOSE_EARLY=1 a video is closed before its end. A finished video at a rewarded placement is paid as the
// network's server-to-server callback does: a POST of UserId, Reward and ItemName to APPODEAL_REWARD_CALLBACK, the
// placements' rewards set by APPODEAL_REWARDS ("placement=amount item;...", as on the network's dashboard).
using System;
using System.Collections.Generic;
using System.Net.Http;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3, BANNER = 4, NON_SKIPPABLE_VIDEO = 256;
        static readonly HttpClient http = new HttpClient();
        static string appKey, userId;
        static int adTypes;
        static IInterstitialAdListener interstitials;
        static IBannerAdListener banners;
        static INonSkippableVideoAdListener videos;

        internal static void Reset() { appKey = userId = null; adTypes = 0; interstitials = null; banners = null; videos = null; }

        public static void setUserId(string id) => userId = id;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitials = listener;
        public static void setBannerCallbacks(IBannerAdListener listener) => banners = listener;
        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) => videos = listener;

        public static void initialize(string key, int types)
        {
            if (string.IsNullOrEmpty(key))
            {
                if ((types & INTERSTITIAL) != 0) interstitials?.onInterstitialFailedToLoad();
                if ((types & BANNER) != 0) banners?.onBannerFailedToLoad();
                if ((types & NON_SKIPPABLE_VIDEO) != 0) videos?.onNonSkippableVideoFailedToLoad();
                return;
            }
            appKey = key;
            adTypes = types;
            if (canShow(INTERSTITIAL, "default")) interstitials?.onInterstitialLoaded(false);
            if (canShow(BANNER, "default")) banners?.onBannerLoaded(false);
            if (canShow(NON_SKIPPABLE_VIDEO, "default")) videos?.onNonSkippableVideoLoaded();
        }

        public static bool canShow(int types, string placement) => appKey != null && (adTypes & types) == types;

        public static bool show(int type, string placement)
        {
            if (!canShow(type, placement)) return false;
            if (type == INTERSTITIAL)
            {
                interstitials?.onInterstitialShown();
                interstitials?.onInterstitialClosed();
                return true;
            }
            videos?.onNonSkippableVideoShown();
            bool finished = Environment.GetEnvironmentVariable("APPODEAL_CLOSE_EARLY") != "1";
            if (finished)
            {
                Reward(placement);
                videos?.onNonSkippableVideoFinished();
            }
            videos?.onNonSkippableVideoClosed(finished);
            return true;
        }

        static void Reward(string placement)
        {
            string callback = Environment.GetEnvironmentVariable("APPODEAL_REWARD_CALLBACK");
            foreach (string entry in (Environment.GetEnvironmentVariable("APPODEAL_REWARDS") ?? "").Split(';'))
            {
                string[] rule = entry.Split('=', 2);
                if (rule.Length < 2 || rule[0].Trim() != placement || string.IsNullOrEmpty(callback)) continue;
                string[] reward = rule[1].Trim().Split(' ', 2);
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                { ["UserId"] = userId ?? "", ["Reward"] = reward[0], ["ItemName"] = reward.Length > 1 ? reward[1] : "" });
                try
                {
                    var answer = http.PostAsync(callback, form).Result;
                    if (!answer.IsSuccessStatusCode) UnityEngine.Debug.Log("Appodeal : reward callback answered " + (int)answer.StatusCode);
                }
                catch (Exception e) { UnityEngine.Debug.Log("Appodeal : reward callback failed : " + e.GetBaseException().Message); }
            }
        }
    }
}
