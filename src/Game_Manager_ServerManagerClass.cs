// The game's client of its server. Every player-file job posts its form to Data_Vault.GetConnectionURL() + a path
// through ServerMessages_Panel_Controller.YieldALink_WithRetry (one request at a time) and copies the reply into
// Data_Vault; the device's link to its player file (ServerFileLinkDetailsClass) is kept in PlayerPrefs.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using GooglePlayGames;

public partial class Game_Manager
{
	public class ServerManagerClass
	{
		/// <summary>
		/// The member names of these enums go to the server as text through ToString(), so renaming
		/// a member changes the request the server receives.
		/// </summary>
		public enum FileOperation { AddFreeEgg, GetLatestRewardDetails, RegisterPlayRequest, LogInstallReferrer, RegisterFirebaseToken, LogDynamicLink, LogDeviceDetails, RateGame, LogRateAttempt }
		public enum LivesManOperation { BuyNextLife, BuyRemainingLives, LoseLife, AddLives }
		public enum ExtrasManOperation { Consume, Buy }
		public enum ExtrasManItem { TimeSlower, PathShower, TimeSlowers_Bundle_A, TimeSlowers_Bundle_B, TimeSlowers_Bundle_C, TimeSlowers_Bundle_D, PathShowers_Bundle_A, PathShowers_Bundle_B, PathShowers_Bundle_C, PathShowers_Bundle_D }

		// Every reply is the player file, with the reason when the server refused the move.
		[System.Serializable]
		class ServerReplyClass : PlayerData
		{
			/// <summary>
			/// Post logs a non-empty error, and shows it as a toast for linked requests;
			/// ClosePlayRequestV2 and VerifyPurchaseV2 count it as failure even when the reply
			/// carries the file.
			/// </summary>
			public string error;
		}

		/// <summary>
		/// This class only ever sets it to true, through FileReady.
		/// </summary>
		public bool isPlayerFileReady;

		/// <summary>
		/// PlayerPrefs key under which GetFileLink and SaveFileLink keep the link as JSON.
		/// </summary>
		const string fileLinkKey = "ServerFileLinkDetails";
		/// <summary>
		/// The server's time as it was at realtime serverDateTimeReceived; until a server time
		/// parses, this is the device's UTC time at construction, paired with 0.
		/// </summary>
		System.DateTime serverDateTime = System.DateTime.UtcNow;
		float serverDateTimeReceived;
		/// <summary>
		/// An offered Google file, held in memory by LoadGoogleFileV2 and saved only by
		/// ConfirmCloudLoadV2.
		/// </summary>
		ServerFileLinkDetailsClass cloudFileLink;
		/// <summary>
		/// Post's gate: while it is true, every other Post waits a frame at a time.
		/// </summary>
		bool _isRequestRunning;
		/// <summary>
		/// Shared by all callers and replaced by the next Post, so a caller reads them right after
		/// its own Post.
		/// </summary>
		string replyText;
		ServerReplyClass reply;

		// Sets internetConnectivity and returns, so the callers' no-internet loops decide what follows; a server that is
		// not "ON" or a newer game version keeps its message up (Exit / Update) and does not return.
		public IEnumerator GetServerDetails()
		{
			// A request of its own rather than Post, so it neither waits on nor holds
			// _isRequestRunning, and it sends no file link.
			using (UnityWebRequest _link = UnityWebRequest.Post(Data_Vault.GetConnectionURL() + "/server_details", new WWWForm()))
			{
				// A timeout shows up as _link.error, so a server slower than ten seconds counts as
				// no internet.
				_link.timeout = 10;
				yield return _link.SendWebRequest();

				serverDetailsClass _details = null;
				if (string.IsNullOrEmpty(_link.error))
				{
					try { _details = JsonUtility.FromJson<serverDetailsClass>(_link.downloadHandler.text); }
					catch (System.Exception _e) { Game_Manager.Instance.DebugLog("ServerManager : \nServer details error : " + _e.Message); }
				}
				else
				{
					Game_Manager.Instance.DebugLog("ServerManager : \nServer details link error : " + _link.error);
				}

				// _details stays null on a link error or a JSON exception, and either case reads
				// as no internet.
				Game_Manager.Instance.internetConnectivity = _details != null;
				if (_details != null)
				{
					// Copied before the two checks, so Data_Vault holds the message and versions
					// even while a message is up.
					CopyServerDetails(_details);
					ServerMessages_Panel_Controller _messages = Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller;
					if (_details.serverStatus != "ON") yield return _messages.ShowMessage(_details.serverMessage);
					// System.Version compares part by part: "1.10" is newer than "1.9", where a
					// string compare would say the opposite.
					if (new System.Version(_details.gameActiveVersion) > new System.Version(Game_Manager.Instance.GetVersionNumber())) yield return _messages.UpdateGameMessage("A new version of the game is available.\nPlease update to continue.");
				}
			}
		}

