/*
 * Firebase: fetches the remote config (the server's URL is set before remoteConfigFetchCompleted turns
 * true), keeps the messaging token and a received dynamic link in Data_Vault, and sends the analytics
 * events and screen names of the panels.
 */
using System.Collections;
using Firebase.Analytics;
using Firebase.DynamicLinks;
using Firebase.Messaging;
using Firebase.RemoteConfig;

public partial class Game_Manager
{
	public class FirebaseManagerClass
	{
		public bool remoteConfigFetchCompleted;

		public void Start()
		{
			DynamicLinks.DynamicLinkReceived += (sender, args) => Data_Vault.FirebaseDynamicLink = args.ReceivedDynamicLink.Url.OriginalString;
			Instance.StartCoroutine(Initialize());
		}

		IEnumerator Initialize()
		{
			var _fetch = FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync();
			while (!_fetch.IsCompleted) yield return null;

			string _serverURL = _fetch.IsFaulted ? "" : FirebaseRemoteConfig.DefaultInstance.GetValue("ServerURL").StringValue;
			if (!string.IsNullOrEmpty(_serverURL))
			{
				Data_Vault.Constants.ServerURL = _serverURL;
				remoteConfigFetchCompleted = true;
			}
			else
			{
				Instance.DebugLog("FirebaseManager : \nRemote config fetch failed.");
			}

			var _token = FirebaseMessaging.GetTokenAsync();
			while (!_token.IsCompleted) yield return null;
			if (!_token.IsFaulted) Data_Vault.FirebaseToken = _token.Result;
		}

		public void LogEvent(string name)
		{
			FirebaseAnalytics.LogEvent(name);
		}

		public void LogEvent(string name, Parameter[] parameters)
		{
			FirebaseAnalytics.LogEvent(name, parameters);
		}

		public void SetScreenName(string screenName)
		{
			FirebaseAnalytics.SetCurrentScreen(screenName, null);
		}
	}
}
