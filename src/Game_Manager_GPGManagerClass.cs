/*
 * Google Play Games: signs the player in (the SigningInStatus panel waits, then looks for the account's cloud
 * file) and out, reports the overall score and shows the leaderboard and achievements.
 */
using GooglePlayGames;
using UnityEngine;

public partial class Game_Manager
{
	public class GPGManagerClass
	{
		public void Initialize()
		{
			PlayGamesPlatform.Activate();
		}

		public void SignIn(string value)
		{
			Instance.mWaitingForAuth = true;
			SigningInStatusPanel_Controller _panel = Instance.Controllers.SigningInStatusPanel;
			_panel.Activate();

			PlayGamesPlatform.Instance.Authenticate((bool success) => {
				if (success) {
					_panel.StartCoroutine(_panel.CheckIfCloudFileIsDownloaded());
				} else {
					_panel.Login_Failed();
				}
			});
		}

		public void SignOut()
		{
			PlayGamesPlatform.Instance.SignOut();

			Instance.Controllers._Options_Menu_Controller.googlePlayGamesBanningSign.SetActive(true);
			PlayerPrefs.SetInt("_googleAccountSignedIn", 0);
			PlayerPrefs.Save();
		}

		public void UpdateScoreLeaderboard()
		{
			long _score;
			if (Social.localUser.authenticated && long.TryParse(Data_Vault.Overall_Score, out _score)) {
				PlayGamesPlatform.Instance.ReportScore(_score, GPGSIds.leaderboard_score, (bool success) => Instance.DebugLog("GPGManager : \nScore reported : " + success));
			}
		}

		public void GooglePlayGames_ShowLeaderboard()
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_score);
		}

		public void GooglePlayGames_ShowAchievements()
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
	}
}
