using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class floatingDownloader_Panel_Controller : MonoBehaviour
{
    //Panel Title
    public Text title;
    public Image progressImage;
    public Text progressText;
    GameObject _content;

    //animation controller
    [HideInInspector]
    internal UI_Panel_Animations_Controller animationsController;
    bool _isAnimation_Controller_Added;
    bool _isFloatingPanelRunning;
    bool _isDownloadAndRunRunning;

    public GameObject retryDownloadButton;
    UI_standAlonePanel_Controller retryDownloadButton_uiController;
    public Text errorText;
    bool runOnce_retryButton;

    void Awake()
    {
        retryDownloadButton_uiController = retryDownloadButton.GetComponent<UI_standAlonePanel_Controller>();

        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    void Add_Animation_Controller()
    {
        //Animation Controller
        animationsController = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!animationsController)
        {
            animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.floatingDownloaderPanel = this;
    }

    public void StartDownload(List<string> _titles, List<string> _urls, List<int> versions)
    {
        StartCoroutine(showFloatingPanel(_titles, _urls, versions));
    }

    IEnumerator showFloatingPanel(List<string> _titles, List<string> _urls, List<int> versions)
    {
        if (!_isFloatingPanelRunning)
        {
            _isFloatingPanelRunning = true;

            Game_Manager.Instance.StartCoroutine(AssetBundleManager_Low_APIs.downloadAssetBundle(_titles, _urls, versions));

            //this hack to trim the effect of the 1 frame delay in _isDownloadRunning flag in AssetBundleManager
            yield return new WaitForSecondsRealtime(1f);
            runOnce_retryButton = true;

            //Check for download progress
            while (AssetBundleManager_Low_APIs._isDownloadRunning)
            {
                title.text = AssetBundleManager_Low_APIs.downloadtitle;
                progressText.text = System.Convert.ToInt16(AssetBundleManager_Low_APIs.downloadProgress * 100) + " %";
                progressImage.fillAmount = AssetBundleManager_Low_APIs.downloadProgress;

                if (!animationsController.isLoaded)
                {
                    Activate();
                }

                if (AssetBundleManager_Low_APIs.waitingForRetry && animationsController.isLoaded && !retryDownloadButton_uiController.animationsController.isLoaded && runOnce_retryButton)
                {
                    //deactivate normal show
                    title.gameObject.SetActive(false);
                    progressText.gameObject.SetActive(false);

                    //show retry button interface
                    retryDownloadButton_uiController.Activate();
                    errorText.gameObject.SetActive(true);

                    runOnce_retryButton = false;
                }

                yield return null;
            }


            //close the panel
            Close_Panel();

            _isFloatingPanelRunning = false;
        }

        yield return null;
    }

    //download all bundles then run level
    public IEnumerator DownloadAndRun(List<string> _titles, List<string> _urls, List<int> versions, int levelNum)
    {
        if (!_isDownloadAndRunRunning)
        {
            _isDownloadAndRunRunning = true;

            yield return new WaitWhile(() => _isFloatingPanelRunning);
            yield return StartCoroutine(showFloatingPanel(_titles, _urls, versions));

            //call load level
            if (SceneManager.GetActiveScene().name == "World_Map" && !Game_Manager.Instance.Controllers.LoadingPanel._isActive)
            {
                Game_Manager.Instance.Controllers.LoadingPanel.ActivatePlayRequest(levelNum);
            }

            _isDownloadAndRunRunning = false;
        }

        yield return null;
    }

    void Activate()
    {
        //Check the state flag first
        if (animationsController.isLoaded)
        {
            //this Panel is already active, so no need to activate
            return;
        }


        if (SceneManager.GetActiveScene().name != "World_Map")
        {
            //inappropriate scene to show panel
            return;
        }


        if (!Game_Manager.Instance._gameStarted)
        {
            //the game is still starting, we can't activate any panels now
            return;
        }

        if (Game_Manager.Instance.Controllers.LoadingPanel._isActive)
        {
            //Loading panel is still active, so don't show this panel
            return;
        }

        if (Game_Manager.Instance.Controllers.NewUserPanel.animationsController.isLoaded)
        {
            //the new user panel is still active, so don't show this panel
            return;
        }

        if (Game_Manager.Instance.Controllers.StartupGuide._isActive)
        {
            //the Startup Guide is still active, so don't show this panel
            return;
        }

        if (Game_Manager.Instance.Controllers.StartGamePanel._isActive)
        {
            //We don't show in start game panel
            return;
        }


        if (!Game_Manager.Instance.ServerManager.isPlayerFileReady)
        {
            return;
        }


        animationsController.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled, false, false);
    }

    public void RetryDownloadCurrentBundle()
    {
        //Switch back to Normal representation mode
        title.gameObject.SetActive(true);
        progressText.gameObject.SetActive(true);

        retryDownloadButton_uiController.Close_Panel();
        errorText.gameObject.SetActive(false);

        Invoke("sendRetrySignal", 1f);
    }

    void sendRetrySignal()
    {
        AssetBundleManager_Low_APIs.RetryDownloadCurrentBundle();

        //set flag
        runOnce_retryButton = true;
    }

    //Close_Panel
    public void Close_Panel()
    {
        //Check the state flag first
        if (!animationsController.isLoaded)
        {
            //its already inactive
            return;
        }

        animationsController.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, false);

        retryDownloadButton_uiController.Close_Panel();
        runOnce_retryButton = true;
    }
}