		public IEnumerator Initiate()
		{
			// With no saved link it returns at once and isPlayerFileReady stays false.
			if (IsThereALinkToAFileToLoad())
			{
				yield return LoadLinkedFile();
			}
		}

		/// <summary>
		/// Posted without a link, as there is no file yet; on success the reply's ID, Google flag
		/// and token become the saved link, so later linked Posts reach the new file.
		/// </summary>
		public IEnumerator CreateNewFileV2(string _destination, string _playerName)
		{
			WWWForm _form = new WWWForm();
			_form.AddField("PlayerName", _playerName);
			_form.AddField("Destination", _destination);
			_form.AddField("UniqueID", GetUniqueID());
			if (_destination == "Google")
			{
				// Null tokens go as empty strings, so AddField always gets a string.
				_form.AddField("IdToken", PlayGamesPlatform.Instance.GetIdToken() ?? string.Empty);
				_form.AddField("AuthCode", PlayGamesPlatform.Instance.GetServerAuthCode() ?? string.Empty);
			}
			yield return Game_Manager.Instance.StartCoroutine(Post("/create_file", _form, false));

			if (CopyReply())
			{
				SaveFileLink(reply.ID, reply.IsItGoogleFile, reply.AccessToken);
				FileReady();
			}
			// Cleared whether or not the file was made.
			Game_Manager.Instance._processingLoading = false;
		}

		public IEnumerator FileOperationsManagerV2(FileOperation _operation, string _json)
		{
			WWWForm _form = new WWWForm();
			_form.AddField("Operation", _operation.ToString());
			// A null _json is sent as an empty Data field.
			_form.AddField("Data", _json ?? string.Empty);
			yield return Game_Manager.Instance.StartCoroutine(Post("/file_operation", _form, true));
			// A refused operation still reaches Data_Vault when its reply carries the file's ID; a
			// reply without one leaves the vault as it was.
			CopyReply();
		}

		public IEnumerator LivesManagerV2(LivesManOperation _operation)
		{
			WWWForm _form = new WWWForm();
			_form.AddField("Operation", _operation.ToString());
			yield return Game_Manager.Instance.StartCoroutine(Post("/lives", _form, true));
			CopyReply();

			// Lives_Dialog refreshes nothing after a purchase.
			if (_operation == LivesManOperation.BuyNextLife || _operation == LivesManOperation.BuyRemainingLives)
			{
				Game_Manager.Instance.Controllers.LivesPanel.UpdateScreen();
				Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens();
			}
		}

		public IEnumerator ExtrasManagerV2(ExtrasManOperation _operation, ExtrasManItem _item)
		{
			WWWForm _form = new WWWForm();
			_form.AddField("Operation", _operation.ToString());
			_form.AddField("Item", _item.ToString());
			yield return Game_Manager.Instance.StartCoroutine(Post("/extras", _form, true));
			CopyReply();

			// Refreshed after both Consume and Buy, whether or not the reply was copied.
			Game_Manager.Instance.Controllers.ExtrasMenu.UpdateDisplayes();
			Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens();
		}

