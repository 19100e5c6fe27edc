/*
 * Ads: the rewarded videos of the free egg and free diamonds placements and the interstitial between
 * scenes, shown through Appodeal. APPODEALManager sets the status to Watched when a video finishes; the
 * diamonds are granted by the server, which the ad network tells about the player's id.
 */
using AppodealAds.Unity.Api;

public partial class Game_Manager
{
	public class AdsManagerClass
	{
		public enum rewardedVideoAdStatus { Null, Watched }
		public rewardedVideoAdStatus _rewardedVideoAdStatus;

		public bool isRewardedVideoReady(string placement)
		{
			return Appodeal.canShow(Appodeal.NON_SKIPPABLE_VIDEO, placement);
		}

		public void ShowAvailableRewardedVideo_FreeEgg() { ShowRewardedVideo("freeEgg"); }
		public void ShowAvailableRewardedVideo_15Diamonds() { ShowRewardedVideo("freeDiamonds_15"); }
		public void ShowAvailableRewardedVideo_50_Diamonds() { ShowRewardedVideo("freeDiamonds_50"); }

		public void ShowAvailableInterstitial(string placement)
		{
			if (Appodeal.canShow(Appodeal.INTERSTITIAL, placement)) Appodeal.show(Appodeal.INTERSTITIAL, placement);
		}

		// A Watched left by a video that finished after its caller gave up does not count for this one; the
		// player's file may have changed since Initialize (a new or a loaded file).
		void ShowRewardedVideo(string placement)
		{
			_rewardedVideoAdStatus = rewardedVideoAdStatus.Null;
			Appodeal.setUserId(Data_Vault.ID);
			if (!Appodeal.show(Appodeal.NON_SKIPPABLE_VIDEO, placement))
			{
				Instance.DebugLog("AdsManager : \nNo rewarded video to show for " + placement);
			}
		}
	}
}
