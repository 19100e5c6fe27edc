// PLACEHOLDER written by the lead so the build compiles; the ads issue replaces this file.
public partial class Game_Manager
{
	public class AdsManagerClass
	{
		public enum rewardedVideoAdStatus { Null, Watched }
		public rewardedVideoAdStatus _rewardedVideoAdStatus;
		public bool isRewardedVideoReady(string placement) { return false; }
		public void ShowAvailableRewardedVideo_FreeEgg() { }
		public void ShowAvailableRewardedVideo_15Diamonds() { }
		public void ShowAvailableRewardedVideo_50_Diamonds() { }
		public void ShowAvailableInterstitial(string placement) { }
	}
}