		public IEnumerator GetRankingsV2()
		{
			yield return Game_Manager.Instance.StartCoroutine(Post("/rankings", new WWWForm(), true));
			// Needs both a file ID and a Rankings object; the lists are then replaced whole, and a
			// missing list becomes an empty one through CopyList.
			if (CopyReply() && reply.Rankings != null)
			{
				Data_Vault.Rankings.Local = CopyList<DataVault_RankingUnitClass>(reply.Rankings.Local);
				Data_Vault.Rankings.Worldwide = CopyList<DataVault_RankingUnitClass>(reply.Rankings.Worldwide);
				if (reply.Rankings.Player != null)
				{
					// FirstUnit keeps only the first entry, or a blank unit when the list is empty
					// or missing.
					Data_Vault.Rankings.Player.Local = FirstUnit(reply.Rankings.Player.Local);
					Data_Vault.Rankings.Player.Worldwide = FirstUnit(reply.Rankings.Player.Worldwide);
				}
			}
		}

		// The server derives the chapter and its price (free once the wait is over).
		public IEnumerator UnlockChapterV2()
		{
			yield return Game_Manager.Instance.StartCoroutine(Post("/unlock_chapter", new WWWForm(), true));
			CopyReply();
			Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens();
		}

		// Finds the device's own (not Google) file by its unique id and links to it.
		public IEnumerator SearchTempFileV2()
		{
			WWWForm _form = new WWWForm();
			_form.AddField("UniqueID", GetUniqueID());
			yield return Game_Manager.Instance.StartCoroutine(Post("/search_temp_file", _form, false));

			if (CopyReply())
			{
				// As in CreateNewFileV2, the found file's ID and token become the saved link
				// before it is marked ready.
				SaveFileLink(reply.ID, reply.IsItGoogleFile, reply.AccessToken);
				FileReady();
			}
		}

		// Offers the file bound to the signed-in Google account, or a new Google file when there is none.
		public IEnumerator LoadGoogleFileV2()
		{
			// Cleared below on the same-file branch, or later by ConfirmCloudLoadV2 once the
			// player confirms.
			Game_Manager.Instance._processingLoading = true;

			WWWForm _form = new WWWForm();
			_form.AddField("IdToken", PlayGamesPlatform.Instance.GetIdToken() ?? string.Empty);
			_form.AddField("AuthCode", PlayGamesPlatform.Instance.GetServerAuthCode() ?? string.Empty);
			yield return Game_Manager.Instance.StartCoroutine(Post("/google_file", _form, false));

			// Reads reply directly rather than through CopyReply, so nothing reaches Data_Vault
			// until the player decides.
			if (reply == null || string.IsNullOrEmpty(reply.ID))
			{
				Game_Manager.Instance.Controllers.NewUserPanel.Activate_ToGoogle();
			}
			else if (reply.ID == GetFileLink().ID)
			{
				CopyReply();
				FileReady();
				Game_Manager.Instance._processingLoading = false;
			}
			else
			{
				// Kept in memory only, so declining leaves the saved link unchanged; the panel
				// receives the raw reply text.
				cloudFileLink = new ServerFileLinkDetailsClass { ID = reply.ID, IsItGoogleFile = "1", AccessToken = reply.AccessToken };
				Game_Manager.Instance.Controllers.ConfirmCloudLoadPanel.Activate(replyText);
			}
		}

		public IEnumerator ConfirmCloudLoadV2()
		{
			// With no pending link it only clears _processingLoading.
			if (cloudFileLink != null)
			{
				SaveFileLink(cloudFileLink.ID, cloudFileLink.IsItGoogleFile, cloudFileLink.AccessToken);
				// Cleared before loading, so a second confirmation does nothing.
				cloudFileLink = null;
				yield return LoadLinkedFile();
			}
			Game_Manager.Instance._processingLoading = false;
		}

