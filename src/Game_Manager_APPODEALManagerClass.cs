/*
 * Appodeal: initialised once at start-up, after the server details and the player's file, with the app key
 * of the server details and the player's id (for the network's reward callbacks to the server). It listens
 * to the interstitials, banners and videos; a finished video marks the rewarded video as Watched.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public partial class Game_Manager
{
	public class APPODEALManagerClass : IInterstitialAdListener, IBannerAdListener, INonSkippableVideoAdListener
	{
		public void Initialize()
		{
			Appodeal.setUserId(Data_Vault.ID);
			Appodeal.setInterstitialCallbacks(this);
			Appodeal.setBannerCallbacks(this);
			Appodeal.setNonSkippableVideoCallbacks(this);
			Appodeal.initialize(Data_Vault.ServerDetails.appodeal.appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.NON_SKIPPABLE_VIDEO);
		}

		public void onInterstitialLoaded(bool isPrecache) { }
		public void onInterstitialFailedToLoad() { Instance.DebugLog("APPODEALManager : \nInterstitial failed to load."); }
		public void onInterstitialShown() { Instance.DebugLog("APPODEALManager : \nInterstitial shown."); }
		public void onInterstitialClosed() { }
		public void onInterstitialClicked() { }

		public void onBannerLoaded(bool isPrecache) { }
		public void onBannerFailedToLoad() { Instance.DebugLog("APPODEALManager : \nBanner failed to load."); }
		public void onBannerShown() { }
		public void onBannerClicked() { }

		public void onNonSkippableVideoLoaded() { }
		public void onNonSkippableVideoFailedToLoad() { Instance.DebugLog("APPODEALManager : \nVideo failed to load."); }
		public void onNonSkippableVideoShown() { }
		public void onNonSkippableVideoFinished()
		{
			Instance.AdsManager._rewardedVideoAdStatus = AdsManagerClass.rewardedVideoAdStatus.Watched;
		}
		public void onNonSkippableVideoClosed(bool finished)
		{
			if (!finished) Instance.DebugLog("APPODEALManager : \nVideo closed before its end.");
		}
	}
}
