/*
 * Runs the loading screen between scenes; it registers itself on Game_Manager in Awake and is then
 * driven through its Activate* entry points. Each entry point zeroes the slider, shows the Content
 * child, pauses the play timer, moves the panel to second-to-last among its siblings and starts a
 * coroutine. The wrapper coroutines (play request, new user, unlock chapter, temp file, cloud
 * load) first await a server call on Game_Manager.ServerManager and then yield into
 * Loader_Coroutine. Loader_Coroutine tidies the gameplay UI, waits one second, may show an
 * interstitial, loads the scene asynchronously while driving the slider, then calls Deactivate.
 * Each flow has its own running flag so a second start of that flow does nothing, and two of these
 * flags also block the interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class Loading_Panel_Controller : MonoBehaviour
{
    /// <summary>
    /// Set to 0 by every entry point and then, on each frame of the load, to the async operation's
    /// progress.
    /// </summary>
    public Slider _Slider;

    /// <summary>
    /// True from the start of LoadLevel_RegisterPlayRequest until its scene load finishes; a second
    /// play request while it is set does nothing, and Loader_Coroutine refuses to show an
    /// interstitial while it is true.
    /// </summary>
    private bool isLoadingLevelWithPlayRequestRunning = false;

    GameObject _content;
    bool _isAnimation_Controller_Added = false;
    /// <summary>
    /// Set true by every Activate* entry point that gets past its checks, and cleared by Deactivate
    /// once a load finishes or by OnDisable.
    /// </summary>
    internal bool _isActive = false;

    /// <summary>
    /// Each of these flags guards its own wrapper coroutine against an overlapping run;
    /// _isCloudLoadConfirmedRunning is also one of the conditions that blocks the interstitial.
    /// </summary>
    bool isLoadingLevelCreateNewUserRunning = false;
    bool _isLoadingLevelUnlockChapterRunning = false;
    bool _isLoadingLevelTempFileRunning = false;
    bool _isCloudLoadConfirmedRunning = false;

    public GameObject adArea;

    /// <summary>
    /// Needs Game_Manager.Instance to exist already, because the Content lookup and the panel
    /// registration both go through it.
    /// </summary>
    private void Awake()
    {
        // Grab the sub-objects and lay them down
        _content    = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        
        // Registering in Awake makes the panel reachable as Controllers.LoadingPanel before any
        // Start method in the same scene runs.
        Add_Animation_Controller();
        RegisterPanel();
        HideBanners();
    }

    void Add_Animation_Controller()
    {
        _isAnimation_Controller_Added = true;
    }

    void HideBanners()
    {
    }

    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.LoadingPanel = this;
    }

    #region ACTIVE AREA
    /// <summary>
    /// Loads a scene by name with no server call; if Unity reports the scene cannot be loaded, it
    /// only logs and toasts the message and leaves the panel hidden with the timer running.
    /// </summary>
    public void Activate(string sceneName)
    {
        if(Application.CanStreamedLevelBeLoaded(sceneName) == false)
        {
            string LoadMessage = sceneName + " is not available yet.";

            Game_Manager.Instance.DebugLog(LoadMessage);
            Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(LoadMessage);

            return;
        }

        if(!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        // Every entry point pauses the timer here, but only Deactivate at the end of a completed
        // Loader_Coroutine resumes it.
        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel

        // Loader_Coroutine runs synchronously up to its one-second wait, so the UI cleanup it does
        // happens before _isActive is set on the next line.
        StartCoroutine(Loader_Coroutine(sceneName));

        _isActive = true;
    }

    /// <summary>
    /// Starts Level_&lt;levelNum&gt;; when that scene is not loadable yet it instead triggers
    /// content download for the level's chapter and returns without showing the panel.
    /// </summary>
    public void ActivatePlayRequest(int levelNum)
    {
        if (Application.CanStreamedLevelBeLoaded("Level_" + levelNum) == false)
        {
            // Show confirm download
            if (!AssetBundleManager_Low_APIs._isDownloadRunning)
            {
                int _chapterNum = Game_Manager.Instance.CommonMethods.GetChapterNum(levelNum);
                // PlayerPrefs.GetInt returns 0 for a missing key, so a chapter never marked loaded
                // (key _chapterNum_3_loaded for chapter 3) gets the confirmation prompt, and only
                // a stored 1 downloads silently.
                int isChapterLoadedBefore = PlayerPrefs.GetInt("_chapterNum_" + _chapterNum + "_loaded");
                
                Game_Manager.Instance.DebugLog("isChapterLoadedBefore = " + isChapterLoadedBefore);

                if (isChapterLoadedBefore != 1)
                {
                    // Show download confirmation
                    Game_Manager.Instance.Controllers.ConfirmBundlesDownloadPanel.Activate(levelNum);
                }
                else
                {
                    // Silent auto download
                    Game_Manager.Instance.Controllers.ConfirmBundlesDownloadPanel.SilentDownloadAndRun(levelNum);
                }
            }

            // Check if Downloading
            if (Game_Manager.Instance.Controllers.floatingDownloaderPanel.animationsController.isLoaded)
            {
                // These toasts follow the download branch whether or not it started anything; at
                // most one shows, and the active-download message takes precedence over the retry
                // message.
                string LoadMessage = "Please wait for download to finish.";
                Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(LoadMessage);
            }
            else if(AssetBundleManager_Low_APIs.waitingForRetry)
            {
                string LoadMessage = "Please retry download needed files.";
                Game_Manager.Instance.Controllers._toastMessages_Panel_Controller.toastMessage(LoadMessage);
            }
            
            // Nothing in this method retries the load, so the level starts only if this method is
            // called again once the scene has become loadable.
            return;
        }

        int _chapterN = Game_Manager.Instance.CommonMethods.GetChapterNum(levelNum);
        // The chapter is marked only after its level is loadable, so later missing content for
        // that chapter downloads silently, with no confirmation prompt.
        PlayerPrefs.SetInt("_chapterNum_" + _chapterN + "_loaded", 1);
        PlayerPrefs.Save();

        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel
        
        _isActive = true;

        // Unlike Activate, this path registers the play on the server before the scene is loaded.
        StartCoroutine(LoadLevel_RegisterPlayRequest(levelNum));
    }

    /// <summary>
    /// Replays the active level through the play-request flow, so the reload is registered with the
    /// server like a normal play.
    /// </summary>
    public void ReloadCurrentLevel()
    {
        Game_Manager.Instance.DebugLog("Reloading Current Level.......");

        // Drops the first six characters of the scene name, which fits Level_N names: Level_14
        // yields 14; a remainder that is not an integer, such as Map from World_Map, makes
        // int.Parse throw before the panel is shown.
        int _levelNum = int.Parse(SceneManager.GetActiveScene().name.Substring(6, SceneManager.GetActiveScene().name.Length - 6));

        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel

        _isActive = true;
        // Whichever Loader_Coroutine run next reaches the ad check consumes this flag and clears
        // it.
        _isReloadingLevel = true;

        StartCoroutine(LoadLevel_RegisterPlayRequest(_levelNum));
    }

    /// <summary>
    /// If this flow is already running, the call does nothing and the earlier run finishes its own
    /// load.
    /// </summary>
    IEnumerator LoadLevel_RegisterPlayRequest(int _levelNum)
    {
        // Check if already running
        if (!isLoadingLevelWithPlayRequestRunning)
        {
            isLoadingLevelWithPlayRequestRunning = true;

            string jsonData = string.Empty;

            // DATA COLLECT
            PlayerData_FileOperationsMan_RegisterPlayRequestClass _tempCommonData = new PlayerData_FileOperationsMan_RegisterPlayRequestClass();
            _tempCommonData.LevelNum = _levelNum.ToString();
            jsonData = JsonUtility.ToJson(_tempCommonData);

            // The scene load waits for this server coroutine to end, but no result from it is
            // checked, so the level loads afterwards either way.
            yield return StartCoroutine(Game_Manager.Instance.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.RegisterPlayRequest, jsonData));

            yield return StartCoroutine(Loader_Coroutine("Level_" + _levelNum));

            // Because the flag is cleared only after Loader_Coroutine returns, it is still set
            // during that run's ad check, so play-request loads, reloads included, never show an
            // interstitial.
            isLoadingLevelWithPlayRequestRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Runs the new-player flow, which ends on World_Map instead of a level.
    /// </summary>
    public void Activate_CreateNewUser(string _destination, string _playerName)
    {
        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel
        
        _isActive = true;

        StartCoroutine(LoadLevel_CreateNewUser(_destination, _playerName));
    }

    /// <summary>
    /// Each step waits for the one before it: create the player file, log gameStarted, then send
    /// the install referrer, Firebase token, dynamic link and device details, each only if present,
    /// then set the startup guide switch and load World_Map.
    /// </summary>
    IEnumerator LoadLevel_CreateNewUser(string _destination, string _playerName)
    {
        // Check if already running
        if (!isLoadingLevelCreateNewUserRunning)
        {
            isLoadingLevelCreateNewUserRunning = true;

            // SUBMIT TO SERVER TO CREATE FILE...
            yield return StartCoroutine(Game_Manager.Instance.ServerManager.CreateNewFileV2(_destination, _playerName));

            Game_Manager.Instance.DebugLog("NEWUSER : \nnew user : (" + _playerName + ") created successfully. - Saving data");

            // GAME STARTED - Log Firebase Analytics custom event..
            List<Parameter> _params = new List<Parameter>();
            _params.Add(new Parameter("playerName", _playerName));
            Game_Manager.Instance.FirebaseManager.LogEvent("gameStarted", _params.ToArray());

            //// _REFERRER_
            if (!string.IsNullOrEmpty(Game_Manager.Instance.CommonMethods.GetInstallReferrer()))
            {
                Game_Manager.Instance.DebugLog("NEWUSER : \nLogging Install Referrer...");

                string jsonData_IR = string.Empty;

                // DATA COLLECT
                PlayerData_FileOperationsMan_InstallReferrerClass _tempCommonData = new PlayerData_FileOperationsMan_InstallReferrerClass();
                _tempCommonData.InstallReferrer = Game_Manager.Instance.CommonMethods.GetInstallReferrer();
                jsonData_IR = JsonUtility.ToJson(_tempCommonData);

                yield return StartCoroutine(Game_Manager.Instance.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.LogInstallReferrer, jsonData_IR));
            }

            //// _FIREBASE_TOKEN_
            if (!string.IsNullOrEmpty(Data_Vault.FirebaseToken))
            {
                Game_Manager.Instance.DebugLog("NEWUSER : \nLogging FirebaseToken...");

                string jsonData_FT = string.Empty;

                // DATA COLLECT
                PlayerData_FileOperationsMan_RegisterFirebaseTokenClass _tempCommonData = new PlayerData_FileOperationsMan_RegisterFirebaseTokenClass();
                _tempCommonData.FirebaseToken = Data_Vault.FirebaseToken;
                jsonData_FT = JsonUtility.ToJson(_tempCommonData);

                yield return StartCoroutine(Game_Manager.Instance.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.RegisterFirebaseToken, jsonData_FT));
            }

            //// _DYNAMIC_LINK_
            if (!string.IsNullOrEmpty(Data_Vault.FirebaseDynamicLink))
            {
                Game_Manager.Instance.DebugLog("NEWUSER : \nLogging FirebaseDynamicLink...");

                string jsonData_DL = string.Empty;

                // DATA COLLECT
                PlayerData_FileOperationsMan_DynamicLinkClass _tempCommonData = new PlayerData_FileOperationsMan_DynamicLinkClass();
                _tempCommonData.DynamicLink = Data_Vault.FirebaseDynamicLink;
                jsonData_DL = JsonUtility.ToJson(_tempCommonData);

                yield return StartCoroutine(Game_Manager.Instance.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.LogDynamicLink, jsonData_DL));
            }

            string jsonData = string.Empty;
            // DEVICE_DETAILS_
            {
                PlayerData_FileOperationsMan_DeviceDetailsClass tempFileManDataD = new PlayerData_FileOperationsMan_DeviceDetailsClass();
                tempFileManDataD.DeviceDetails.clientVersionNumber = Game_Manager.Instance.GetVersionNumber();
                
                tempFileManDataD.DeviceDetails.batteryLevel = SystemInfo.batteryLevel.ToString();
                tempFileManDataD.DeviceDetails.batteryStatus = SystemInfo.batteryStatus.ToString();
                tempFileManDataD.DeviceDetails.copyTextureSupport = SystemInfo.copyTextureSupport.ToString();
                tempFileManDataD.DeviceDetails.deviceModel = SystemInfo.deviceModel.ToString();
                tempFileManDataD.DeviceDetails.deviceName = SystemInfo.deviceName.ToString();
                tempFileManDataD.DeviceDetails.deviceType = SystemInfo.deviceType.ToString();
                // This is the only field that comes from ServerManager rather than SystemInfo;
                // every value is sent as a string.
                tempFileManDataD.DeviceDetails.deviceUniqueIdentifier = Game_Manager.Instance.ServerManager.GetUniqueID().ToString();
                tempFileManDataD.DeviceDetails.graphicsDeviceID = SystemInfo.graphicsDeviceID.ToString();
                tempFileManDataD.DeviceDetails.graphicsDeviceName = SystemInfo.graphicsDeviceName.ToString();
                tempFileManDataD.DeviceDetails.graphicsDeviceType = SystemInfo.graphicsDeviceType.ToString();
                tempFileManDataD.DeviceDetails.graphicsDeviceVendor = SystemInfo.graphicsDeviceVendor.ToString();
                tempFileManDataD.DeviceDetails.graphicsDeviceVendorID = SystemInfo.graphicsDeviceVendorID.ToString();
                tempFileManDataD.DeviceDetails.graphicsDeviceVersion = SystemInfo.graphicsDeviceVersion.ToString();
                tempFileManDataD.DeviceDetails.graphicsMemorySize = SystemInfo.graphicsMemorySize.ToString();
                tempFileManDataD.DeviceDetails.graphicsMultiThreaded = SystemInfo.graphicsMultiThreaded.ToString();
                tempFileManDataD.DeviceDetails.graphicsShaderLevel = SystemInfo.graphicsShaderLevel.ToString();
                tempFileManDataD.DeviceDetails.graphicsUVStartsAtTop = SystemInfo.graphicsUVStartsAtTop.ToString();
                tempFileManDataD.DeviceDetails.maxCubemapSize = SystemInfo.maxCubemapSize.ToString();
                tempFileManDataD.DeviceDetails.maxTextureSize = SystemInfo.maxTextureSize.ToString();
                tempFileManDataD.DeviceDetails.npotSupport = SystemInfo.npotSupport.ToString();
                tempFileManDataD.DeviceDetails.operatingSystem = SystemInfo.operatingSystem.ToString();
                tempFileManDataD.DeviceDetails.operatingSystemFamily = SystemInfo.operatingSystemFamily.ToString();
                tempFileManDataD.DeviceDetails.processorCount = SystemInfo.processorCount.ToString();
                tempFileManDataD.DeviceDetails.processorFrequency = SystemInfo.processorFrequency.ToString();
                tempFileManDataD.DeviceDetails.processorType = SystemInfo.processorType.ToString();
                tempFileManDataD.DeviceDetails.supportedRenderTargetCount = SystemInfo.supportedRenderTargetCount.ToString();
                tempFileManDataD.DeviceDetails.supports2DArrayTextures = SystemInfo.supports2DArrayTextures.ToString();
                tempFileManDataD.DeviceDetails.supports3DRenderTextures = SystemInfo.supports3DRenderTextures.ToString();
                tempFileManDataD.DeviceDetails.supports3DTextures = SystemInfo.supports3DTextures.ToString();
                tempFileManDataD.DeviceDetails.supportsAccelerometer = SystemInfo.supportsAccelerometer.ToString();
                tempFileManDataD.DeviceDetails.supportsAudio = SystemInfo.supportsAudio.ToString();
                tempFileManDataD.DeviceDetails.supportsComputeShaders = SystemInfo.supportsComputeShaders.ToString();
                tempFileManDataD.DeviceDetails.supportsCubemapArrayTextures = SystemInfo.supportsCubemapArrayTextures.ToString();
                tempFileManDataD.DeviceDetails.supportsGyroscope = SystemInfo.supportsGyroscope.ToString();
                tempFileManDataD.DeviceDetails.supportsImageEffects = SystemInfo.supportsImageEffects.ToString();
                tempFileManDataD.DeviceDetails.supportsInstancing = SystemInfo.supportsInstancing.ToString();
                tempFileManDataD.DeviceDetails.supportsLocationService = SystemInfo.supportsLocationService.ToString();
                tempFileManDataD.DeviceDetails.supportsMotionVectors = SystemInfo.supportsMotionVectors.ToString();
                tempFileManDataD.DeviceDetails.supportsRawShadowDepthSampling = SystemInfo.supportsRawShadowDepthSampling.ToString();
                tempFileManDataD.DeviceDetails.supportsRenderToCubemap = SystemInfo.supportsRenderToCubemap.ToString();
                tempFileManDataD.DeviceDetails.supportsShadows = SystemInfo.supportsShadows.ToString();
                tempFileManDataD.DeviceDetails.supportsSparseTextures = SystemInfo.supportsSparseTextures.ToString();
                tempFileManDataD.DeviceDetails.supportsVibration = SystemInfo.supportsVibration.ToString();
                tempFileManDataD.DeviceDetails.systemMemorySize = SystemInfo.systemMemorySize.ToString();
                tempFileManDataD.DeviceDetails.usesReversedZBuffer = SystemInfo.usesReversedZBuffer.ToString();

                // If serialising throws, jsonData stays empty and the check below skips the upload
                // instead of sending an empty body.
                try
                {
                    jsonData = JsonUtility.ToJson(tempFileManDataD);
                }
                catch (Exception _e)
                {
                    Game_Manager.Instance.DebugLog("NEWUSER : \nLogging Device Details Error : " + _e.Message);
                }
                
                if (!string.IsNullOrEmpty(jsonData))
                {
                    Game_Manager.Instance.DebugLog("NEWUSER : \nLogging Device Details...");
                    yield return StartCoroutine(Game_Manager.Instance.ServerManager.FileOperationsManagerV2(Game_Manager.ServerManagerClass.FileOperation.LogDeviceDetails, jsonData));
                }
            }

            // STARTUP GUIDE
            Game_Manager.Instance.startupGuideSwitch = true;

            // Load WorldMap
            Game_Manager.Instance.DebugLog("NEWUSER : \nLoading WorldMap...");
            // The startup guide switch was set just before this call, and the ad check requires it
            // to be false, so this World_Map load shows no interstitial unless other code clears
            // the switch during the one-second wait.
            yield return StartCoroutine(Loader_Coroutine("World_Map"));

            isLoadingLevelCreateNewUserRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Set only by ReloadCurrentLevel; the next Loader_Coroutine run always clears it before
    /// loading its scene.
    /// </summary>
    bool _isReloadingLevel = false;

    /// <summary>
    /// The shared last step of every flow; callers yield on it, so their running flags stay set
    /// until the new scene has finished loading.
    /// </summary>
    IEnumerator Loader_Coroutine(string _sceneName)
    {
        _Slider.value = 0.0f;

        // Extras close
        Game_Manager.Instance.Controllers.ExtrasMenu.ResetExtras();

        // HIDE GAMEPLAY SCREEN DISPLAYS
        Game_Manager.Instance.Controllers.GameCanvas.HideDisplays();

        // Close FastForwarding If Open
        Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.UnLoadButton(FastForwardingButtons_Controller.buttonsEnum.Up);
        Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.UnLoadButton(FastForwardingButtons_Controller.buttonsEnum.Down);

        // Close Floating Downloader
        Game_Manager.Instance.Controllers.floatingDownloaderPanel.Close_Panel();

        // Make few seconds pause..
        yield return new WaitForSeconds(1.0f);

        // SHOW INTERSTITIALS IF AVAILABLE
        int numOfPurchases = 0;
        // numOfPurchases is stored as text; an empty value or one int.Parse rejects leaves the
        // count at 0, which makes the player eligible for an ad.
        if (!string.IsNullOrEmpty(Data_Vault.FileLog.numOfPurchases))
        {
            try
            {
                numOfPurchases = int.Parse(Data_Vault.FileLog.numOfPurchases);
            }
            catch (Exception _e)
            {
                Game_Manager.Instance.DebugLog("Problem parsing numOfPurchases... error : " + _e.ToString());
            }
        }
        // An interstitial needs every one of these: zero purchases, interveningAds exactly "ON"
        // (string equality is case-sensitive), the game started, the startup guide off, no
        // cloud-load or play-request flow running, and not a reload.
        if (numOfPurchases < 1 && Data_Vault.ServerDetails.interveningAds == "ON")
        {
            // The cloud-load and play-request flags are checked here because those flows hold them
            // set for their whole Loader_Coroutine run, so neither flow can show an ad;
            // unlock-chapter, temp-file and plain Activate loads are not blocked by a flag.
            if (Game_Manager.Instance._gameStarted && !Game_Manager.Instance.startupGuideSwitch && !_isCloudLoadConfirmedRunning && !isLoadingLevelWithPlayRequestRunning)
            {
                Game_Manager.Instance.DebugLog("_isReloadingLevel = " + _isReloadingLevel);

                if (!_isReloadingLevel)
                {
                    Game_Manager.Instance.AdsManager.ShowAvailableInterstitial("interstitial_0.01");
                }
            }
        }

        // Cleared on every run, whether or not the ad check was reached, so a reload request
        // affects at most one load.
        _isReloadingLevel = false;

        AsyncOperation _Async;

        // The steps after the loop run only if this object outlives the scene change, because
        // Unity stops a behaviour's coroutines when the behaviour is destroyed.
        _Async = SceneManager.LoadSceneAsync(_sceneName);

        // The slider is updated once per frame, and the loop exits as soon as isDone is true
        // without a final slider update.
        while (!_Async.isDone)
        {
            _Slider.value = _Async.progress;
            yield return null;
        }

        // Only after the scene has finished loading is the panel hidden and the timer resumed;
        // then the displays come back and the screen name is reported in lower case, so World_Map
        // is sent as world_map.
        Deactivate();

        // SHOW GAMEPLAY SCREEN DISPLAYS
        Game_Manager.Instance.Controllers.GameCanvas.ShowDisplays();

        //// Firebase
        // Set current screen name - NOTE : same name here as firebase console.
        Game_Manager.Instance.FirebaseManager.SetScreenName(_sceneName.ToLower());

        yield return null;
    }

    #endregion

    #region DEACTIVATE AREA
    #endregion

    /// <summary>
    /// Shows the panel the same way as the other entry points, then unlocks the chapter on the
    /// server and loads World_Map.
    /// </summary>
    internal void Activate_UnlockChapter()
    {
        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel

        _isActive = true;

        StartCoroutine(LoadLevel_UnlockChapter());
    }

    /// <summary>
    /// Reverses the entry-point setup except the slider, which each entry point zeroes again on its
    /// next use.
    /// </summary>
    private void Deactivate()
    {
        _isActive = false;
        Game_Manager.Instance._Timer_Manager.Resume_PlayTimer();
        _content.gameObject.SetActive(false);
    }

    /// <summary>
    /// A call while this flow is running does nothing; Loader_Coroutine does not check this flag,
    /// so its World_Map load can still show an interstitial.
    /// </summary>
    IEnumerator LoadLevel_UnlockChapter()
    {
        // Check if already running
        if (!_isLoadingLevelUnlockChapterRunning)
        {
            _isLoadingLevelUnlockChapterRunning = true;

            // SUBMIT TO SERVER TO CREATE FILE...
            yield return StartCoroutine(Game_Manager.Instance.ServerManager.UnlockChapterV2());

            // Load WorldMap
            yield return StartCoroutine(Loader_Coroutine("World_Map"));

            _isLoadingLevelUnlockChapterRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Same panel setup as the other entry points; it waits for the server's temp-file search
    /// before loading World_Map.
    /// </summary>
    internal void Activate_SearchTempFile()
    {
        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel

        _isActive = true;

        StartCoroutine(LoadLevel_TempFile());
    }

    /// <summary>
    /// Same guard pattern as LoadLevel_UnlockChapter; its flag is not part of the ad check either.
    /// </summary>
    IEnumerator LoadLevel_TempFile()
    {
        // Check if already running
        if (!_isLoadingLevelTempFileRunning)
        {
            _isLoadingLevelTempFileRunning = true;

            // SUBMIT TO SERVER TO CREATE FILE...
            yield return StartCoroutine(Game_Manager.Instance.ServerManager.SearchTempFileV2());

            // Load WorldMap
            yield return StartCoroutine(Loader_Coroutine("World_Map"));

            _isLoadingLevelTempFileRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Same panel setup as the other entry points; it waits for the server to confirm the cloud
    /// load before loading World_Map.
    /// </summary>
    internal void Activate_cloudLoadConfirmed(string dataString)
    {
        _Slider.value = 0.0f;

        // Show banners
        _content.gameObject.SetActive(true);

        Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

        // Put L.P on front
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);    // Take into account the floating downloader panel

        _isActive = true;

        StartCoroutine(LoadLevel_cloudLoadConfirmed(dataString));
    }

    IEnumerator LoadLevel_cloudLoadConfirmed(string dataString)
    {
        // Check if already running
        if (!_isCloudLoadConfirmedRunning)
        {
            // While this flag is set, Loader_Coroutine skips the interstitial, so the World_Map
            // load that ends this flow never shows an ad.
            _isCloudLoadConfirmedRunning = true;

            // SUBMIT TO SERVER TO CREATE FILE...
            yield return StartCoroutine(Game_Manager.Instance.ServerManager.ConfirmCloudLoadV2());

            // Load WorldMap
            yield return StartCoroutine(Loader_Coroutine("World_Map"));

            _isCloudLoadConfirmedRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Only _isActive is reset here; the running flags, the visible Content and the paused timer
    /// are left as they are.
    /// </summary>
    private void OnDisable()
    {
        _isActive = false;
    }
}