		// The server scores the play registered by RegisterPlayRequest from the time left; the new overall score goes to the leaderboard.
		public IEnumerator ClosePlayRequestV2()
		{
			WWWForm _form = new WWWForm();
			// Without a live Level_Controller the form carries only the link's ID and token.
			if (Level_Controller.Instance != null)
			{
				_form.AddField("LevelNum", Level_Controller.Instance.ActiveLevelNumber);
				// The cast truncates, so 12.8 seconds left is sent as 12.
				_form.AddField("RemainingSeconds", (int)Level_Controller.Instance.RemainingMatchTime.TotalSeconds);
			}
			yield return Game_Manager.Instance.StartCoroutine(Post("/close_play", _form, true));
			if (CopyReply() && string.IsNullOrEmpty(reply.error))
			{
				Game_Manager.Instance.GPGManager.UpdateScoreLeaderboard();
			}
		}

		// ---------- Store purchases: the server verifies the receipt's signed data and credits the product once ----------
		public bool purchaseVerified;

		/// <summary>
		/// purchaseVerified keeps the previous call's value until this reply arrives, so read it
		/// only after yielding on this coroutine; it is true only for a reply with a file ID and no
		/// error.
		/// </summary>
		public IEnumerator VerifyPurchaseV2(string _json, string _signature)
		{
			WWWForm _form = new WWWForm();
			_form.AddField("Json", _json ?? string.Empty);
			_form.AddField("Signature", _signature ?? string.Empty);
			yield return Game_Manager.Instance.StartCoroutine(Post("/verify_purchase", _form, true));
			purchaseVerified = CopyReply() && string.IsNullOrEmpty(reply.error);
		}

		public System.DateTime LiveDateTime()
		{
			// For example, server time 12:00:00 received at realtime 30 s gives 12:01:05 at
			// realtime 95 s; realtime keeps running while the game is paused.
			return serverDateTime.AddSeconds(Time.realtimeSinceStartup - serverDateTimeReceived);
		}

		public string GetUniqueID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		public bool IsItADeveloper()
		{
			// An exact string match against the list copied in CopyServerDetails.
			return Data_Vault.ServerDetails.developers.Contains(GetUniqueID());
		}

		public bool IsThereALinkToAFileToLoad()
		{
			// GetFileLink gives an empty link when nothing readable is stored, so this is false
			// then.
			return !string.IsNullOrEmpty(GetFileLink().ID);
		}

		// ---------- Requests ----------
		IEnumerator LoadLinkedFile()
		{
			WWWForm _form = new WWWForm();
			_form.AddField("UniqueID", GetUniqueID());
			// Sends the device id as well as the saved ID and token that Post adds.
			yield return Game_Manager.Instance.StartCoroutine(Post("/load_file", _form, true));
			if (CopyReply())
			{
				FileReady();
			}
		}

		// Runs on Game_Manager, so it ends (and frees the next request) even when its caller's object goes.
		IEnumerator Post(string _path, WWWForm _form, bool _withLink)
		{
			while (_isRequestRunning)
			{
				yield return null;
			}
			_isRequestRunning = true;

			// The link is read after the wait, so a link saved by a request that ran first is the
			// one sent.
			if (_withLink)
			{
				ServerFileLinkDetailsClass _link = GetFileLink();
				_form.AddField("ID", _link.ID ?? string.Empty);
				_form.AddField("AccessToken", _link.AccessToken ?? string.Empty);
			}

			ServerMessages_Panel_Controller _transport = Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller;
			yield return _transport.YieldALink_WithRetry(Data_Vault.GetConnectionURL() + _path, _form);
			// The transport keeps its reply in a field, so it is read before anything else can use
			// the transport.
			replyText = _transport.yieldALinkResponse;

			// Cleared first, so a failed parse leaves null and not the previous request's reply,
			// which CopyReply would otherwise copy again.
			reply = null;
			try { reply = JsonUtility.FromJson<ServerReplyClass>(replyText); }
			catch (System.Exception _e) { Game_Manager.Instance.DebugLog("ServerManager : \n" + _path + " reply error : " + _e.Message); }

			if (reply != null && !string.IsNullOrEmpty(reply.error))
			{
				Game_Manager.Instance.DebugLog("ServerManager : \n" + _path + " refused : " + reply.error);
				// Requests without a link (create, search, Google) only log the refusal.
				if (_withLink)
				{
					Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(reply.error);
				}
			}

			// Post's one exit after taking the gate; the try/catch around the parse keeps an
			// exception from skipping it and blocking every later request.
			_isRequestRunning = false;
		}

