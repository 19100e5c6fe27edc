/*
 * Represents a chapter lock in the world. In Start it hides itself if the server manager reports
 * no file link to load, or if its chapter is already unlocked. Clicking it opens the chapter lock
 * panel for its chapter number.
 */
using UnityEngine;

public class ChapterLock_Controller : MonoBehaviour
{
    public int chapterNumber = 0;

    private void Awake()
    {
        
    }

    private void Start()
    {
        if(!Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad())
        {
            gameObject.SetActive(false);
            return;
        }

        RegisterChapterLock();
        if (int.Parse(Data_Vault.Latest_UnlockedChapter) >= chapterNumber)
        {
            gameObject.SetActive(false);
        }

    }

    private void RegisterChapterLock()
    {
        int Temp_Latest_UnlockedChapter = int.Parse(Data_Vault.Latest_UnlockedChapter);

        // Only the next locked chapter registers. For example, with chapter 2 unlocked, only the
        // lock whose chapterNumber is 3 becomes Game_Manager's latest chapter lock.
        if(chapterNumber == Temp_Latest_UnlockedChapter+1)
        {
            Game_Manager.Instance.Latest_ChapterLock_Transform = this.transform;
            Game_Manager.Instance.Registered_GameObjects._Latest_ChapterLock = this.gameObject;
        }
    }

    public void Click_Action()
    {
        Game_Manager.Instance.Controllers.ChapterLockPanel.Activate(chapterNumber);
    }
}
