/*
 * Runs the start-up sequence as one coroutine started in Start. It plays and fades the loading
 * music, starts Firebase and waits up to six seconds for remote config, then fetches server
 * details. Next it downloads the start content packs while driving a per-file bar and a total bar,
 * loads GameCanvas additively, starts the remaining services, and finally loads World_Map. The
 * total bar is split into totalBundles + 1 equal shares: one per pack still to fetch and one for
 * the World_Map load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using System;
public class Preparation_Controller : MonoBehaviour
{
    /// <summary>
    /// Guards LoadStartBundles against a second concurrent run; it is cleared when the download
    /// loop ends.
    /// </summary>
    bool _isLoadStartBundlesRunning = false;

    public GameObject LoadingScreen;
    private Text loadingScreen_message;
    private Slider fileSlider;
    private Text fileSlider_title;
    private Text fileSlider_progress;
    private Slider totalSlider;
    private Text totalSlider_title;
    private Text totalSlider_progress;


    /// <summary>
    /// Count of start packs that still need fetching; it also sets the number of shares on the
    /// total progress bar.
    /// </summary>
    int totalBundles;
    /// <summary>
    /// downloadUrls, titles, versions and sizes are filled together and stay index-aligned, one
    /// entry per pack.
    /// </summary>
    List<string> downloadUrls = new List<string>();
    private List<string> titles = new List<string>();
    private List<int> versions = new List<int>();
    private List<int> sizes = new List<int>();

    /// <summary>
    /// Lets the retry message open at most once per download loop; it is set true when the loop
    /// starts and false once the message is shown.
    /// </summary>
    internal bool runOnce_bundleDownload_retryButton = false;

    void Awake()
    {
        RegisterController();

        loadingScreen_message = Game_Manager.Instance.getChildGameObject(LoadingScreen, "message").GetComponent<Text>();
        fileSlider = Game_Manager.Instance.getChildGameObject(LoadingScreen, "fileSlider").GetComponent<Slider>();
        fileSlider_title = Game_Manager.Instance.getChildGameObject(fileSlider.gameObject, "title").GetComponent<Text>();
        fileSlider_progress = Game_Manager.Instance.getChildGameObject(fileSlider.gameObject, "progress").GetComponent<Text>();
        totalSlider = Game_Manager.Instance.getChildGameObject(LoadingScreen, "totalSlider").GetComponent<Slider>();
        totalSlider_title = Game_Manager.Instance.getChildGameObject(totalSlider.gameObject, "title").GetComponent<Text>();
        totalSlider_progress = Game_Manager.Instance.getChildGameObject(totalSlider.gameObject, "progress").GetComponent<Text>();
    }

    void RegisterController()
    {
        Game_Manager.Instance.Controllers.PreparationController = this;
    }

    void Start()
    {
        StartCoroutine(Async_Loader());
    }


    IEnumerator Async_Loader()
    {

        AudioClip _musicClip = Game_Manager.Instance.loadGameMusic;
        AudioMixerGroup _musicMixer = Game_Manager.Instance.musicGroup;

        var audioSource = Game_Manager.Instance._Sound_Manager.PlaySound_Controlled(_musicClip, _musicMixer, 0, 1f, true);
        Game_Manager.Instance.StartCoroutine(Game_Manager.Instance._Sound_Manager.FadeVolume(audioSource, audioSource.volume, 0.5f, 3f));

        Debug.Log("Preparation_Controller : \nGetting Install Referrer...");
        Debug.Log("==============================");
        string installReferrer = Game_Manager.Instance.CommonMethods.GetInstallReferrer();
        Debug.Log("Preparation_Controller : \nInstall Referrer : " + installReferrer);
        Debug.Log("==============================");

        Debug.Log("Preparation_Controller : \nStarting Firebase Manager...");
        Debug.Log("==============================");
        Game_Manager.Instance.FirebaseManager.Start();

        float timeOutSeconds = 0;
        // Polls every 0.5 seconds. After 12 polls (6 seconds) without a completed fetch, ServerURL
        // is switched to failSafeURL and start-up continues.
        while (Game_Manager.Instance.FirebaseManager.remoteConfigFetchCompleted == false)
        {
            if (timeOutSeconds >= 6f)
            {
                Debug.Log("FirebaseManager : remoteConfigFetch timedOut.");
                Debug.Log("FirebaseManager : using failSafe serverUrl");
                Debug.Log("==============================");
                Data_Vault.Constants.ServerURL = Data_Vault.Constants.failSafeURL;
                break;
            }
            yield return new WaitForSeconds(0.5f);
            timeOutSeconds += 0.5f;
        }

        // A fixed 9 second wait that runs whatever the outcome of the remote config wait.
        yield return new WaitForSeconds(9f);


        LoadingScreen.gameObject.SetActive(true);
        Game_Manager.Instance.StartCoroutine(Game_Manager.Instance._Sound_Manager.FadeVolume(audioSource, audioSource.volume, 0.25f, 3f));

        Debug.Log("Preparation_Controller : \nGetting Server Details...");
        Debug.Log("==============================");
        // Awaited before LoadStartBundles, whose list building reads
        // Data_Vault.ServerDetails.assetBundles.
        yield return StartCoroutine(Game_Manager.Instance.Controllers._NoInternet_Panel_Controller.PreparationCheck());

        yield return StartCoroutine(LoadStartBundles());

        string sceneName = "GameCanvas";
        // Additive, so this scene and this coroutine stay loaded alongside GameCanvas.
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        yield return new WaitForSeconds(3f);
        Game_Manager.Instance.DebugLog("Preparation_Controller : \nStarting UnityIAP Manager...");
        Game_Manager.Instance.IAP_Manager.Start();
        
        Game_Manager.Instance.DebugLog("Preparation_Controller : \nInitializing GPG Manager...");
        Game_Manager.Instance.GPGManager.Initialize();
        
        Game_Manager.Instance.DebugLog("Preparation_Controller : \nInitializing ServerManager...");
        yield return StartCoroutine(Game_Manager.Instance.ServerManager.Initiate());

        Game_Manager.Instance.DebugLog("Preparation_Controller : \nStarting AppOdeal Manager...");
        Game_Manager.Instance.APPODEALManager.Initialize();

		if (Game_Manager.Instance.ServerManager.IsItADeveloper())
		{
			Game_Manager.Instance.Controllers.DebugPanel.UnHide();
		}
		else
		{
			Game_Manager.Instance.Controllers.DebugPanel.Hide();
		}

		Game_Manager.Instance.StartCoroutine(Game_Manager.Instance._Sound_Manager.FadeVolume(audioSource, audioSource.volume, 0f, 5f));
        Game_Manager.Instance.DebugLog("Preparation_Controller : \nLoading WorldMap...");
        // Default single mode, so once World_Map activates, the scenes loaded at that point are
        // unloaded.
        AsyncOperation _Async = SceneManager.LoadSceneAsync("World_Map");

        float sliderStartValue = totalSlider.value;
        while (!_Async.isDone)
        {
            // progress stops at 0.9 until activation, so dividing by 0.9 maps loading to 0..1, and
            // the result fills only the last share. E.g. with 3 packs the bar starts near 0.75,
            // and progress 0.9 adds 1/4 to reach 1.
            totalSlider.value = sliderStartValue + (_Async.progress / 0.9f) / (totalBundles + 1);
            totalSlider_progress.text = Convert.ToInt16(totalSlider.value * 100) + " %";
            yield return null;
        }
    }

    IEnumerator LoadStartBundles()
    {
        if (!_isLoadStartBundlesRunning)
        {
            _isLoadStartBundlesRunning = true;
            // GetInt returns 0 when the key is missing, so only a 1 stored by an earlier completed
            // run switches the message to loading.
            int isStartBundlesLoadedBefore = PlayerPrefs.GetInt("_startBundles_loaded");
            Game_Manager.Instance.DebugLog("isStartBundlesLoadedBefore = " + isStartBundlesLoadedBefore);
            if (isStartBundlesLoadedBefore != 1) { loadingScreen_message.text = "Downloading Start Data..."; }
            else { loadingScreen_message.text = "Loading Start Data..."; }
            
            PrepareStartAssetsLists();
            // Started on Game_Manager rather than on this component, so the download does not run
            // among this object's coroutines; this coroutine only polls the shared static state.
            Game_Manager.Instance.StartCoroutine(AssetBundleManager_Low_APIs.downloadAssetBundle(titles, downloadUrls, versions));
            yield return new WaitForSecondsRealtime(1f);

            float maxProgress = titles.Count;
            float totalTempProgress = 0f;
            runOnce_bundleDownload_retryButton = true;
            while (AssetBundleManager_Low_APIs._isDownloadRunning)
            {
                fileSlider_title.text = AssetBundleManager_Low_APIs.downloadtitle;
                fileSlider_progress.text = Convert.ToInt16(AssetBundleManager_Low_APIs.downloadProgress*100) + " %";
                fileSlider.value = AssetBundleManager_Low_APIs.downloadProgress;
                // tempTotalProgress_float is divided by totalBundles + 1, so the packs fill their
                // shares and leave the last one for the scene load.
                totalSlider.value = ((AssetBundleManager_Low_APIs.tempTotalProgress_float) / (totalBundles + 1));
                totalSlider_progress.text = Convert.ToInt16(totalSlider.value * 100) + " %";

                // The retry message is offered only while the download waits for a retry and the
                // server message panel is not already showing.
                if (AssetBundleManager_Low_APIs.waitingForRetry && !Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller._activated)
                {
                    if (runOnce_bundleDownload_retryButton)
                    {
                        String _message = "Download failed. \nTry Again ?";
                        Game_Manager.Instance.Controllers._ServerMessages_Panel_Controller.ActivateStartBundleDownloadErrorDetected(_message);
                        runOnce_bundleDownload_retryButton = false;
                    }
                }
                yield return null;
            }

            Debug.Log("Preparation_Controller : \nLoading Start Data Completed ...");
            // Stored once the download loop ends, which makes the next launch show the loading
            // message.
            PlayerPrefs.SetInt("_startBundles_loaded", 1);
            PlayerPrefs.Save();
            _isLoadStartBundlesRunning = false;
		}
        yield return null;
    }

    private void PrepareStartAssetsLists()
    {
        ClearLists();

        for (int i = 0; i < Data_Vault.ServerDetails.assetBundles.StartAssets.Count; i++)
        {
            string DownloadURL = Data_Vault.ServerDetails.assetBundles.Url + Data_Vault.ServerDetails.assetBundles.StartAssets[i].FileName;
            int versionNo = int.Parse(Data_Vault.ServerDetails.assetBundles.StartAssets[i].Version);
            // The cache key is the URL with the version appended, e.g. a file at version 3 gives
            // the URL followed by "3"; packs already in dictAssetBundleRefs under that key are
            // skipped.
            string _key = DownloadURL + versionNo;

            if (AssetBundleManager_Low_APIs.dictAssetBundleRefs.ContainsKey(_key))
                continue;

            titles.Add(Data_Vault.ServerDetails.assetBundles.StartAssets[i].Title);
            downloadUrls.Add(Data_Vault.ServerDetails.assetBundles.Url + Data_Vault.ServerDetails.assetBundles.StartAssets[i].FileName);
            // int.Parse throws on a non-numeric version or size, which stops the list building.
            versions.Add(int.Parse(Data_Vault.ServerDetails.assetBundles.StartAssets[i].Version));
            sizes.Add(int.Parse(Data_Vault.ServerDetails.assetBundles.StartAssets[i].Size));
            // Only assigned when a pack is added. If every pack is cached, totalBundles keeps its
            // earlier value (0 on the first call), and the World_Map load fills the whole total
            // bar.
            totalBundles = titles.Count;
        }
    }

    void ClearLists()
    {
        downloadUrls.Clear();
        titles.Clear();
        versions.Clear();
        sizes.Clear();
    }

}