		ServerFileLinkDetailsClass GetFileLink()
		{
			ServerFileLinkDetailsClass _link = null;
			if (PlayerPrefs.HasKey(fileLinkKey))
			{
				try { _link = JsonUtility.FromJson<ServerFileLinkDetailsClass>(PlayerPrefs.GetString(fileLinkKey)); }
				catch (System.Exception _e) { Game_Manager.Instance.DebugLog("ServerManager : \nFile link error : " + _e.Message); }
			}
			// Never null: a missing key or unreadable JSON gives an empty link, whose null fields
			// Post sends as empty strings.
			return _link ?? new ServerFileLinkDetailsClass();
		}

		void SaveFileLink(string _id, string _isItGoogleFile, string _accessToken)
		{
			ServerFileLinkDetailsClass _link = new ServerFileLinkDetailsClass { ID = _id, IsItGoogleFile = _isItGoogleFile, AccessToken = _accessToken };
			PlayerPrefs.SetString(fileLinkKey, JsonUtility.ToJson(_link));
			// Written now rather than at quit, so the link survives an abrupt exit.
			PlayerPrefs.Save();
		}

		// Nothing else shows the loaded file's lives, power-ups, diamonds and score.
		void FileReady()
		{
			Game_Manager.Instance.FileLoaded = true;
			isPlayerFileReady = true;
			Game_Manager.Instance.Controllers.LivesPanel.UpdateScreen();
			Game_Manager.Instance.Controllers.ScorePanel.Update_Overall_Score();
			Game_Manager.Instance.Controllers.ExtrasMenu.UpdateDisplayes();
			Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens();
		}

		// ---------- Copy into Data_Vault (null values leave the vault's value as it is) ----------
		bool CopyReply()
		{
			// A reply with an ID is copied even when it also carries an error.
			if (reply == null || string.IsNullOrEmpty(reply.ID))
			{
				return false;
			}

			// Data_Vault's members are static, so the target is null; reflection ignores the
			// target for static members.
			CopyFields(reply, typeof(Data_Vault), null);
			// Each part is copied only when the reply holds it, since CopyFields returns on null.
			CopyFields(reply.Extras, typeof(ExtrasClass), Data_Vault.Extras);
			CopyFields(reply.TempLevel, typeof(DataVault_TempLevelClass), Data_Vault.TempLevel);
			CopyFields(reply.ReturnLevel, typeof(DataVault_ReturnLevelClass), Data_Vault.ReturnLevel);
			CopyFields(reply.Constants, typeof(ConstantsClass), Data_Vault.Constants);
			CopyFields(reply.latestRewardDetails, typeof(latestRewardDetailsClass), Data_Vault.latestRewardDetails);
			if (reply.FileLog != null)
			{
				CopyFields(reply.FileLog, typeof(FileLogClass), Data_Vault.FileLog);
				CopyFields(reply.FileLog.RateGame, typeof(RateGameClass), Data_Vault.FileLog.RateGame);
			}
			if (reply.LevelDetails != null && reply.LevelDetails.Level != null)
			{
				// An empty vault list is prepared first; then only the shorter of the two lists is
				// copied, so 12 reply levels against 50 prepared update levels 0 to 11 and leave
				// the rest.
				if (Data_Vault.LevelDetails.Level.Count == 0)
				{
					Data_Vault.LevelDetails.PrepareList();
				}
				for (int i = 0; i < reply.LevelDetails.Level.Count && i < Data_Vault.LevelDetails.Level.Count; i++)
				{
					CopyFields(reply.LevelDetails.Level[i], typeof(DataVault_LevelClass), Data_Vault.LevelDetails.Level[i]);
				}
			}
			return true;
		}

