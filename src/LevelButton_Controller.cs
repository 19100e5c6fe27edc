/*
 * Drives one level-select button. Awake reads its level number from the GameObject name, hides the
 * stars and shows the locked material. Start runs once the server manager reports a file link; it
 * compares that number with the latest unlocked level to unlock the button, colour earned stars,
 * attach particles to the newest level and record button transforms on Game_Manager.
 * Press_Animation shrinks the button and Release_Animation plays a scale bounce; the buttonPressed
 * and _isRunning flags pair each press with its release and keep bounces from overlapping.
 * Click_Action opens the level panel only after Start has unlocked the button.
 */
using System.Collections;
using UnityEngine;

public class LevelButton_Controller : MonoBehaviour
{
    /// <summary>
    /// Captured in Awake before anything changes the scale; the press, every bounce phase and
    /// OnDisable all scale relative to it.
    /// </summary>
    private Vector3 InitialScale;

    /**
     * Vars For Color Change
     */
    public GameObject buttonBase;

    public Material lockedMat;
    public Material unlockedMat;
    
    Renderer _buttonRenderer;
    Material buttonMat;

    /**
     * Vars for Latest Unlocked Level's Particles
     */
    public GameObject latestUnlockedLevelParticles;

    /**
     * Vars for Stars
     */
    [Header("Stars")]
    public GameObject[] Stars;
    public Material     starMat;
    public Material     emptyStarMat;
    
    private bool  _isRunning = false;
    private float Scale_Factor;
    int LevelNumber;														// Brief: Level Number below One Integer.
    private bool menuSwitch = false;
    private int latestUnlockedLevel;
    private bool buttonPressed = false;

    //*********************************************************

    void Awake()
    {
        InitialScale = transform.localScale;
        
        // The GameObject name must be a plain integer such as "12"; any other name makes int.Parse
        // throw, and the rest of Awake is skipped.
        LevelNumber = int.Parse(gameObject.name);
        
        Hide_Stars();

        /**
         * Color change on awake...
         */
         _buttonRenderer = buttonBase.GetComponent<Renderer>();


        // Every button starts locked; Start swaps in unlockedMat only for reachable levels, so the
        // button stays locked if Start returns early.
        _buttonRenderer.sharedMaterial = lockedMat;
    }

    void Start()
    {
        // Without a file link the unlock data is not read, so the button keeps its locked material
        // and hidden stars, and menuSwitch stays false.
        if (!Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad())
            return;
     
        latestUnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);
        
        if (latestUnlockedLevel == LevelNumber)                            //  If it is latest level, green parts of the art will light...
        {
            GameObject latestUnlockedLevelParticlesClone;
            Vector3 particlesPosition = transform.position;
            Quaternion particlesRotation = transform.rotation;
            latestUnlockedLevelParticlesClone = Instantiate(latestUnlockedLevelParticles,
                 particlesPosition, particlesRotation);
            latestUnlockedLevelParticlesClone.transform.SetParent(transform);
            latestUnlockedLevelParticlesClone.transform.localPosition = Vector3.zero;
                    
            Game_Manager.Instance.Latest_LevelSelect_ButtonTransform = transform;

            if (latestUnlockedLevel == 1)
            {
                Game_Manager.Instance.PreLatest_LevelSelect_ButtonTransform = transform;
            }
        }
        else if (latestUnlockedLevel == (LevelNumber + 1))
        {
            Game_Manager.Instance.PreLatest_LevelSelect_ButtonTransform = transform;
        }

