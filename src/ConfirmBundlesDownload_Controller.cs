/*
 * Confirmation panel that works out which asset bundles a level still needs, shows their total
 * size, and on confirmation hands them to the floating downloader. Awake finds the "Content"
 * child, makes sure it has a UI_Panel_Animations_Controller and registers this panel with
 * Game_Manager's controllers. Activate and SilentDownloadAndRun both rebuild four parallel lists
 * through PrepareDownloadBundlesList. Activate then shows the prompt and waits for Yes_Action,
 * while the silent path starts the download at once. The lists stay filled between calls, so
 * Yes_Action downloads whatever the last Activate prepared.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmBundlesDownload_Controller : MonoBehaviour
{
    internal UI_Panel_Animations_Controller animationsController;
    private bool _isAnimation_Controller_Added;
    public Text message;
    GameObject _content;

    /// <summary>
    /// Four parallel lists: entry i in each describes the same bundle. DownloadAndRun receives
    /// titles, URLs and versions together.
    /// </summary>
    List<string> downloadUrls = new List<string>();
    List<string> titles = new List<string>();
    
    List<int> versions = new List<int>();
    List<int> sizes = new List<int>();

     /// <summary>
     /// Level remembered by Activate so that Yes_Action can pass it to the download.
     /// </summary>
     int SelectedLevel;



    private void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.ConfirmBundlesDownloadPanel = this;
    }

    void Add_Animation_Controller()
    {
        animationsController = _content.GetComponent<UI_Panel_Animations_Controller>();

        if (!animationsController)
        {
            animationsController = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    public void Activate(int levelNum)
    {
        SelectedLevel = levelNum;

        PrepareDownloadBundlesList(levelNum);

        int _chapterNum = Game_Manager.Instance.CommonMethods.GetChapterNum(levelNum);
        // sizes.Sum adds the parsed Size fields of the bundles still needed, and is zero when none
        // are left to download.
        var _humanSize = Game_Manager.humanReadableSize(sizes.Sum());
        message.text = "You need to download Chapter " + _chapterNum + " data \"" + _humanSize + "\".\nDo you wish to continue ?";

        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        animationsController.LoadPanel();
        // Places the panel second to last among its siblings, leaving the last sibling above it.
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
    }


    /// <summary>
    /// Selects bundles the same way as Activate, but starts the download coroutine at once with no
    /// prompt. The coroutine is started on this panel, so it is tied to this object's lifetime.
    /// </summary>
    public void SilentDownloadAndRun(int levelNum)
    {
        PrepareDownloadBundlesList(levelNum);

        StartCoroutine(
            Game_Manager.Instance.Controllers.floatingDownloaderPanel.
            DownloadAndRun(titles, downloadUrls, versions, levelNum)
            );
    }



    /// <summary>
    /// Walks every bundle listed in the server details and keeps those that are neither already
    /// loaded nor excluded by the level's chapter filter.
    /// </summary>
    private void PrepareDownloadBundlesList(int levelNum)
    {
        ClearLists();

        for (int i = 0; i < Data_Vault.ServerDetails.assetBundles.Assets.Count; i++)
        {
            string _tempAssetUrl = Data_Vault.ServerDetails.assetBundles.Url + Data_Vault.ServerDetails.assetBundles.Assets[i].FileName;
            int _tempAssetVersion = int.Parse(Data_Vault.ServerDetails.assetBundles.Assets[i].Version);
            // The cache key is the full URL with the integer version appended. Example: URL "a/b"
            // with version 3 gives "a/b3". A bundle already present under that key in
            // dictAssetBundleRefs is skipped.
            string _tempCacheString = _tempAssetUrl + _tempAssetVersion;

            if (AssetBundleManager_Low_APIs.dictAssetBundleRefs.ContainsKey(_tempCacheString))
            {
                continue;
            }

            // Levels up to 10 drop bundles titled Chapter 2 to 5, and levels 11 to 20 drop
            // Chapters 1, 3, 4 and 5. The pattern continues in blocks of ten up to 50, keeping
            // that block's own chapter plus any bundle whose title names none of the excluded
            // chapters. Example: level 25 keeps Chapter 3 bundles. Levels above 50 have no chapter
            // filter, so every unloaded bundle is kept.
            if (levelNum <= 10)
            {
                string _tempAssetTitle = Data_Vault.ServerDetails.assetBundles.Assets[i].Title;
                if (_tempAssetTitle.Contains("Chapter 5") ||
                    _tempAssetTitle.Contains("Chapter 4") ||
                    _tempAssetTitle.Contains("Chapter 3") ||
                    _tempAssetTitle.Contains("Chapter 2"))
                {
                    continue;
                }
            }
            else if (levelNum <= 20 && levelNum > 10)
            {
                string _tempAssetTitle = Data_Vault.ServerDetails.assetBundles.Assets[i].Title;
                if (_tempAssetTitle.Contains("Chapter 5") ||
                    _tempAssetTitle.Contains("Chapter 4") ||
                    _tempAssetTitle.Contains("Chapter 3") ||
                    _tempAssetTitle.Contains("Chapter 1"))
                {
                    continue;
                }
            }
            else if (levelNum <= 30 && levelNum > 20)
            {
                string _tempAssetTitle = Data_Vault.ServerDetails.assetBundles.Assets[i].Title;
                if (_tempAssetTitle.Contains("Chapter 5") ||
                    _tempAssetTitle.Contains("Chapter 4") ||
                    _tempAssetTitle.Contains("Chapter 2") ||
                    _tempAssetTitle.Contains("Chapter 1"))
                {
                    continue;
                }
            }
            else if (levelNum <= 40 && levelNum > 30)
            {
                string _tempAssetTitle = Data_Vault.ServerDetails.assetBundles.Assets[i].Title;
                if (_tempAssetTitle.Contains("Chapter 5") ||
                    _tempAssetTitle.Contains("Chapter 3") ||
                    _tempAssetTitle.Contains("Chapter 2") ||
                    _tempAssetTitle.Contains("Chapter 1"))
                {
                    continue;
                }
            }
            else if (levelNum <= 50 && levelNum > 40)
            {
                string _tempAssetTitle = Data_Vault.ServerDetails.assetBundles.Assets[i].Title;
                if (_tempAssetTitle.Contains("Chapter 4") ||
                    _tempAssetTitle.Contains("Chapter 3") ||
                    _tempAssetTitle.Contains("Chapter 2") ||
                    _tempAssetTitle.Contains("Chapter 1"))
                {
                    continue;
                }
            }

            // int.Parse throws on a Size or Version that is not a whole number, which stops the
            // list build partway through.
            titles.Add("Downloading " + Data_Vault.ServerDetails.assetBundles.Assets[i].Title + " " + Game_Manager.humanReadableSize(int.Parse(Data_Vault.ServerDetails.assetBundles.Assets[i].Size)));
            downloadUrls.Add(Data_Vault.ServerDetails.assetBundles.Url + Data_Vault.ServerDetails.assetBundles.Assets[i].FileName);
            versions.Add(int.Parse(Data_Vault.ServerDetails.assetBundles.Assets[i].Version));
            sizes.Add(int.Parse(Data_Vault.ServerDetails.assetBundles.Assets[i].Size));
        }
    }

    /// <summary>
    /// Ignores taps until the panel's load animation has finished, as reported by isLoaded.
    /// </summary>
    public void Yes_Action()
    {
        if (!animationsController.isLoaded)
        {
            return;
        }

        Close_Panel();

        // Uses the lists from the most recent PrepareDownloadBundlesList call.
        StartCoroutine(
            Game_Manager.Instance.Controllers.floatingDownloaderPanel.
            DownloadAndRun(titles, downloadUrls, versions, SelectedLevel)
            );
    }

    public void No_Action()
    {
        if (!animationsController.isLoaded)
        {
            return;
        }

        Close_Panel();
    }

    void Close_Panel()
    {
        animationsController.UnLoadPanel();
    }

    /// <summary>
    /// Called at the start of each rebuild, so entries for a previous level never carry over.
    /// </summary>
    void ClearLists()
    {
        downloadUrls.Clear();
        titles.Clear();
        versions.Clear();
        sizes.Clear();
    }


}