		void CopyServerDetails(serverDetailsClass _details)
		{
			CopyFields(_details, typeof(ServerDetailsClass), Data_Vault.ServerDetails);
			if (_details.HelpTag != null)
			{
				// Assigned as a whole object, not field by field.
				Data_Vault.HelpTag = _details.HelpTag;
			}

			System.DateTime _serverDateTime;
			// On a failed parse the previous server time and its realtime stay in use.
			if (System.DateTime.TryParse(_details.serverDateTime, out _serverDateTime))
			{
				serverDateTime = _serverDateTime;
				serverDateTimeReceived = Time.realtimeSinceStartup;
			}

			if (_details.assetBundles != null)
			{
				Data_Vault.ServerDetails.assetBundles.Url = _details.assetBundles.Url;
				Data_Vault.ServerDetails.assetBundles.StartAssets = CopyList<assetBundles_AssetsClass>(_details.assetBundles.StartAssets);
				Data_Vault.ServerDetails.assetBundles.Assets = CopyList<assetBundles_AssetsClass>(_details.assetBundles.Assets);
			}
			if (_details.developers != null)
			{
				Data_Vault.ServerDetails.developers = new List<string>(_details.developers);
			}
			if (_details.ironSource != null)
			{
				Data_Vault.ServerDetails.ironSource.appKey = _details.ironSource.appKey;
				// The vault keeps its ad units when the reply has none.
				if (_details.ironSource.adUnits != null) Data_Vault.ServerDetails.ironSource.adUnits = new List<string>(_details.ironSource.adUnits);
			}
			if (_details.appodeal != null)
			{
				Data_Vault.ServerDetails.appodeal.appKey = _details.appodeal.appKey;
			}
		}

		// Copies each public string field of _from into the same-named string property (or field) of _to.
		static void CopyFields(object _from, System.Type _toType, object _to)
		{
			if (_from == null)
			{
				return;
			}
			// GetFields() also returns inherited public fields, so ServerReplyClass brings
			// PlayerData's; non-string values, including nested objects and lists, are skipped, as
			// are null strings, so a field the reply lacks keeps its old value.
			foreach (FieldInfo _field in _from.GetType().GetFields())
			{
				string _value = _field.GetValue(_from) as string;
				if (_value == null)
				{
					continue;
				}
				PropertyInfo _property = _toType.GetProperty(_field.Name);
				FieldInfo _target = _toType.GetField(_field.Name);
				// A writable string property wins over a field of the same name; a read-only one
				// falls through to the field.
				if (_property != null && _property.PropertyType == typeof(string) && _property.CanWrite)
				{
					_property.SetValue(_to, _value);
				}
				else if (_target != null && _target.FieldType == typeof(string))
				{
					_target.SetValue(_to, _value);
				}
			}
		}

		/// <summary>
		/// Each item becomes a new T holding only its string fields; a null source gives an empty
		/// list, never null.
		/// </summary>
		static List<T> CopyList<T>(IEnumerable _from) where T : new()
		{
			List<T> _list = new List<T>();
			if (_from != null)
			{
				foreach (object _item in _from)
				{
					T _copy = new T();
					CopyFields(_item, typeof(T), _copy);
					_list.Add(_copy);
				}
			}
			return _list;
		}

		static DataVault_RankingUnitClass FirstUnit(IEnumerable _from)
		{
			List<DataVault_RankingUnitClass> _units = CopyList<DataVault_RankingUnitClass>(_from);
			return _units.Count > 0 ? _units[0] : new DataVault_RankingUnitClass();
		}
	}
}
