/*
 * Opens the winning panel when the egg clone enters this trigger; on level 50 it first pauses the
 * play timer and waits for the server's close-play request. Update_Score turns the remaining match
 * time into a percentage of the level's MatchTime, maps that to one to three stars and a score,
 * and keeps only improvements in Data_Vault. It also advances the latest unlocked level, stamps
 * the first completion time once, and refreshes the score panel and the leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class Level_Completed : MonoBehaviour
{
    int Current_Level_Number;

    void Start()
    {
        // Drops the first six characters of the scene name and parses the rest; e.g. an
        // eight-character name ending in "12" gives Substring(6, 2) = "12".
        Current_Level_Number = int.Parse(SceneManager.GetActiveScene().name.Substring(6, SceneManager.GetActiveScene().name.Length - 6));
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run this as a coroutine, so it can wait on the server
    /// request before showing the panel.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {
        // Unity still sends trigger messages to disabled components, so this check keeps a
        // disabled trigger from completing the level.
        if (!enabled)
            yield break;

        // Matches by name; an instantiated egg carries the "(Clone)" suffix.
        if (other.name == "The_Egg(Clone)")
        {
            if (Level_Controller.Instance.ActiveLevelNumber == 50)
            {
                Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();
                yield return StartCoroutine(Game_Manager.Instance.ServerManager.ClosePlayRequestV2());
            }
            Game_Manager.Instance.Controllers._Winning_Panel_Controller.Activate();
        }
    }

    void Update_Score()
    {
        #region Prepare Latest Unlocked Level

        // Below level 50 the next level is unlocked; at level 50 the latest stays at the current
        // level.
        if (Current_Level_Number < 50)
        {
            Data_Vault.Latest_UnlockedLevel = Convert.ToString(Level_Controller.Instance.ActiveLevelNumber + 1);
        }
        else
        {
            Data_Vault.Latest_UnlockedLevel = Convert.ToString(Level_Controller.Instance.ActiveLevelNumber);
        }
        #endregion

        #region ScorePanel Fixed Level_PercentageParameter
        int Mins;
        int Secs;
        Mins = Level_Controller.Instance.RemainingMatchTime.Minutes;
        Secs = Level_Controller.Instance.RemainingMatchTime.Seconds;

        // e.g. 2:30 left of a 5-minute level: RefTime 150, levelTimeInSeconds 300, percent 50,
        // which gives three stars and score 500.
        float RefTime = Mins * 60 + Secs;
        float levelTimeInSeconds = 
            (int.Parse(Data_Vault.LevelDetails.Level[Level_Controller.Instance.ActiveLevelNumber - 1].MatchTime) * 60);
        float RemainingTime_Percent = (RefTime / levelTimeInSeconds) * 100;

        if (RemainingTime_Percent >= 0 && RemainingTime_Percent < 25)
        {
            #region StarCount = 1

            int StarCount = 1;

            // Stars and Score are strings and are only raised, so a weaker replay keeps the best
            // result.
            if (StarCount > int.Parse(Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Stars))
            {
                Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Stars = StarCount.ToString();
            }


            // e.g. 12.3% gives 123; results under 30 become 30 and results over 210 become 250.
            int Score = Mathf.RoundToInt(RemainingTime_Percent * 10);

            if (Score < 30)
            {
                Score = 30;
            }
            else if (Score > 210)
            {
                Score = 250;
            }

            if (Score > int.Parse(Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Score))
            {
                Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Score = Score.ToString();
            }

            Game_Manager.Instance.DebugLog("Star Count = 1");
            #endregion
        }
        else if (RemainingTime_Percent >= 25 && RemainingTime_Percent < 50)
        {
            #region StarCount = 2

            int StarCount = 2;

            if (StarCount > int.Parse(Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Stars))
            {
                Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Stars = StarCount.ToString();
            }

            int Score = Mathf.RoundToInt(RemainingTime_Percent * 10);

            // The 25 to 50% band yields 250 to 500; anything above 470 becomes 500.
            if (Score > 470)
            {
                Score = 500;
            }

            if (Score > int.Parse(Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Score))
            {
                Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Score = Score.ToString();
            }

            Game_Manager.Instance.DebugLog("Star Count = 2");
            #endregion
        }
        else if (RemainingTime_Percent >= 50)
        {
            #region StarCount = 3

            int StarCount = 3;

            if (StarCount > int.Parse(Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Stars))
            {
                Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Stars = StarCount.ToString();
            }


            int Score = Mathf.RoundToInt(RemainingTime_Percent * 10);

            // Anything above 970 becomes 1000.
            if (Score > 970)
            {
                Score = 1000;
            }

            if (Score > int.Parse(Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Score))
            {
                Data_Vault.LevelDetails.Level[Current_Level_Number - 1].Score = Score.ToString();
            }

            Game_Manager.Instance.DebugLog("Star Count = 3");
            #endregion
        }
        #endregion

        #region FirstCompletion DateTime
        string _firsCompletionDateTimeStr = Data_Vault.LevelDetails
            .Level[Current_Level_Number - 1]
            .FirstCompletion_DateTime;

        // An unset completion is stored as DateTime.MinValue's string; only then is the server's
        // live time written, so the first completion is recorded once.
        if (_firsCompletionDateTimeStr == DateTime.MinValue.ToString())
        {
            Data_Vault.LevelDetails.Level[Current_Level_Number - 1].FirstCompletion_DateTime = Game_Manager.Instance.ServerManager.LiveDateTime().ToString();
        }
        #endregion

        Game_Manager.Instance.Controllers.ScorePanel.Update_Overall_Score();

        Game_Manager.Instance.GPGManager.UpdateScoreLeaderboard();
    }
}
