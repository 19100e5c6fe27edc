/*
 * Shows the player's lives as icons that fade in and out, and runs a recovery countdown on two
 * timer widgets while fewer than Lives.Length lives remain. Data_Vault holds the shared state as
 * strings: RemainingLives and totalRecoveryTimeInSeconds are parsed and rewritten on every change.
 * Losing a life fades its icon out, restarts the total at one life's recovery time when the count
 * drops from full, and slides the timers out. Slide_Timers then starts StartTimers, which ticks
 * the total down once per real second and calls AddLives at the end of each per-life interval. It
 * slides the timers back in when the total reaches zero or lives are full, and a flag on each
 * coroutine makes a second call return without acting while one is marked running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LivesPanel_Controller : MonoBehaviour
{
    //////////// ==========================================================================          Components & Variables
    #region Components & Variables

    public GameObject[] Lives;
    int Available_Lives;

    public GameObject BigTimer;
    public GameObject SmallTimer;
    internal Slider BigTimer_Slider;
    internal Slider SmallTimer_Slider;
    internal Text BigTimer_Text;
    internal Text SmallTimer_Text;
    Color Temp_Color;

    bool _isRecoveryCoroutineRunning;
    Vector3 _BigTimer_StartPosition;
    Vector3 _SmallTimer_StartPosition;
    /// <summary>
    /// The timers start this many units above their rest positions; a slide out lowers them by the
    /// same amounts and a slide in raises them again.
    /// </summary>
    float _BigTimer_YShift;
    float _SmallTimer_YShift;

    /// <summary>
    /// Guards Slide_Timers so only one slide animates at a time.
    /// </summary>
    bool _isSlideTimersRunning;

    internal int _totalRecoveryTimeInSeconds;
    int Remaining_Time_In_Seconds;
    internal int _smallRecoveryTimeInSeconds;

    bool _isStartTimersRunning;

    /// <summary>
    /// True from the start of a slide out until a slide in begins; every caller checks it before
    /// asking for another slide out.
    /// </summary>
    bool _isSlidedOut;

    /// <summary>
    /// Built in PrepareLives, one CanvasGroup per life icon at the same index as Lives.
    /// </summary>
    CanvasGroup[] _canvasGroups;
    bool _isFading;

    public System.TimeSpan _totalRecoveryTimeSpan;

    bool _isLoseLifeRunning;
    bool _isAddLivesRunning;

    GameObject _content;

    /// <summary>
    /// The first Lose_Life after load fills in a missing or zero recovery total before the timers
    /// read it.
    /// </summary>
    bool firstLoseSinceGameLoad = true;

    #endregion
    //////////// ==========================================================================          Awake & Update & Disable

    void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
        RegisterPanel();
        InitiateTimers();
    }
    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.LivesPanel = this;
    }
    void InitiateTimers()
    {
        // The true argument includes inactive children, so the lookups succeed even if the timer
        // widgets are disabled.
        BigTimer_Slider = BigTimer.GetComponentInChildren<Slider>(true);
        BigTimer_Text = BigTimer.GetComponentInChildren<Text>(true);

        SmallTimer_Slider = SmallTimer.GetComponentInChildren<Slider>(true);
        SmallTimer_Text = SmallTimer.GetComponentInChildren<Text>(true);

        // Only the first missing piece is reported, and Debug.Break pauses the editor's play mode.
        if (BigTimer_Slider == null)
        {
            Debug.LogError("Can't find BigTimer Slider. Please check !");
            Debug.Break();
        }
        else if (BigTimer_Text == null)
        {
            Debug.LogError("Can't find BigTimer Text. Please check !");
            Debug.Break();
        }
        else if (SmallTimer_Slider == null)
        {
            Debug.LogError("Can't find SmallTimer Slider. Please check !");
            Debug.Break();
        }
        else if (SmallTimer_Text == null)
        {
            Debug.LogError("Can't find SmallTimer Text. Please check !");
            Debug.Break();
        }

        _BigTimer_StartPosition = BigTimer.transform.localPosition;
        _SmallTimer_StartPosition = SmallTimer.transform.localPosition;
        _BigTimer_YShift = 25;
        _SmallTimer_YShift = 50;
        // Pushes both timers up so they start hidden; Slide_Timers("Out") later lowers them by the
        // same shifts back to the captured start positions.
        BigTimer.transform.localPosition = BigTimer.transform.localPosition + new Vector3(0, _BigTimer_YShift, 0);
        SmallTimer.transform.localPosition = SmallTimer.transform.localPosition + new Vector3(0, _SmallTimer_YShift, 0);
    }

    void Start()
    {
        // Returns early unless the data file is loaded and the server manager reports a file to
        // load, so Data_Vault is read here only after both checks pass.
        if (Game_Manager.Instance.FileLoaded == false) { return; }
        if (Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad() == false)
        { return; }


        // Fewer lives than icons means a recovery is pending, so the timers are shown; e.g. 3 of 5
        // lives slides them out.
        if (int.Parse(Data_Vault.RemainingLives) < Lives.Length && _isSlidedOut == false)
        {
            StartCoroutine(Slide_Timers("Out"));
        }
    }

    //////////// ==========================================================================          Activation & Deactivation
    #region Activation & Deactivation

    public void UpdateScreen()
    {
        // Resets every icon to transparent, then fades in one icon per remaining life from index
        // 0, so icons past the count stay hidden.
        PrepareLives();

        Available_Lives = int.Parse(Data_Vault.RemainingLives);
        for (int i = 0; i < Available_Lives; i++)
        {
            StartCoroutine(Fade(Lives[i], "In", 1f));
        }

        if (int.Parse(Data_Vault.RemainingLives) < Lives.Length && _isSlidedOut == false)
        {
            StartCoroutine(Slide_Timers("Out"));
        }
    }
    void PrepareLives()
    {
        // Rebuilds the cache on each call; each life icon needs a CanvasGroup or the alpha reset
        // fails.
        _canvasGroups = new CanvasGroup[Lives.Length];
        for (int i = 0; i < Lives.Length; i++)
        {
            _canvasGroups[i] = Lives[i].GetComponent<CanvasGroup>();
        }
        for (int i = 0; i < Lives.Length; i++)
        {
            _canvasGroups[i].alpha = 0;
        }
    }

    public void FadeInLatestLife()
    {
        // Fades in the icon at index RemainingLives - 1, e.g. Lives[2] with 3 lives;
        // RemainingLives must be at least 1.
        StartCoroutine(Fade(Lives[int.Parse(Data_Vault.RemainingLives) - 1], "In", 1f));
    }

    public IEnumerator Lose_Life()
    {
        // The whole body runs before the coroutine's single yield, so the loss takes effect in the
        // frame the coroutine starts.
        if (_isLoseLifeRunning == false)
        {
            _isLoseLifeRunning = true;

            if (firstLoseSinceGameLoad == true)
            {
                // A missing or "0" total is seeded with one life's recovery time, e.g.
                // MinutesToRecoverALife "30" gives "1800".
                if (string.IsNullOrEmpty(Data_Vault.totalRecoveryTimeInSeconds) == true || Data_Vault.totalRecoveryTimeInSeconds == "0")
                {
                    Data_Vault.totalRecoveryTimeInSeconds = System.Convert.ToString(int.Parse(Data_Vault.Constants.MinutesToRecoverALife) * 60);
                }
                firstLoseSinceGameLoad = false;
            }


            Available_Lives = int.Parse(Data_Vault.RemainingLives);
            // At zero lives nothing is taken, faded or sent.
            if (Available_Lives > 0)
            {
                Data_Vault.RemainingLives = System.Convert.ToString(int.Parse(Data_Vault.RemainingLives) - 1);
                // Available_Lives still holds the count from before the decrement, so with 3 lives
                // the icon at index 2 fades out.
                StartCoroutine(Fade(Lives[Available_Lives - 1], "Out", 1f));


                if (int.Parse(Data_Vault.RemainingLives) < Lives.Length && _isSlidedOut == false)
                {
                    // Only a drop from full, e.g. 5 to 4 with five icons, restarts the total at
                    // one life's time.
                    if (int.Parse(Data_Vault.RemainingLives) == Lives.Length - 1)
                    {
                        Data_Vault.totalRecoveryTimeInSeconds = System.Convert.ToString(int.Parse(Data_Vault.Constants.MinutesToRecoverALife) * 60);
                    }
                    StartCoroutine(Slide_Timers("Out"));
                }

                // Losing the last life opens the game-over panel, unless it is already loaded, in
                // place of sending the LoseLife operation to the server manager.
                if (Remaining_Lives() == 0)
                {
                    if (Game_Manager.Instance.Controllers._GameOver_Panel_Controller.animationsController.isLoaded == false)
                    {
                        Game_Manager.Instance.Controllers._GameOver_Panel_Controller.Activate_NoMoreLives();
                    }
                }
                else
                {
                    Game_Manager.Instance.StartCoroutine(Game_Manager.Instance.ServerManager.LivesManagerV2(Game_Manager.ServerManagerClass.LivesManOperation.LoseLife));
                }
            }
            _isLoseLifeRunning = false;
        }

        yield return null;
    }
    public IEnumerator AddLives()
    {
        if (_isAddLivesRunning == false)
        {
            _isAddLivesRunning = true;

            Game_Manager.Instance.DebugLog("..... adding lives.....");


            // Waits for the server manager's AddLives operation to finish before redrawing the
            // lives and diamonds panels.
            yield return Game_Manager.Instance.StartCoroutine(Game_Manager.Instance.ServerManager.LivesManagerV2(Game_Manager.ServerManagerClass.LivesManOperation.AddLives));

            UpdateScreen();
            Game_Manager.Instance.Controllers.DiamondsPanel.UpdateScreens();

            _isAddLivesRunning = false;
        }

        yield return null;
    }

    public int Remaining_Lives()
    {
        // Parses the stored string on each call; a value that is not a number makes int.Parse
        // throw FormatException.
        return int.Parse(Data_Vault.RemainingLives);
    }

    #region Slide In - Out

    IEnumerator Slide_Timers(string _direction)
    {
        // A slide out asked for while the timers slide in waits for them, and runs unless they are out by then.
        while (_direction == "Out" && _isSlideTimersRunning) yield return null;
        // A slide in that arrives while another slide runs is dropped rather than waiting.
        if (_isSlideTimersRunning == false && (_direction != "Out" || _isSlidedOut == false))
        {
            _isSlideTimersRunning = true;
            ///////////////////////////////////////////////////////          v2.3         /////////////////////////////////////

            float currentLerpTime = 0;
            float Journey_Time = 0.5f;
            GameObject FirstObject;
            GameObject SecondObject;
            Vector3 _Start_Position1;
            Vector3 _End_Position1;
            Vector3 _Start_Position2;
            Vector3 _End_Position2;

            // For a slide out, the texts and bars are filled before the timers move, so they
            // appear showing current values.
            if (_direction == "Out")
            {
                _totalRecoveryTimeSpan = System.TimeSpan.FromSeconds(int.Parse(Data_Vault.totalRecoveryTimeInSeconds));
                // The small timer shows the part left in the current life: with 30-minute lives
                // and 2500 s total, 2500 % 1800 = 700 s, shown as 11m 40s.
                System.TimeSpan _smallRecoveryTimeSpan = System.TimeSpan.FromSeconds(_totalRecoveryTimeSpan.TotalSeconds % (60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)));


                BigTimer_Text.text = _totalRecoveryTimeSpan.Hours + "h " + _totalRecoveryTimeSpan.Minutes + "m " + _totalRecoveryTimeSpan.Seconds + "s";
                SmallTimer_Text.text = _smallRecoveryTimeSpan.Minutes + "m " + _smallRecoveryTimeSpan.Seconds + "s";

                //////////////////////           v2.3       ///////////////
                float _tempValue = Mathf.InverseLerp((60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife) * Lives.Length), 0, (int)_totalRecoveryTimeSpan.TotalSeconds);
                // The big bar fills as the total falls: InverseLerp maps the full recovery of all
                // lives (minutes × 60 × Lives.Length) to 0 and zero seconds to 1, e.g. 9000 s max
                // with 2500 s left gives about 0.72.
                BigTimer_Slider.value = Mathf.Lerp(0, 1, _tempValue);

                _tempValue = Mathf.InverseLerp((60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)), 0, (int)_smallRecoveryTimeSpan.TotalSeconds);
                // The same mapping per life: 700 s left of 1800 gives about 0.61.
                SmallTimer_Slider.value = Mathf.Lerp(0, 1, _tempValue);


                // Out lowers the big timer first and then the small one; In raises them in the
                // reverse order.
                FirstObject = BigTimer;
                SecondObject = SmallTimer;

                _Start_Position1 = FirstObject.transform.localPosition;
                _End_Position1 = FirstObject.transform.localPosition - new Vector3(0, _BigTimer_YShift, 0);
                _Start_Position2 = SecondObject.transform.localPosition;
                _End_Position2 = SecondObject.transform.localPosition - new Vector3(0, _SmallTimer_YShift, 0);

                // Set before the animation, so callers that check it during the slide already see
                // the timers as out.
                _isSlidedOut = true;
            }
            else
            {

                FirstObject = SmallTimer;
                SecondObject = BigTimer;

                _Start_Position1 = FirstObject.transform.localPosition;
                _End_Position1 = FirstObject.transform.localPosition + new Vector3(0, _SmallTimer_YShift, 0);
                _Start_Position2 = SecondObject.transform.localPosition;
                _End_Position2 = SecondObject.transform.localPosition + new Vector3(0, _BigTimer_YShift, 0);

                _isSlidedOut = false;
            }
            while (currentLerpTime < Journey_Time)
            {
                // Unscaled time keeps the slide at normal speed even when Time.timeScale is 0.
                currentLerpTime += Time.unscaledDeltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                FirstObject.transform.localPosition = Vector3.Lerp(_Start_Position1, _End_Position1, _lerpT);
                yield return null;
            }
            FirstObject.transform.localPosition = _End_Position1;


            currentLerpTime = 0;
            Journey_Time = 0.5f;

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.unscaledDeltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                SecondObject.transform.localPosition = Vector3.Lerp(_Start_Position2, _End_Position2, _lerpT);
                yield return null;
            }

            SecondObject.transform.localPosition = _End_Position2;

            // Holds for one real second after the slide before the countdown begins.
            yield return new WaitForSecondsRealtime(1f);


            if (_direction == "Out")
            {
                // Only a slide out starts the countdown; StartTimers' own guard ignores the call
                // while a countdown is marked running.
                StartCoroutine(StartTimers());
            }
            // The flag clears only after the one-second pause, so slide requests during the pause
            // are treated as if a slide were still running.
            _isSlideTimersRunning = false;
        }

        yield return null;
    }
    IEnumerator StartTimers()
    {
        if (_isStartTimersRunning == false)
        {
            _isStartTimersRunning = true;

            int protectionCounter = 0;
            // Each pass takes one second off the stored total and writes it back as a string, so
            // the countdown lives in Data_Vault rather than in a local.
            while (int.Parse(Data_Vault.totalRecoveryTimeInSeconds) > 0)
            {
                Data_Vault.totalRecoveryTimeInSeconds = System.Convert.ToString(int.Parse(Data_Vault.totalRecoveryTimeInSeconds) - 1);
                _totalRecoveryTimeSpan = System.TimeSpan.FromSeconds(int.Parse(Data_Vault.totalRecoveryTimeInSeconds));

                System.TimeSpan _smallRecoveryTimeSpan = System.TimeSpan.FromSeconds(_totalRecoveryTimeSpan.TotalSeconds % (60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)));



                BigTimer_Text.text = _totalRecoveryTimeSpan.Hours + "h " + _totalRecoveryTimeSpan.Minutes + "m " + _totalRecoveryTimeSpan.Seconds + "s";
                SmallTimer_Text.text = _smallRecoveryTimeSpan.Minutes + "m " + _smallRecoveryTimeSpan.Seconds + "s";

                //////////////////////           v2.3       ///////////////
                float _tempValue = Mathf.InverseLerp((60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife) * Lives.Length), 0, (int)_totalRecoveryTimeSpan.TotalSeconds);
                BigTimer_Slider.value = Mathf.Lerp(0, 1, _tempValue);

                _tempValue = Mathf.InverseLerp((60 * int.Parse(Data_Vault.Constants.MinutesToRecoverALife)), 0, (int)_smallRecoveryTimeSpan.TotalSeconds);
                SmallTimer_Slider.value = Mathf.Lerp(0, 1, _tempValue);


                // A remainder of 0 marks the end of a per-life interval, e.g. the total reaching
                // 1800 with 30-minute lives, and triggers AddLives.
                if (_smallRecoveryTimeSpan.TotalSeconds <= 0)
                {
                    StartCoroutine(AddLives());
                }

                // Stops at a zero total or full lives, zeroing the stored total so the next loss
                // starts fresh, and slides the timers in after half a second.
                if (int.Parse(Data_Vault.totalRecoveryTimeInSeconds) <= 0 || int.Parse(Data_Vault.RemainingLives) == Lives.Length)
                {
                    Data_Vault.totalRecoveryTimeInSeconds = "0";
                    yield return new WaitForSecondsRealtime(0.5f);
                    StartCoroutine(Slide_Timers("In"));
                    _isStartTimersRunning = false;
                    break;
                }

                protectionCounter++;

                // Waits in real time, so the countdown keeps running with the time scale at 0.
                yield return new WaitForSecondsRealtime(1f);

            }

            // When the stored total is zero or less on entry, the loop body never runs and this
            // check slides the timers back in.
            if (int.Parse(Data_Vault.totalRecoveryTimeInSeconds) <= 0 || int.Parse(Data_Vault.RemainingLives) == Lives.Length)
            {
                Data_Vault.totalRecoveryTimeInSeconds = "0";
                yield return new WaitForSecondsRealtime(0.5f);
                StartCoroutine(Slide_Timers("In"));
            }
            _isStartTimersRunning = false;

        }
        yield return null;
    }

    #endregion
    #endregion
    //////////// ==========================================================================          Working Section

    public void Confirm_Action()
    {
        // Ignored while the extras menu reports it is running; otherwise opens the lives dialog.
        if (Game_Manager.Instance.Controllers.ExtrasMenu._isExtrasControllerRunning == true)
        {
            return;
        }
        Game_Manager.Instance.Controllers._Lives_Dialog_Controller.Activate();
    }


    #region Lesson 6

    /// <summary>
    /// Fades from the group's current alpha, so a fade started mid-way continues from where it is;
    /// any direction other than "Out" fades in.
    /// </summary>
    IEnumerator Fade(GameObject _gameObject, string _direction, float _fadeTime)
    {
        float currentLerpTime = 0;
        CanvasGroup _canvasGroup = _gameObject.GetComponent<CanvasGroup>();
        float Initial_Alpha = _canvasGroup.alpha;

        float Target_Alpha;
        if (_direction == "Out")
        {
            Target_Alpha = 0;
        }
        else
        {
            Target_Alpha = 1;
        }

        while (currentLerpTime < _fadeTime)
        {
            // Unscaled time keeps fades running while the game's time scale is 0.
            currentLerpTime += Time.unscaledDeltaTime;
            float _lerpT = currentLerpTime / _fadeTime;
            float Temp_Value = Mathf.Lerp(Initial_Alpha, Target_Alpha, _lerpT);
            _canvasGroup.alpha = Temp_Value;
            yield return null;
        }
        _canvasGroup.alpha = Target_Alpha;

        yield return null;
    }

    #endregion

    /// <summary>
    /// Hide and UnHide toggle only the Content child, leaving this component's object active so its
    /// coroutines keep running.
    /// </summary>
    public void Hide()
    {
        _content.SetActive(false);
    }
    public void UnHide()
    {
        _content.SetActive(true);
    }
}
