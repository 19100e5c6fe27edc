/*
 * Runs one level scene as a singleton. Awake parses the level number from the scene name, resumes
 * timers, handles fairy help and clears the temporary level result. Start loads the level's
 * MatchTime and starts a one-second countdown that waits while timers are paused, dialogs are
 * open, fairy help runs or egg spawning is blocked. FixedUpdate keeps a fresh egg over the active
 * bowl and spawns a new one when none exists, the game is neither over nor won, and Game_Manager
 * allows spawning. The nested The_Egg_Manager removes the egg and its health gauge, costs a life
 * and re-allows spawning; Extras_Manager toggles slow motion and a path flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_Controller : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; a later instance destroys its own GameObject.
    /// </summary>
    public static Level_Controller Instance = null;

    /// <summary>
    /// Set when a spawn begins; while true, FixedUpdate pins the egg's x and z to the active bowl.
    /// </summary>
    public bool Just_Spawned;
    
    [HideInInspector] public string IntroText;

    private GameObject cameraGameObject;

    [HideInInspector] public GameObject Active_Bowl_GameObject;
    [HideInInspector] public Transform CameraPoint_Transform;

    private Transform Active_Bowl_Transform;

    private GameObject The_Egg_GameObject;
    private Vector3 The_Egg_Clone_Ref_Current_Position;
    private Vector3 The_Egg_Clone_Ref_Previous_Position;

    [Header("Egg Settings")]
    public bool Egg_In_Play;

    [HideInInspector] public Rigidbody The_Egg;
    public Vector3 The_Egg_Clone_Velocity;
    public GameObject SpawnParticlesPrefab;
    public GameObject HealthGagePrefab;

    [HideInInspector] public Rigidbody The_Egg_Clone;
    [HideInInspector] public GameObject Health_Gage_Clone;

    public GameObject ShellExplosion1;
    public GameObject FluidExplosion1;
    public GameObject EggBreaking1;

    /**
    * Sounds Settings
    */
    [Header("Sounds Settings")]
    
    [Header("Cameras")]
    public Follow_Active_Bowl PlayCamera;

    /// <summary>
    /// Kept here for other scripts; nothing in this class reads it.
    /// </summary>
    [HideInInspector] public float PlayCamera_LerpTime;
    float Time_Shift = 0;
    public int Active_Bowl_Number = 1;
    int Remaining_Minutes,
        Remaining_Seconds;
    /// <summary>
    /// String flag holding "Enabled" or "Disabled", switched by Enable_Firing and Disable_Firing.
    /// </summary>
    public string Firing = "Enabled";
    /// <summary>
    /// Spawn lock: "ON" from Spawn_Egg until the delayed Instantiate_The_Egg runs, so the
    /// one-second wait cannot schedule a second egg while The_Egg_Clone is still null.
    /// </summary>
    string Lock_2 = "OFF";
    GameObject Spawn_Particles_Clone;
    Vector3 The_Egg_New_Position;
    Quaternion The_Egg_New_Rotation;
    /// <summary>
    /// Read by Level_Won_Check; while true, FixedUpdate spawns no egg.
    /// </summary>
    [HideInInspector] public bool Won_Flag = false;
    private float The_Egg_Clone_Collision_With_Trigger_Y_Position;
    private bool Raycast_Object_Hit;
    
    /// <summary>
    /// Both static managers are rebuilt in every Awake, so each level gets fresh ones.
    /// </summary>
    [HideInInspector] public static The_Egg_Manager _The_Egg_Manager;
    public static Extras_Manager _Extras_Manager;

    public int ActiveLevelNumber;
    
    private bool _isCountDownTimerRunning = false;
    
    /// <summary>
    /// Set from MatchTime in Start and lowered one second per tick by CountDownTimer;
    /// Game_Over_Check treats exactly zero as time up.
    /// </summary>
    internal TimeSpan RemainingMatchTime;

    //*******************************************

    void Awake()
    {
        /*
         * Instance Create\ Destroy Section
         */
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
            Destroy(gameObject);

        /*
         * Players Main Manager
         */
        _The_Egg_Manager = new The_Egg_Manager();
        _Extras_Manager = new Extras_Manager();

        // Camera.main is the camera tagged MainCamera; the explosion effects below take their
        // rotation from it.
        cameraGameObject = Camera.main.gameObject;
        
        // Same parse as Level_Completed: the text after the first six characters of the scene
        // name, e.g. "12" from an eight-character name ending in 12.
        ActiveLevelNumber = int.Parse(SceneManager.GetActiveScene()
                .name.Substring(6, SceneManager.GetActiveScene().name.Length - 6));
        
        Game_Manager.Instance._Timer_Manager.Resume_PlayTimer();
        Game_Manager.Instance._Timer_Manager.Resume_MasterTimer();
        
        FairyHelp();
        // Clears Data_Vault.TempLevel Score, Stars and Status to null at the start of every level.
        resetTempLevelValues();
        
        Game_Manager.Instance.levelPlayStarted = true;
    }

    void FairyHelp()
    {
        // Help is offered only for levels listed in DoesLevelContainsHelp; the PlayerPrefs key is
        // the level number plus "_FiaryHelpDisplayed", read as 0 when missing.
        if (DoesLevelContainsHelp())
        {
            if (PlayerPrefs.GetInt((ActiveLevelNumber + "_FiaryHelpDisplayed")) == 0)
            {
                // If the player has already unlocked a later level, only the fairy icon appears;
                // e.g. latest 3 while playing level 1 shows the icon, while latest 1 runs
                // Activate_Help.
                if (int.Parse(Data_Vault.Latest_UnlockedLevel) > ActiveLevelNumber)
                {
                    Game_Manager.Instance.Controllers.FairyHelp.ShowFairyIcon();
                        
                }
                else
                {
                    Game_Manager.Instance.Controllers.FairyHelp.Activate_Help(ActiveLevelNumber);
                }
                
            }
            else
            {
                Game_Manager.Instance.Controllers.FairyHelp.ShowFairyIcon();
            }
        }
    }

    bool DoesLevelContainsHelp()
    {
        bool _result = false;
        
        // Only level 1 has help; adding numbers to this array enables it for more levels.
        var levelsContainsFairyHelp = new int[] { 1 };
        
        for (int i = 0; i < levelsContainsFairyHelp.Length; i++)
        {
            if (ActiveLevelNumber == levelsContainsFairyHelp[i])
            {
                _result = true;
                break;
            }
        }

        return _result;
    }

    //*******************************************

    void Start()
    {
        Game_Manager.Instance.Change_First_Launch_State();
        
        IntroText = SceneManager.GetActiveScene().name;
        
        // MatchTime is a whole number of minutes stored as a string; e.g. "3" starts a 3:00
        // countdown.
        Remaining_Minutes = int.Parse(Data_Vault.LevelDetails.Level[ActiveLevelNumber - 1].MatchTime);
        RemainingMatchTime = TimeSpan.FromMinutes(Remaining_Minutes);
        
        // The coroutine guards itself with _isCountDownTimerRunning, so a repeat start exits at
        // once.
        StartCoroutine(CountDownTimer());
        
        Game_Manager.Instance.Controllers.LevelTitelPanel.Activate();
        Game_Manager.Instance.Controllers.TimerPanel.Activate();
        
        Game_Manager.Instance._Sound_Manager.playLevelSounds();
    }
    
    /// <summary>
    /// Undoes what Start and Awake set up: stops level sounds, hides the timer panel and clears
    /// levelPlayStarted.
    /// </summary>
    void OnDisable()
    {
        Game_Manager.Instance._Sound_Manager.stopLevelSounds();
        Game_Manager.Instance.Controllers.TimerPanel.Deactivate();
        
        Game_Manager.Instance.levelPlayStarted = false;
    }


    //*********************************************

    void FixedUpdate()									// Brief: Without this method, because egg and bowl has rigidbody property, it seems that physics system
                                                        // changes egg's position while placing bowl below.
    {
        // Only x and z follow the bowl, so the fresh egg can still fall under gravity.
        if (The_Egg_Clone != null)
        {
            if (Just_Spawned == true)
                The_Egg_Clone.transform.position =
                    new Vector3(Active_Bowl_GameObject.transform.position.x, The_Egg_Clone.transform.position.y, Active_Bowl_GameObject.transform.position.z);
        }
        // Spawn particles follow the bowl every physics step while they exist.
        if (Spawn_Particles_Clone != null)
        {
            Spawn_Particles_Clone.transform.position = new Vector3(Active_Bowl_GameObject.transform.position.x, Active_Bowl_GameObject.transform.position.y, Active_Bowl_GameObject.transform.position.z);
        }

        // All four conditions must hold; isReadyToSpawnAnEgg is cleared by the egg-removal
        // coroutines and set back when they finish.
        if (The_Egg_Clone == null
            && !Game_Over_Check()
            && !Level_Won_Check()
            && Game_Manager.Instance.isReadyToSpawnAnEgg)
        {
            Spawn_Egg();
        }
    }
    //***********************************************************************************************
    void Spawn_Egg()
    {
        // The lock check makes repeated FixedUpdate calls during the spawn delay return without
        // doing anything.
        if (Lock_2 == "OFF" && The_Egg_GameObject == null)
        {
            Vector3 Spawn_particles_Position = Active_Bowl_GameObject.transform.position;
            Spawn_particles_Position.y = Spawn_particles_Position.y;
            Quaternion Spawn_particles_Rotation = UnityEngine.Random.rotation;
            Spawn_Particles_Clone = Instantiate(SpawnParticlesPrefab, Spawn_particles_Position, Spawn_particles_Rotation);
            // Invoke uses scaled time, so multiplying by timeScale keeps the real wait near one
            // second; e.g. at 0.5 the delay is 0.5 scaled seconds, which is 1 real second.
            Invoke("Instantiate_The_Egg", 1f * Time.timeScale);
            Just_Spawned = true;
            Lock_2 = "ON";
        }
    }
    //***********************************************************************************************
    void Instantiate_The_Egg()
    {
        // Each new egg starts at full health.
        _The_Egg_Manager.Current_Health = 100;
        The_Egg_New_Position = Active_Bowl_GameObject.transform.position;
        The_Egg_New_Position.y = The_Egg_New_Position.y + 1;
        The_Egg_New_Rotation = Active_Bowl_GameObject.transform.rotation;
        The_Egg_New_Rotation = UnityEngine.Random.rotation;
        The_Egg_Clone = Instantiate(The_Egg, The_Egg_New_Position, The_Egg_New_Rotation);
        Vector3 Health_Gage_Position = The_Egg_Clone.position;
        Health_Gage_Position.y = Health_Gage_Position.y;
        Quaternion Health_Gage_Rotation = Active_Bowl_GameObject.transform.rotation;
        // The gauge is not parented to the egg; the egg-removal coroutines destroy both together.
        Health_Gage_Clone = Instantiate(HealthGagePrefab, Health_Gage_Position, Health_Gage_Rotation);
        // Releasing the lock here lets the next spawn start once this egg is gone.
        Lock_2 = "OFF";
    }
    //***********************************************************************************************
    public void Set_Active_Bowl(GameObject _Object, int New_Number)
    {
        // Unlike Update_Active_Bowl_And_CameraPoint, this also stores the bowl number used by
        // Get_Active_Bowl_Num and Find_ActiveBowl_GameObject.
        Active_Bowl_GameObject = _Object;
        Active_Bowl_Number = New_Number;
    }
    //***********************************************************************************************
    public void Update_Active_Bowl_And_CameraPoint(GameObject _object1, Transform _object2)
    {
        Active_Bowl_GameObject = _object1;
        CameraPoint_Transform = _object2;
    }
    //***********************************************************************************************
    public void Set_The_Egg_Kinematic(bool value)							// Brief: This method is for taking control of egg while analogic movement.
    {
        // A kinematic egg ignores forces so scripts can move it directly; this needs an existing
        // egg clone.
        The_Egg_Clone.isKinematic = value;
        Game_Manager.Instance.DebugLog("I am here...");
    }
    //***********************************************************************************************
    public int Get_Active_Bowl_Num()
    {
        return (Active_Bowl_Number);
    }
    //***********************************************************************************************
    public void Constrain_The_Egg()											// Brief: Setting freeze constrains to The_Egg_Clone, for preventing rotation.
    {
        // Freezes rotation only, so the egg can still move.
        The_Egg_Clone.constraints = RigidbodyConstraints.FreezeRotation;
    }
    //***********************************************************************************************
    public void Set_The_Egg_Passive()
    {
    }
    //***********************************************************************************************
    void Find_ActiveBowl_GameObject()
    {
        // Find direct bowl
        Active_Bowl_GameObject = GameObject.Find("Group/Bowls/Bowl_" + Active_Bowl_Number + "/The_Bowl_With_Colliders");
        // Looks first for the collider object directly under the numbered bowl, then under its
        // Cylinder child; if neither exists it logs and leaves Active_Bowl_GameObject null.
        if (Active_Bowl_GameObject == null)
        {// Find indirect bowl
            Active_Bowl_GameObject = GameObject.Find("Group/Bowls/Bowl_" + Active_Bowl_Number + "/Cylinder/The_Bowl_With_Colliders");
            if (Active_Bowl_GameObject == null)
            {
                Game_Manager.Instance.DebugLog("Can't find activebowl gameobject");
            }
        }
    }
    //*************************************************************************************************
    void Calculate_The_Egg_Clone_Velocity()
    {
        if (The_Egg_Clone != null)
        {
            if (The_Egg_Clone_Ref_Current_Position == The_Egg_Clone_Ref_Previous_Position)
            {
                Time_Shift = 1;
            }
            // Shifts the current sample to previous before reading the new position, so the
            // difference covers exactly one frame.
            The_Egg_Clone_Ref_Previous_Position = The_Egg_Clone_Ref_Current_Position;
            The_Egg_Clone_Ref_Current_Position = The_Egg_Clone.position;
            Time_Shift = Time.deltaTime;
            // Velocity is the last frame's displacement over deltaTime; e.g. moving 0.1 units in
            // 0.02 s gives 5 units per second.
            The_Egg_Clone_Velocity = (The_Egg_Clone_Ref_Current_Position - The_Egg_Clone_Ref_Previous_Position) / Time_Shift;
        }
    }
    //**********************************************************
    private IEnumerator CountDownTimer()
    {
        if (!_isCountDownTimerRunning)
        {
            _isCountDownTimerRunning = true;
            
            while (true)
            {
                // Each tick waits, in order, for the play timer, the master timer, an empty dialog
                // list and the end of fairy help, yielding a frame at a time.
                while (!Game_Manager.Instance._Timer_Manager._isPlayTimerEnabled)
                {
                    yield return null;
                }
                while (!Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled)
                {
                    yield return null;
                }
                while (Game_Manager.Instance.ActiveDialogsList.Count > 0)
                {
                    yield return null;
                }
                while (Game_Manager.Instance.Controllers.FairyHelp._isRunning)
                {
                    yield return null;
                }
                // Fields are not padded; e.g. 1 minute 5 seconds shows "1 : 5".
                Game_Manager.Instance._Timer_Manager._timerText =
                    RemainingMatchTime.Minutes + " : " + RemainingMatchTime.Seconds;
                
                // At zero or below the coroutine stays here for good, activating the no-more-time
                // panel each frame until its animations report loaded.
                while (RemainingMatchTime <= TimeSpan.Zero)
                {
                    if (!Game_Manager.Instance.Controllers._GameOver_Panel_Controller.animationsController.isLoaded)
                    {
                        Game_Manager.Instance.Controllers._GameOver_Panel_Controller.Activate_NoMoreTime();
                    }
                    
                    yield return null;
                }
                // Time stops while an egg is being replaced.
                while (!Game_Manager.Instance.isReadyToSpawnAnEgg)
                {
                    yield return null;
                }

                // The one-second wait uses real time, so slow motion does not stretch it; slow
                // motion stops the clock instead through the play timer flag.
                RemainingMatchTime -= TimeSpan.FromSeconds(1);
                yield return new WaitForSecondsRealtime(1);

            }
        }

        yield return null;
    }
    //***********************************************************************************************
    public int Remaining_Time(string unit)
    {
        // Any unit other than "Seconds" or "Minutes" returns 0; "Minutes" truncates TotalMinutes,
        // e.g. 2:45 gives 2.
        int val = 0;
        if (unit == "Seconds")
        {
            val = RemainingMatchTime.Seconds;
        }
        if (unit == "Minutes")
        {
            val = (int)RemainingMatchTime.TotalMinutes;
        }
        return (val);
    }
    //***********************************************************************************************
    public bool Game_Over_Check()
    {
        bool val = false;
        
        // An exact match works because the countdown starts at whole minutes and steps by whole
        // seconds, so it reaches zero exactly.
        if (RemainingMatchTime == TimeSpan.Zero)
        {
            val = true;
        }
        else if (Game_Manager.Instance.Controllers.LivesPanel.Remaining_Lives() == 0)
        {
            val = true;
        }
        return (val);
    }
    //***********************************************************************************************
    void Destroy_The_Egg()
    {
        // Destroys only the egg, not its health gauge.
        Destroy(The_Egg_Clone.gameObject);
    }
    //***********************************************************************************************
    public bool Level_Won_Check()
    {
        if (Won_Flag)
        {
            return (true);
        }
        else
        {
            return (false);
        }
    }
    //************************************************************************************************
    public void Enable_Firing()
    {
        Firing = "Enabled";
    }
    //************************************************************************************************
    public void Disable_Firing()
    {
        Firing = "Disabled";
    }
    //***************************************************************************************
    public void Set_The_Egg_Collision_Y_Position()
    {
        The_Egg_Clone_Collision_With_Trigger_Y_Position = The_Egg_Clone.transform.position.y;
    }
    //******************************************************************************************
    public void Enable_Ready_To_Spawn()
    {
        Game_Manager.Instance.isReadyToSpawnAnEgg = true;
    }
    //*******************************************************************************************
    public void Update_Camera_Location()
    {
        PlayCamera.Update_Location();
    }
    //******************************************************************************************
    public void Lose_Life()
    {
        // Lose_Life is a coroutine on the lives panel, so it must be started from a MonoBehaviour
        // such as this one.
        StartCoroutine(Game_Manager.Instance.Controllers.LivesPanel.Lose_Life());
    }
    //*********************

    void resetTempLevelValues()
    {
        Game_Manager.Instance.DebugLog("Level Controller : \nResetTempLevelValues.");
        
        Data_Vault.TempLevel.Score  = null;
        Data_Vault.TempLevel.Stars  = null;
        Data_Vault.TempLevel.Status = null;
    }

    //*********************
    //*********************
    //*********************
    #region The Egg Manager Class
    public class The_Egg_Manager
    {
        public float Current_Health = 100;
        public void Destroy_Egg()
        {
            // The_Egg_Manager is not a MonoBehaviour, so its coroutines run on
            // Level_Controller.Instance and stop when that object is disabled.
            Level_Controller.Instance.StartCoroutine(DestroyEggCoroutine());
        }
        public void Explode_Egg()
        {
            Level_Controller.Instance.StartCoroutine(ExplodeEggCoroutine());
        }
        //**********************************************************************
        public void FreezeCrash_Egg()
        {
            Level_Controller.Instance.StartCoroutine(FreezeCrashEggCoroutine());
        }
        //**********************************************************************
        public IEnumerator DestroyEggCoroutine()											// Brief: Health Bar disappears immediately...
        {
            // Clearing the flag first blocks FixedUpdate spawning and freezes the countdown during
            // the replacement.
            Game_Manager.Instance.isReadyToSpawnAnEgg = false;
            UnityEngine.Object.Destroy(Level_Controller.Instance.The_Egg_Clone.gameObject);
            UnityEngine.Object.Destroy(Level_Controller.Instance.Health_Gage_Clone.gameObject);
            // This path waits for Lose_Life to finish before allowing a respawn, with no extra
            // delay.
            yield return Level_Controller.Instance.StartCoroutine(Game_Manager.Instance.Controllers.LivesPanel.Lose_Life());
            Game_Manager.Instance.isReadyToSpawnAnEgg = true;
        }
        //**********************************************************************
        public IEnumerator ExplodeEggCoroutine()
        {
            Game_Manager.Instance.isReadyToSpawnAnEgg = false;
            // Both effect positions are taken from the egg, one unit higher, before it is
            // destroyed.
            Vector3 Shell_Clone_Position = Level_Controller.Instance.The_Egg_Clone.position;
            Shell_Clone_Position.y = Shell_Clone_Position.y + 1;
            Vector3 Fluid_Clone_Position = Level_Controller.Instance.The_Egg_Clone.position;
            Fluid_Clone_Position.y = Fluid_Clone_Position.y + 1;
            UnityEngine.Object.Destroy(Level_Controller.Instance.The_Egg_Clone.gameObject);
            UnityEngine.Object.Destroy(Level_Controller.Instance.Health_Gage_Clone.gameObject);
            Game_Manager.Instance.DebugLog("The_Egg_Clone Destroyed !");
            // The life loss runs in parallel here; the respawn wait below does not depend on it.
            Level_Controller.Instance.StartCoroutine(Game_Manager.Instance.Controllers.LivesPanel.Lose_Life());
            // Explosion effects take the main camera's rotation.
            Quaternion Shell_Clone_Rotation = Level_Controller.Instance.cameraGameObject.transform.rotation;
            GameObject Shell_Clone = UnityEngine.Object.Instantiate(Level_Controller.Instance.ShellExplosion1, Shell_Clone_Position, Shell_Clone_Rotation);
            Quaternion Fluid_Clone_Rotation = Level_Controller.Instance.cameraGameObject.transform.rotation;
            GameObject Fluid_Clone = UnityEngine.Object.Instantiate(Level_Controller.Instance.FluidExplosion1, Fluid_Clone_Position, Fluid_Clone_Rotation);
            // Waits 3 real seconds, unaffected by slow motion, before allowing the next egg.
            yield return new WaitForSecondsRealtime(3);
            Game_Manager.Instance.isReadyToSpawnAnEgg = true;
        }
        //**********************************************************************
        public IEnumerator FreezeCrashEggCoroutine()
        {
            Game_Manager.Instance.isReadyToSpawnAnEgg = false;
            UnityEngine.Object.Destroy(Level_Controller.Instance.The_Egg_Clone.gameObject);
            UnityEngine.Object.Destroy(Level_Controller.Instance.Health_Gage_Clone.gameObject);
            Game_Manager.Instance.DebugLog("The_Egg_Clone Destroyed !");
            Level_Controller.Instance.StartCoroutine(Game_Manager.Instance.Controllers.LivesPanel.Lose_Life());
            Vector3 Break_Egg_Clone_Position = Level_Controller.Instance.Active_Bowl_GameObject.transform.position;
            Break_Egg_Clone_Position.y = Break_Egg_Clone_Position.y;
            Quaternion Break_Egg_Clone_Rotation = Level_Controller.Instance.cameraGameObject.transform.rotation;
            GameObject Break_Egg_Clone = UnityEngine.Object.Instantiate(Level_Controller.Instance.EggBreaking1, Break_Egg_Clone_Position, Break_Egg_Clone_Rotation);
            // Parented to the bowl so the breaking effect moves with it.
            Break_Egg_Clone.transform.parent = Level_Controller.Instance.Active_Bowl_GameObject.transform;
            yield return new WaitForSecondsRealtime(3);
            Game_Manager.Instance.isReadyToSpawnAnEgg = true;
        }
    }
    #endregion
    #region Extrases Manager Class
    public class Extras_Manager
    {
        public Time_Slowers_Class Time_Slowers = new Time_Slowers_Class();
        public class Time_Slowers_Class
        {
            //****************************************************************************
            public void Activate()
            {
                // Half speed slows physics, Invoke delays and deltaTime; pausing the play timer
                // also halts CountDownTimer, which waits on _isPlayTimerEnabled.
                Time.timeScale = 0.5f;
                Game_Manager.Instance._Timer_Manager.Pause_PlayTimer();

                Game_Manager.Instance.DebugLog("Time Slower Activated !");
            }
            //****************************************************************************
            public void De_Activate()
            {
                // Restores normal speed and resumes the play timer whether or not slow motion was
                // active.
                Time.timeScale = 1f;
                Game_Manager.Instance._Timer_Manager.Resume_PlayTimer();

                Game_Manager.Instance.DebugLog("Time Slower De-Activated !");
            }
            //****************************************************************************
        }
        public Path_Showers_Class Path_Showers = new Path_Showers_Class();
        public class Path_Showers_Class
        {
            //****************************************************************************
            public bool _isSwitched;
            public void Activate()
            {
                _isSwitched = true;
            }
            //****************************************************************************
            public void De_Activate()
            {
                _isSwitched = false;
            }
            //****************************************************************************
        }
    }
    #endregion
}
