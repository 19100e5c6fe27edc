// PLACEHOLDER written by the lead so the build compiles; the sign-in issue replaces this file.
public partial class Game_Manager
{
	public class GPGManagerClass
	{
		public void Initialize() { }
		public void SignIn(string value) { }
		public void SignOut() { }
		public void UpdateScoreLeaderboard() { }
		public void GooglePlayGames_ShowLeaderboard() { }
		public void GooglePlayGames_ShowAchievements() { }
	}
}
