/*
 * Runs at startup. After fetching server details, it checks for a cached asset bundle and, if the
 * bundle is missing, asks through a Yes/No dialog whether to download it. An existing bundle or a
 * successful download calls RunDummyActivity, which launches an Android activity and sets a static
 * flag. When the app regains focus after that, OnApplicationFocus loads the Preparation scene
 * asynchronously while a slider shows progress. A failed download calls AssetBundleCheck again, so
 * the question is asked once more. The expansion-file methods use the same dialog, changing which
 * of the four buttons are visible for each outcome.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Diagnostics;


/// <summary>
/// 
/// check obb at startup and ask if user wants to download files (placed on scene prep. as dialog box)
/// 
/// </summary>


public class OBBChecker_PanelController : MonoBehaviour {

	string expPath;
	bool downloadStarted = false;
	string logtxt;
	public GameObject Yes_Button, No_Button, OK_Button, Quite_Button;
	public Text Message;

    public Text initializingMessage;
    public GameObject loadingPanel;
    public Slider loadingSlider;

    float Master_TimeScale;
    UI_Panel_Animations_Controller _Animations_Controller;
	bool _isAnimation_Controller_Added = false;
    GameObject _content;
	// ======================================


	string mainPath, patchPath;
    void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
	    // Hidden until Yes is pressed, when it stays up while the download starts.
	    initializingMessage.gameObject.SetActive(false);
    }

    void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!_Animations_Controller) {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }

	/// <summary>
	/// Start runs as a coroutine, so the bundle check waits until the server details have been
	/// fetched.
	/// </summary>
	IEnumerator Start ()
	{
        yield return StartCoroutine(Game_Manager.Instance.ServerManager.GetServerDetails());
        AssetBundleCheck();
		yield return null;
	}

	void AssetBundleCheck()
	{
		string url = "http://203.0.113.10/TheEgg/Files/prep_and_worldmap.unityassetbundle";
		// DownloadData passes this same URL and version, so the two places must be kept in step.
		int version = 1;
		
		// A non-null bundle means it is already available, so the flow moves straight on.
		// Otherwise only Yes and No are shown.
		if(AssetBundleManager_Low_APIs.getAssetBundle( url, version ) != null) {
			RunDummyActivity();
		}
		else {
			Yes_Button.SetActive(true);
			No_Button.SetActive(true);
			Quite_Button.SetActive (false);
			OK_Button.SetActive(false);
			Game_Manager.Instance.DebugLog("Some data is missing. Download now !");
			Message.text =  "Some data is missing. Download now !";
            Activate_Panel();
		}
		
	}

    IEnumerator DownloadAssetBundle(string url, int version)
    {
		// A failed download waits for a retry: Yes to the question asked again goes on with it.
		if(AssetBundleManager_Low_APIs.waitingForRetry) {
		    AssetBundleManager_Low_APIs.RetryDownloadCurrentBundle();
		}
		else {
		    // The download runs on Game_Manager, so it is tied to that object's lifetime rather
		    // than this panel's.
		    Game_Manager.Instance.StartCoroutine(AssetBundleManager_Low_APIs.downloadAssetBundle(new List<string> { url }, new List<string> { url }, new List<int> { version }));
		}
		// The wait lasts while a download runs and has not paused for retry. A pause also ends the
		// wait; the bundle is then null and the question is asked again.
		yield return new WaitWhile(() => AssetBundleManager_Low_APIs._isDownloadRunning && !AssetBundleManager_Low_APIs.waitingForRetry);
		AssetBundle bundle = AssetBundleManager_Low_APIs.getAssetBundle(url, version);

		if(bundle != null) {
		    Game_Manager.Instance.DebugLog("Download Success.... ");
		}
		else {
		    Game_Manager.Instance.DebugLog("Download error please retry");
		    // Stops here, so RunDummyActivity is not reached until a later attempt succeeds.
		    AssetBundleCheck();
		    yield break;
		}

		// Logs each scene path in the bundle. GetAllScenePaths is called again on every pass.
		for(int i=0 ; i<bundle.GetAllScenePaths().Length; i++){
		    Game_Manager.Instance.DebugLog(string.Format("scenePath [{0}] = {1}", i, bundle.GetAllScenePaths()[i]));
		}

		RunDummyActivity();
		yield return null;
    }

	
	void Check_OBB()
	{
		// Off Android only the quit button is shown, leaving the player no way forward.
		if(GooglePlayDownloader.RunningOnAndroid() == false) {
			Yes_Button.SetActive(false);
			No_Button.SetActive(false);
			Quite_Button.SetActive(true);
			OK_Button.SetActive(false);
			Message.text =  "Use GooglePlayDownloader only on Android device!";
            Activate_Panel();
			return;
		}
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		
		Game_Manager.Instance.DebugLog("expPath = " + expPath);
		
		// A null expansion path is treated as unavailable storage and ends in the same quit-only
		// dialog.
		if(expPath == null) {
			Yes_Button.SetActive(false);
			No_Button.SetActive(false);
			Quite_Button.SetActive(true);
			OK_Button.SetActive(false);
			Message.text =  "External storage is not available!";
            Activate_Panel();
		}
		else {
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			
			// Patch optional, we only check if main path is valid:
			Game_Manager.Instance.DebugLog("mainPath = " + mainPath);
			
			// Only the main path decides the outcome: null asks to download, and anything else
			// goes on.
			if(mainPath == null) {
				Yes_Button.SetActive(true);
				No_Button.SetActive(true);
				Quite_Button.SetActive (false);
				OK_Button.SetActive(false);
				Game_Manager.Instance.DebugLog("Some data is missing. Download now !");
				Message.text =  "Some data is missing. Download now !";
                Activate_Panel();
			}
			else {
			    Game_Manager.Instance.DebugLog("at this point - obb should be fine - trying to load next scene");
                // Loads build index 1 directly, without RunDummyActivity or the focus-driven
                // Preparation load.
                SceneManager.LoadScene(1);
			}
		}
	}

    void Activate_Panel()
    {
		// Adds the animations controller here if it has not been added yet.
		if(!_isAnimation_Controller_Added) {
			Add_Animation_Controller();
		}
        _Animations_Controller.LoadPanel();
    }

	public void Yes_Action()
	{
        // Ignored until the panel has finished loading, so early taps do nothing.
        if(!_Animations_Controller.isLoaded) {
            return;
        }

        initializingMessage.gameObject.SetActive(true);

        Close_Panel();
        // DownloadData runs one second later. Invoke finds the method by its string name, so
        // renaming DownloadData silently breaks this call.
        Invoke("DownloadData", 1f);
	}

    void DownloadData()
    {
        Game_Manager.Instance.StartCoroutine(DownloadAssetBundle("http://203.0.113.10/TheEgg/Files/prep_and_worldmap.unityassetbundle", 1));
    }

	public void No_Action()
	{
        if(!_Animations_Controller.isLoaded) {
            return;
        }
        Quit_Action();
    }
		
	public void OK_Action()
	{
        if(!_Animations_Controller.isLoaded) {
            return;
        }
		Close_Panel();
    }
		
	public void Quit_Action()
	{
        if(!_Animations_Controller.isLoaded) {
            return;
        }

        // Off the Windows player and outside the editor, the process is killed outright.
        // Application.Quit is used only on Windows and in the editor, where Unity ignores it.
        if(Application.platform != RuntimePlatform.WindowsPlayer && !Application.isEditor) {
		    Process.GetCurrentProcess().Kill();
        } else {
		    Application.Quit();
        }
    }

	IEnumerator loadLevel_DownloadFromGoogle()
	{
		GooglePlayDownloader.FetchOBB();

        // Polls every 3 seconds until the main expansion path appears, with no other exit from the
        // loop.
        while (mainPath == null) {
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            Game_Manager.Instance.DebugLog("waiting mainPath " + mainPath);
            yield return new WaitForSeconds(3);
        }
		
		// A path that is found but has no file behind it ends in the quit-only error dialog.
		if(!File.Exists(mainPath)) {
			Game_Manager.Instance.DebugLog("Expansion File cant be read, or not existing. breaking out :(");
			Yes_Button.SetActive(false);
			No_Button.SetActive(false);
			Quite_Button.SetActive(true);
			OK_Button.SetActive(false);
			Message.text =  "Error!\nCan't read obb file.";
            Activate_Panel();
			yield break;
		}

        RunDummyActivity();
		yield return null;
    }

    IEnumerator loadLevel_WithRunTimePermissions()
    {
        bool permissionGranted = false;
        while (permissionGranted == false) {
            Game_Manager.Instance.DebugLog("Waiting for permission to be granted...");
            yield return new WaitForSeconds(1);
        }

        GooglePlayDownloader.FetchOBB();

        while (mainPath == null) {
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            Game_Manager.Instance.DebugLog("waiting mainPath " + mainPath);
            yield return new WaitForSeconds(3);
        }

        if (!File.Exists(mainPath)) {
            Game_Manager.Instance.DebugLog("Expansion File cant be read, or not existing. breaking out :(");
            Yes_Button.SetActive(false);
            No_Button.SetActive(false);
            Quite_Button.SetActive(true);
            OK_Button.SetActive(false);
            Message.text = "Error!\nCan't read obb file.";
            Activate_Panel();
            yield break;
        }

        RunDummyActivity();
        yield return new WaitForSeconds(1);
        yield return null;
    }

	protected IEnumerator loadLevel_DownloadFromOwnServer()
	{
        // _path is where the downloader writes the file. The existence check reads mainPath, found
        // afterwards, while the MD5 check hashes _path.
        string _path = GooglePlayDownloader.GetMainOBBPath_V2(expPath);
        string _url = Data_Vault.ServerDetails.expansionFileUrl;

		Game_Manager.Instance.DebugLog("_path = " + _path);

        yield return StartCoroutine( Game_Manager.Instance.Controllers._Dowloader_Panel_Controller.Download(_url, _path) );
        while (mainPath == null) {
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            Game_Manager.Instance.DebugLog("waiting mainPath " + mainPath);
            yield return new WaitForSeconds(3);
        }

		string fileUri = "file://" + mainPath;
		if(!File.Exists(mainPath)) {
			Game_Manager.Instance.DebugLog("Expansion File cant be read, or not existing. breaking out :(");
			Yes_Button.SetActive(false);
			No_Button.SetActive(false);
			Quite_Button.SetActive(true);
			OK_Button.SetActive(false);
			Message.text =  "Error!\nCan't read obb file.";
            Activate_Panel();
			yield break;
		}

        // Compares the file's MD5 hash with the checksum from the server details. A mismatch
        // deletes the file and shows an error message instead of launching.
        if (Game_Manager.GetMD5HashFromFile(_path) == Data_Vault.ServerDetails.expansionFileMd5Checksum) {
            RunDummyActivity();
        }
        else {
            string errorMessage = "Downloaded file corrupted.\nplease download gain.";
			// A failed delete is only logged, so the error message is still shown.
			try {
				File.Delete(_path);
                Game_Manager.Instance.DebugLog("Downloaded file md5 hash check failed. deleting file...");
			}
			catch(System.Exception e) {
				Game_Manager.Instance.DebugLog("problem deleting correpted downloaded file : " + e.ToString());
			}
			yield return Game_Manager.Instance.StartCoroutine(Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller.ShowMessage(errorMessage));
        }

        yield return null;
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Focus changes are ignored until RunDummyActivity has launched. After that, each regained
        // focus starts LoadNextScene, whose own flag stops loads from overlapping.
        if (dummyActivityReturned == false)
            return;

        if(focusStatus == true) {
          StartCoroutine(LoadNextScene());
        }
        else {
        }
    }

    bool _loadNextSceneRunning = false;
    IEnumerator LoadNextScene()
    {
        if(!_loadNextSceneRunning) {
            _loadNextSceneRunning = true;
            loadingPanel.gameObject.SetActive(true);

            yield return new WaitForSeconds(1);

			AsyncOperation _Async = SceneManager.LoadSceneAsync("Preparation");
			while (!_Async.isDone) {
				// Async progress stops at 0.9 until the scene activates, so dividing by 0.9 maps
				// it onto 0 to 1. For example, progress 0.45 shows as 0.5.
				loadingSlider.value = (_Async.progress / 0.9f);
				yield return null;
			}
            _loadNextSceneRunning = false;
        }
        yield return null;
    }

	void Close_Panel()
	{
		_Animations_Controller.UnLoadPanel();
	}

	bool packageStarted = false;

	/// <summary>
	/// Being static, the flag is shared by every instance and keeps its value across scene loads.
	/// </summary>
	static bool dummyActivityReturned = false;
	
	/// <summary>
	/// Calls the Java MainActivity's static Launch with the current Unity activity. It returns true
	/// and sets dummyActivityReturned only when that call throws no exception; a failure is logged
	/// and returns false.
	/// </summary>
	static public bool	RunDummyActivity()
	{
		bool launchSuccess = false;
		using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			AndroidJavaObject currentActivity =  unityClass.GetStatic<AndroidJavaObject>("currentActivity"); 
			
			AndroidJavaClass dummyJavaClass = new AndroidJavaClass("play.plugins.dummyActivity.MainActivity");
			
			try {
				dummyJavaClass.CallStatic("Launch", new object[]{currentActivity});
					
			    Game_Manager.Instance.DebugLog("Calling DummyActivity...");
				
				launchSuccess = true;
				dummyActivityReturned = true;
			}
			catch (System.Exception e) {
			    Game_Manager.Instance.DebugLog("Problem Calling DummyActivity... Error = " + e.ToString());
			}
		}
		return launchSuccess;
	}


}