        // Every level up to and including the latest is playable; e.g. latest 5 unlocks buttons 1
        // to 5 and leaves 6 onward locked.
        if (latestUnlockedLevel >= LevelNumber)					    // Unlock Areas of the level.
        {
            menuSwitch = true;
            
            Show_Stars();
            Color_Stars();

            /**
             * Color change..
             */
            _buttonRenderer.sharedMaterial = unlockedMat;
        }
    }

    //******************************************************
    void Hide_Stars()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].gameObject.SetActive(false);
        }
    }
    //******************************************************
    void Show_Stars()
    {
        int _TotalStars = Stars.Length;

        for (int i = 0; i < _TotalStars; i++)
        {
            Stars[i].gameObject.SetActive(true);
        }
    }
    //******************************************************
    void Color_Stars()
    {
        int StarsOwned;
        // For level 1 a failed parse counts as zero stars; for other levels a bad Stars string
        // throws out of Start.
        if (LevelNumber == 1)
        {
            try
            {
                StarsOwned = int.Parse(Data_Vault.LevelDetails.Level[LevelNumber - 1].Stars);
            }
            catch (System.Exception)
            {
                StarsOwned = 0;
            }
        }
        else
        {
            StarsOwned = int.Parse(Data_Vault.LevelDetails.Level[LevelNumber - 1].Stars);
        }

        // Colours the first StarsOwned stars in array order; stars past that count keep the
        // material they already have.
        for (int i = 0; i < StarsOwned; i++)
        {
            Renderer Star_Renderer = Stars[i].GetComponent<Renderer>();
            Star_Renderer.sharedMaterial = starMat;
        }
    }

    //****************************
    private IEnumerator Get_Latest_UnlockedLevel()
    {
        // Polls the vault every frame until the latest unlocked level is non-zero, giving up after
        // 3 seconds of game time with an error log and Debug.Break.
        float _startTime = Time.time;
        while (true)
        {
            latestUnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);
            
            if (latestUnlockedLevel != 0)
            {
                
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
                
                if (Time.time - _startTime >= 3)
                {
                    Debug.LogError("Can't get latest unlocked level. please check");
                    Debug.Break();
                    
                    break;
                }
            }
        }
        
        yield return null;
    }
    
    //******************************************************

    public void Press_Animation()
    {
        // Presses during a running bounce are ignored, so the coroutine's start scale is not
        // disturbed.
        if (!_isRunning)
        {
            Scale_Factor = 0.95f;

            transform.localScale = InitialScale * Scale_Factor;
            
            // Links this press to the next Release_Animation; a release without an accepted press
            // does nothing.
            buttonPressed = true;
        }
    }

    public void Release_Animation()
    {
        if (!buttonPressed)
            return;
        StartCoroutine(Release_Coroutine());
    }

    /// <summary>
    /// Stopping a bounce midway would leave _isRunning true and the scale off; resetting both lets
    /// the button animate again when re-enabled.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        _isRunning = false;
        
        transform.localScale = InitialScale;
    }

    public void Click_Action()
    {
        // menuSwitch is set only by Start for unlocked levels, so clicks on locked buttons do
        // nothing.
        if (menuSwitch)
        {
            Game_Manager.Instance.Controllers.LevelSelectPanel.Activate(LevelNumber);
        }
    }

    //*********************************************************

    IEnumerator Release_Coroutine()
    {
        // A second call during a bounce exits at once.
        if (!_isRunning)
        {
            _isRunning = true;

            // Three lerp phases: 0.1 s up to 110% of InitialScale, 0.2 s down to 95%, 0.1 s back
            // to 100%; e.g. InitialScale 1 goes 0.95, 1.1, 0.95, 1.0 over about 0.4 s.
            float currentLerpTime = 0;
            float Journey_Time = 0.1f;
            Vector3 _startScale = this.transform.localScale;
            Vector3 _endScale = InitialScale * 1.1f;
            Vector3 tempScale;

            // On the last frame _lerpT can pass 1; Vector3.Lerp clamps it, and the assignment
            // after each loop snaps to the exact target.
            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
                transform.localScale = tempScale;

                yield return null;
            }
            transform.localScale = _endScale;

            currentLerpTime = 0;
            Journey_Time = 0.2f;
            _startScale = _endScale;
            _endScale = InitialScale * 0.95f;

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
                transform.localScale = tempScale;

                yield return null;
            }
            transform.localScale = _endScale;

            currentLerpTime = 0;
            Journey_Time = 0.1f;
            _startScale = _endScale;
            _endScale = InitialScale;

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                tempScale = Vector3.Lerp(_startScale, _endScale, _lerpT);
                transform.localScale = tempScale;

                yield return null;
            }
            transform.localScale = _endScale;
            // Flags clear only after the last phase, so a new press is accepted once the button is
            // back at InitialScale.
            buttonPressed = false;
            _isRunning = false;
        }
    }
    //**********************************************
}
