/*
 * The game's start: the singleton that every script reaches as Game_Manager.Instance. It sets Instance
 * before any other Awake, outlives scene loads, holds the panels that register themselves in
 * Controllers, the open dialogs, the shared flags, clips and mixer groups, and the sub-managers
 * (server, ads, purchases, analytics, sign-in, timers, sounds).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[DefaultExecutionOrder(-1000)]
public partial class Game_Manager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The class's DefaultExecutionOrder(-1000) runs that Awake before the other
	/// scripts' Awake, so the panels' RegisterPanel calls find Instance ready.
	/// </summary>
	public static Game_Manager Instance;

	[Serializable]
	public class ControllersClass
	{
		public Loading_Panel_Controller LoadingPanel;
		public toastMessages_Panel_Controller _toastMessages_Panel_Controller;
		public RedirectToStorePanel_Controller RedirectToStorePanel;
		public Verifing_Panel_Controller _Verifing_Panel_Controller;
		public FastForwardingButtons_Controller FastForwardingButtonsPanel;
		public Extras_Purchase_Controller ExtrasPurchasePanel;
		public LivesPanel_Controller LivesPanel;
		public floatingDownloader_Panel_Controller floatingDownloaderPanel;
		public ServerMessages_Panel_Controller _ServerMessages_Panel_Controller;
		public ExtrasMenu_Controller ExtrasMenu;
		public GameCanvas_Controller GameCanvas;
		public Lives_Dialog_Controller _Lives_Dialog_Controller;
		public Store_Panel_Controller StorePanel;
		public ScorePanel_Controller ScorePanel;
		public NewUser_Panel_Controller NewUserPanel;
		public ConfirmBundlesDownload_Controller ConfirmBundlesDownloadPanel;
		public RateGame_Panel_Controller _RateGame_Panel_Controller;
		public Ranking_Panel_Controller _Ranking_Panel_Controller;
		public PlayerInformation_Panel_Controller _PlayerInformation_Panel_Controller;
		public SupportPanel_Controller SupportPanel;
		public CreditPanel_Controller CreditPanel;
		public LevelTitelPanel_Controller LevelTitelPanel;
		public Options_Menu_Controller _Options_Menu_Controller;
		public ChapterLock_ConfirmPurchase_Controller _ChapterLock_ConfirmPurchase_Controller;
		public ChapterLockPanel_Controller ChapterLockPanel;
		public LevelSelect_Panel_Controller LevelSelectPanel;
		public WelcomePanel_Controller WelcomePanel;
		public StartupGuide_Controller StartupGuide;
		public StartGamePanel_Controller StartGamePanel;
		public Preparation_Controller PreparationController;
		public PausePanel_Controller PausePanel;
		public Mouse_Controller_Moving_Cam Mouse;
		public Winning_Panel_Controller _Winning_Panel_Controller;
		public NoInternet_Panel_Controller _NoInternet_Panel_Controller;
		public ActivePanelCloser_Controller _ActivePanelCloser_Controller;
		public TimerPanel_Controller TimerPanel;
		public SigningInStatusPanel_Controller SigningInStatusPanel;
		public ProcessingPurchase_PanelController ProcessingPurchasePanel;
		public PopUp_Panel_Controller PopupPanel;
		public ConfirmCloudLoadPanel_Controller ConfirmCloudLoadPanel;
		public GameOver_Panel_Controller _GameOver_Panel_Controller;
		public DiamondsPanel_Controller DiamondsPanel;
		public FairyHelp_Controller FairyHelp;
		public UI_standAlonePanel_Controller ExitGamePanel;
		public DebugPanel_Controller DebugPanel;
		public Dowloader_Panel_Controller _Dowloader_Panel_Controller;
	}

	[Serializable]
	public class Registered_GameObjectsClass
	{
		public GameObject _Latest_ChapterLock;
	}

	/// <summary>
	/// Each field stays null until that panel's Awake has run and registered it, so reaching a
	/// panel before its scene has loaded gives null.
	/// </summary>
	public ControllersClass Controllers = new ControllersClass();
	public Registered_GameObjectsClass Registered_GameObjects = new Registered_GameObjectsClass();
	/// <summary>
	/// Used as a stack: the newest open dialog is last, and Invoke_Return closes that one. The same
	/// dialog may be listed more than once.
	/// </summary>
	public List<GameObject> ActiveDialogsList = new List<GameObject>();

	public ServerManagerClass ServerManager = new ServerManagerClass();
	public AdsManagerClass AdsManager = new AdsManagerClass();
	public APPODEALManagerClass APPODEALManager = new APPODEALManagerClass();
	public IAP_ManagerClass IAP_Manager = new IAP_ManagerClass();
	public GPGManagerClass GPGManager = new GPGManagerClass();
	public FirebaseManagerClass FirebaseManager = new FirebaseManagerClass();
	public Timer_ManagerClass _Timer_Manager = new Timer_ManagerClass();
	public Sound_ManagerClass _Sound_Manager = new Sound_ManagerClass();
	public CommonMethodsClass CommonMethods = new CommonMethodsClass();

	[Header("Flags")]
	public bool isReadyToSpawnAnEgg = true;
	public bool _gameStarted;
	public bool startupGuideSwitch;
	public bool welcomePanelActivated;
	public bool levelPlayStarted;
	public bool FileLoaded;
	public bool internetConnectivity;
	public bool mWaitingForAuth;
	public bool _google_waitingForPurchase;
	public bool _processingLoading;
	bool _isDragging;

	[Header("World Map")]
	public Transform Latest_LevelSelect_ButtonTransform;
	public Transform PreLatest_LevelSelect_ButtonTransform;
	public Transform Latest_ChapterLock_Transform;

	[Header("Sounds")]
	public AudioMixer masterMixer;
	public AudioMixerGroup musicGroup;
	public AudioMixerGroup sfxGroup;
	public AudioClip loadGameMusic;
	public AudioClip AirBlower_Clip;
	public AudioClip CircleRotator_Clip;
	public AudioClip CrasherOpen_Clip;
	public AudioClip CrasherClose_Clip;
	public AudioClip FluidDrip_Clip;
	public List<AudioClip> soundClips = new List<AudioClip>();
	public List<AudioClip> levelSoundClips = new List<AudioClip>();

	void Awake()
	{
		// A second Game_Manager, such as one in a scene loaded again, destroys its whole object
		// and returns before subscribing. So Scene_Loaded is registered only once, and Instance
		// keeps pointing at the first.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		// Survives scene loads, so Instance stays valid across every scene change.
		DontDestroyOnLoad(gameObject);
		_Sound_Manager.Load_Toggles();
		SceneManager.sceneLoaded += Scene_Loaded;
	}

	// A level loads ready to spawn its egg (the wait after a broken egg dies with the scene it ran in). The world map
	// opens on the start panel until the game is started, and on the startup guide after a new player.
	void Scene_Loaded(Scene scene, LoadSceneMode mode)
	{
		if (Level_Controller.Instance != null) Level_Controller.Instance.Enable_Ready_To_Spawn();
		if (scene.name != "World_Map") return;
		Controllers.StartGamePanel.Activate();
		if (startupGuideSwitch) Controllers.StartupGuide.Activate();
	}

	// Back in the game after being away: the connection is checked again (the no-internet panel waits for Retry).
	void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus || !_gameStarted) return;
		internetConnectivity = false;
		StartCoroutine(Controllers._NoInternet_Panel_Controller.RunCheck());
	}

	public GameObject getChildGameObject(GameObject fromGameObject, string withName)
	{
		// GetComponentsInChildren with true includes inactive objects, so a hidden panel's
		// "Content" is still found. The search is depth-first, returns the first match, skips
		// fromGameObject itself, and gives null when no descendant has the name.
		foreach (Transform t in fromGameObject.GetComponentsInChildren<Transform>(true))
		{
			if (t.gameObject != fromGameObject && t.gameObject.name == withName) return t.gameObject;
		}
		return null;
	}

	public void DebugLog(string message)
	{
		Debug.Log(message);
		if (Controllers.DebugPanel != null) Controllers.DebugPanel.Log(message);
	}

	public bool IsPointerOverUIObject()
	{
		// Without an EventSystem nothing counts as UI. The call with no argument checks the mouse
		// pointer, and each touch is then checked by its fingerId, since touches need their own
		// pointer id.
		if (EventSystem.current == null) return false;
		if (EventSystem.current.IsPointerOverGameObject()) return true;
		foreach (Touch touch in Input.touches)
		{
			if (EventSystem.current.IsPointerOverGameObject(touch.fingerId)) return true;
		}
		return false;
	}

	public bool UI_Object_Detection()
	{
		return IsPointerOverUIObject();
	}

	public void Update_Dragging_State(bool state) { _isDragging = state; }
	public bool Get_Dragging_State() { return _isDragging; }

	/// <summary>
	/// GetInt returns 0 for a missing key, so this is true until Change_First_Launch_State writes
	/// 1.
	/// </summary>
	public bool First_Launch_Check() { return PlayerPrefs.GetInt("_firstLaunchDone") == 0; }
	public void Change_First_Launch_State() { PlayerPrefs.SetInt("_firstLaunchDone", 1); PlayerPrefs.Save(); }

	public void Add_To_Active_Dialogs(GameObject dialog, float timeScale)
	{
		// Appends without checking, so opening a dialog twice lists it twice.
		ActiveDialogsList.Add(dialog);
	}

	public void Remove_From_Dialogs(GameObject dialog, float timeScale)
	{
		// LastIndexOf removes only the newest entry of this dialog and leaves older duplicates in
		// place. A dialog that is not in the list is ignored.
		int index = ActiveDialogsList.LastIndexOf(dialog);
		if (index >= 0) ActiveDialogsList.RemoveAt(index);
	}

	// The back action: closes the dialog opened last, through the Close_Panel of the panel that owns it.
	public void Invoke_Return()
	{
		if (ActiveDialogsList.Count == 0) return;
		GameObject top = ActiveDialogsList[ActiveDialogsList.Count - 1];
		// Walks from the top dialog up through its parents. When the listed object is a panel's
		// "Content" child, which has no Close_Panel, the walk reaches the panel controller above
		// it. That panel's own closing then runs, such as FairyHelp resetting _isRunning and
		// showing its icon.
		for (Transform t = top.transform; t != null; t = t.parent)
		{
			foreach (MonoBehaviour owner in t.GetComponents<MonoBehaviour>())
			{
				// GetMethod with Type.EmptyTypes finds only a public parameterless Close_Panel.
				// The first such component on the nearest object wins.
				if (owner.GetType().GetMethod("Close_Panel", Type.EmptyTypes) != null)
				{
					owner.SendMessage("Close_Panel");
					return;
				}
			}
		}
		// When no owner has Close_Panel, the dialog is unloaded directly, which needs an
		// animations controller on the top object.
		top.GetComponent<UI_Panel_Animations_Controller>().UnLoadPanel();
	}

	/// <summary>
	/// A fixed count, not derived from scenes or server data.
	/// </summary>
	public int TotalLevels() { return 50; }
	public string GetVersionNumber() { return Application.version; }
	public void QuitGame() { Application.Quit(); }

	public static string humanReadableSize(int bytes)
	{
		string[] units = { "B", "KB", "MB", "GB" };
		double size = bytes;
		int unit = 0;
		// Divides by 1024 until the value is below 1024 or GB is reached; an int is at most about
		// 2 GB, so GB is the top unit needed. For example, 1536 gives 1.5 KB, 1023 stays 1023 B
		// and 3145728 gives 3 MB.
		while (size >= 1024 && unit < units.Length - 1) { size /= 1024; unit++; }
		// Bytes are shown as whole numbers, and larger units keep at most one decimal.
		// InvariantCulture makes the decimal mark a dot in every locale.
		return size.ToString(unit == 0 ? "0" : "0.#", System.Globalization.CultureInfo.InvariantCulture) + " " + units[unit];
	}

	public static string GetMD5HashFromFile(string fileName)
	{
		using (var md5 = MD5.Create())
		using (var stream = File.OpenRead(fileName))
		{
			// The 16 hash bytes become 32 lowercase hex digits: BitConverter gives "9E-10-...",
			// then the dashes are removed and the letters lowered. File.OpenRead throws if the
			// file is missing, and the using blocks dispose of both the hasher and the stream.
			return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
		}
	}
}
