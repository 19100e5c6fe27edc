// PLACEHOLDER written by the lead so the build compiles; the analytics issue replaces this file.
using Firebase.Analytics;

public partial class Game_Manager
{
	public class FirebaseManagerClass
	{
		public bool remoteConfigFetchCompleted;
		public void Start() { }
		public void LogEvent(string name) { }
		public void LogEvent(string name, Parameter[] parameters) { }
		public void SetScreenName(string screenName) { }
	}
}
