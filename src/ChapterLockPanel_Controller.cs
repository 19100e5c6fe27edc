/*
 * Shows the unlock panel for a chapter and picks one of three displays. Display 0 is shown when
 * the boss level before the current gate has no parseable first-completion time. Display 1 is a
 * countdown while the unlock wait measured from that time has not yet passed. Display 2 is shown
 * once it has. While counting down, the remaining time is turned into a diamond price.
 * PaidUnlock_Action sends a price of 0 straight to the loading panel's unlock action, and any
 * other price to the purchase confirmation panel. The panel registers itself with Game_Manager's
 * Controllers in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChapterLockPanel_Controller : MonoBehaviour
{
    public Text Text_Title;
    private int chapterNumber;

    internal UI_Panel_Animations_Controller _Animations_Controller;
    private bool _isAnimation_Controller_Added = false;

    public GameObject[] Displays;

    public Text _days;
    public Text _hours;
    public Text _minutes;
    public Text _seconds;

    private bool _isTimerRunning = false;

    public Text _button_diamondsText;
    private float diamondsCount;

    private GameObject _content;

    private void Awake()
    {
        // The "Content" child carries the panel animation component, so this lookup must come
        // before Add_Animation_Controller.
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.ChapterLockPanel = this;
    }


    //This animation controller is very important, it tells the game when is the panel fully loaded, meaning that it is ready for any action. That animation flag "isLoaded" will tell all other buttons that it is ok to process request, otherwise try later !
    private void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();

        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    public void Activate(int _chapterNum)
    {
        chapterNumber = _chapterNum;
        // For example, 3 gives "Chapter 3 Unlock".
        Text_Title.text = "Chapter " + chapterNumber + " Unlock";

        if (!_isAnimation_Controller_Added) Add_Animation_Controller();

        _Animations_Controller.LoadPanel();

        // Moves the panel to the second-to-last sibling index, leaving the last slot above it.
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);


        // Example: latest level 21 means boss level 20. The check reads its completion record at
        // Level[19].
        if (Levels_Completion_Check())
        {
            if (GetRemainingTimeToUnlock() > TimeSpan.Zero)
            {
                DisplayMessage(1); //Waiting Display
            }
            else
            {
                // The price is cleared so PaidUnlock_Action takes the free unlock path.
                diamondsCount = 0;
                DisplayMessage(2); //UnlockChapter Display
            }
        }
        else
        {
            DisplayMessage(0);
        }
    }

    
    private void DisplayMessage(int _option)
    {
        // Displays needs at least three entries. An option outside the array throws
        // IndexOutOfRangeException.
        for (int i = 0; i < Displays.Length; i++)
        {
            Displays[i].SetActive(false);
        }
        Displays[_option].SetActive(true);

        if(_option == 1)
        {
            StartCoroutine(Timer());
        }
    }

    /// <summary>
    /// Rounds the remaining time up to whole seconds, so 90.3 s becomes 91 s. It then counts its
    /// own copy down by one second per WaitForSeconds(1f), refreshing the labels and price each
    /// tick, and does not re-read server time while running.
    /// </summary>
    IEnumerator Timer()
    {
        // Prevents a second countdown from starting. Close_Panel resets the flag after stopping
        // the coroutine.
        if (!_isTimerRunning)
        {
            _isTimerRunning = true;

            TimeSpan remainingTimeToUnlock = GetRemainingTimeToUnlock();
            TimeSpan tempTimeSpan = TimeSpan.FromSeconds(Math.Ceiling(remainingTimeToUnlock.TotalSeconds));

            while (true)
            {
                _days.text = tempTimeSpan.Days.ToString();
                _hours.text = tempTimeSpan.Hours.ToString();
                _minutes.text = tempTimeSpan.Minutes.ToString();
                _seconds.text = tempTimeSpan.Seconds.ToString();

                // The price is floor(remaining seconds / reference), raised to 1 while any time is
                // left and 0 at zero. With a reference of 3600, 7200 s costs 2, and 1800 s floors
                // to 0 and is raised to 1.
                float reference = float.Parse(Data_Vault.Constants.ChapterUnlock_CalculationReferenceValue);

                diamondsCount = (float) (tempTimeSpan.TotalSeconds / reference);
                diamondsCount = Mathf.Floor(diamondsCount);

                if(diamondsCount < 1)
                {
                    diamondsCount = 1;
                }
                if(tempTimeSpan.TotalSeconds == 0)
                {
                    diamondsCount = 0;
                }

                _button_diamondsText.text = diamondsCount.ToString();

                // The loop exits only after the zero state has been shown, so the price is 0 and a
                // paid click becomes a free unlock.
                if (tempTimeSpan.Equals(TimeSpan.Zero))
                {
                    break;
                }

                tempTimeSpan = tempTimeSpan.Subtract(TimeSpan.FromSeconds(1));
                yield return new WaitForSeconds(1f);
            }

            _isTimerRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// Returns the first-completion time of the boss level, plus the configured wait, minus the
    /// server's live time, floored at zero. Levels 11, 21, 31 and 41 use the chapter 2–5 spans and
    /// 50 uses the castle span. Any other level adds no wait.
    /// </summary>
    private TimeSpan GetRemainingTimeToUnlock()
    {
        TimeSpan _remainingTimetoUnlock = TimeSpan.Zero;

        DateTime _current_DateTime = Game_Manager.Instance.ServerManager.LiveDateTime();

        TimeSpan _unlockValueTimeSpan = TimeSpan.Zero;

        DateTime _current_DateTime_2 = Game_Manager.Instance.ServerManager.LiveDateTime();

        if (int.Parse(Data_Vault.Latest_UnlockedLevel) == 11)
        {
            _unlockValueTimeSpan = TimeSpan.FromSeconds(int.Parse(Data_Vault.Constants.Chapter2UnlockTimeSpan));
        }
        else if (int.Parse(Data_Vault.Latest_UnlockedLevel) == 21)
        {
            _unlockValueTimeSpan = TimeSpan.FromSeconds(int.Parse(Data_Vault.Constants.Chapter3UnlockTimeSpan));
        }
        else if (int.Parse(Data_Vault.Latest_UnlockedLevel) == 31)
        {
            _unlockValueTimeSpan = TimeSpan.FromSeconds(int.Parse(Data_Vault.Constants.Chapter4UnlockTimeSpan));
        }
        else if (int.Parse(Data_Vault.Latest_UnlockedLevel) == 41)
        {
            _unlockValueTimeSpan = TimeSpan.FromSeconds(int.Parse(Data_Vault.Constants.Chapter5UnlockTimeSpan));
        }
        else if (int.Parse(Data_Vault.Latest_UnlockedLevel) == 50)
        {
            _unlockValueTimeSpan = TimeSpan.FromSeconds(int.Parse(Data_Vault.Constants.CastleUnlockTimeSpan));
        }

        // The boss level is the one just before the gate, and Level is indexed from zero, so 11
        // gives boss 10 and index 9.
        int _boss_level_number = int.Parse(Data_Vault.Latest_UnlockedLevel) - 1;

        // Replaces the first live-time reading with the completion time. Activate calls this only
        // after Levels_Completion_Check has parsed the same entry, so Convert.ToDateTime does not
        // hit a FormatException here.
        _current_DateTime = Convert.ToDateTime(Data_Vault.LevelDetails.Level[_boss_level_number-1].FirstCompletion_DateTime);
        
        // The second live-time reading serves as "now" for the comparison.
        if (_current_DateTime.Add(_unlockValueTimeSpan) > _current_DateTime_2)
        {
            _remainingTimetoUnlock = _current_DateTime.Add(_unlockValueTimeSpan).Subtract(_current_DateTime_2);
        }
        else
        {
            _remainingTimetoUnlock = TimeSpan.Zero;
        }

        return _remainingTimetoUnlock;
    }


    /// <summary>
    /// True only at the five gate levels, and only when the preceding boss level's first-completion
    /// text parses as a DateTime.
    /// </summary>
    private bool Levels_Completion_Check()
    {
        int Latest_UnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);
        if (Latest_UnlockedLevel == 11 || Latest_UnlockedLevel == 21 || Latest_UnlockedLevel == 31 || Latest_UnlockedLevel == 41 || Latest_UnlockedLevel == 50)
        {
            int _boss_level_number = int.Parse(Data_Vault.Latest_UnlockedLevel) - 1;

            string _firstCompletionText = Data_Vault.LevelDetails.Level[_boss_level_number-1].FirstCompletion_DateTime;

            DateTime resultDateTime;
            if (DateTime.TryParse(_firstCompletionText, out resultDateTime))
            {
                return true;
            }
        }
        return false;

    }

    public void Close_Panel()
    {
        _Animations_Controller.UnLoadPanel();
        // Stopping the coroutines ends Timer mid-loop, so _isTimerRunning must be cleared or the
        // next Activate could not restart it.
        StopAllCoroutines();
        _isTimerRunning = false;
    }



    /// <summary>
    /// True when more than N days have passed since the completion time stored at index
    /// Latest_UnlockedLevel, where N runs from 2 to 6 for chapters 2 to 6. Any other chapter gets a
    /// zero span, so any positive elapsed time counts.
    /// </summary>
    private bool Remaining_Time_ToUnlock_Check(int _chapterNum)
    {
        DateTime _current_DateTime = Game_Manager.Instance.ServerManager.LiveDateTime();


        int Latest_UnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);
        DateTime _stored_DateTime = Convert.ToDateTime(Data_Vault.LevelDetails.Level[Latest_UnlockedLevel].FirstCompletion_DateTime);

        TimeSpan _unlockValueTimeSpan = TimeSpan.Zero;
        if (_chapterNum == 2)
        {
            _unlockValueTimeSpan = TimeSpan.FromDays(2);
        }
        else if (_chapterNum == 3)
        {
            _unlockValueTimeSpan = TimeSpan.FromDays(3);
        }
        else if (_chapterNum == 4)
        {
            _unlockValueTimeSpan = TimeSpan.FromDays(4);
        }
        else if (_chapterNum == 5)
        {
            _unlockValueTimeSpan = TimeSpan.FromDays(5);
        }
        else if (_chapterNum == 6)//for future long game
        {
            _unlockValueTimeSpan = TimeSpan.FromDays(6);
        }

        if (_current_DateTime - _stored_DateTime > _unlockValueTimeSpan)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void PaidUnlock_Action()
    {
        // Clicks are ignored until the panel's load animation reports it is loaded.
        if (!_Animations_Controller.isLoaded)
            return;

        if(diamondsCount == 0)
        {
            Close_Panel();
            Game_Manager.Instance.Controllers.LoadingPanel.Activate_UnlockChapter();
        }
        else
        {
            Close_Panel();
            // The price is passed as an int, and the confirmation panel checks it against the
            // diamond balance.
            Game_Manager.Instance.Controllers._ChapterLock_ConfirmPurchase_Controller.Activate(chapterNumber, (int)diamondsCount);
        }

    }

    private void OnDisable()
    {
    }

}
