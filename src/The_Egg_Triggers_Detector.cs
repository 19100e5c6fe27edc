/*
 * Makes the egg react to named trigger colliders. While it stays in the fire or snow trigger, a
 * coroutine blends the egg's shared material from NormalMaterial toward FireMaterial or
 * SnowMaterial and drains the egg manager's health toward zero over ten seconds. Leaving that
 * trigger runs the blend backwards. Both blends share currentLerpTime, so the way back starts from
 * however far the drain got, and StopAllCoroutines with _isRunning keeps one blend running at a
 * time. Update turns zero health into an explosion or a freeze crash. Entering the crasher trigger
 * explodes the egg at once, and leaving the boundary destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class The_Egg_Triggers_Detector : MonoBehaviour {

    /// <summary>
    /// Set while the egg is inside the fire trigger, so OnTriggerStay, which fires every physics
    /// step, starts the blend only once per entry. Update also reads it to pick the crash type, and
    /// it wins over the snow flag when both are set.
    /// </summary>
    private bool Run_Once_1 = false;
    private bool Run_Once_2 = false;
    private float _t = 0f;
    private bool _isShaking = false;
    public Material NormalMaterial;
    public Material FireMaterial;
    public Material SnowMaterial;
    private Renderer _Renderer;
    /// <summary>
    /// A shared material, so every renderer using it changes along with the egg. OnDisable puts the
    /// normal look back for that reason.
    /// </summary>
    private Material _EggSharedMat;
    private bool _isRunning = false;
    private Rigidbody _Rigidbody;

    private float Shaking_Start_Frequency = 2f;
    /// <summary>
    /// Seconds for a full drain, from 100% of the starting health down to 0.
    /// </summary>
    private float Journey_Time = 10;

    /// <summary>
    /// Progress shared by both blends: LerpEgg raises it and LerpToNormal lowers it, and nothing
    /// else resets it. If the egg leaves the fire after 4 s it holds 4, and the way back counts
    /// down from there.
    /// </summary>
    private float currentLerpTime = 0;


    void Awake()
    {
        _Rigidbody = GetComponent<Rigidbody>();
        _Renderer = GetComponent<Renderer>();
        _EggSharedMat = _Renderer.sharedMaterial;
    }

    void OnDisable()
    {
        // Lerping between the same material at t 0 copies NormalMaterial's properties onto the
        // shared material, so it is not left looking burnt or frozen.
        _EggSharedMat.Lerp(NormalMaterial, NormalMaterial, 0);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.name == "Fire_Collider" && !Run_Once_1)
        {
            Run_Once_1 = true;
            // Stopped coroutines never reach their own `_isRunning = false`, so the flag is
            // cleared here by hand. Without that, the guard in LerpEgg would make the new blend
            // exit at once.
            StopAllCoroutines();
            _isRunning = false;
            StartCoroutine(LerpEgg(FireMaterial));
        }

        if (other.name == "Snow_Collider" && !Run_Once_2)
        {
            Run_Once_2 = true;
            StopAllCoroutines();
            _isRunning = false;
            StartCoroutine(LerpEgg(SnowMaterial));
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "Fire_Collider")
        {
            // Clearing the flag lets a later stay in the fire trigger start a fresh blend. It also
            // stops Update treating zero health as a fire death.
            Run_Once_1 = false;
            StopAllCoroutines();
            _isRunning = false;
            StartCoroutine(LerpToNormal(FireMaterial));
        }

        if (other.name == "Snow_Collider")
        {
            Run_Once_2 = false;
            StopAllCoroutines();
            _isRunning = false;
            StartCoroutine(LerpToNormal(SnowMaterial));
        }

        if (other.name == "Boundary")
        {
            Level_Controller._The_Egg_Manager.Destroy_Egg();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "Crasher_Collider")
        {
            // Stops any blend first, so it cannot keep writing health after the egg has exploded.
            StopAllCoroutines();
            Game_Manager.Instance.DebugLog("Crasher Collider Triggered");
            Level_Controller._The_Egg_Manager.Explode_Egg();
        }
    }

    void Update()
    {
        // Checked every frame. While health stays at or below zero and a flag is set, the crash
        // call repeats each frame. With neither flag set, zero health does nothing here.
        if(Level_Controller._The_Egg_Manager.Current_Health <= 0)
        {
            if(Run_Once_1)
            {
                Level_Controller._The_Egg_Manager.Explode_Egg();
            }

            else if(Run_Once_2)
            {
                Level_Controller._The_Egg_Manager.FreezeCrash_Egg();
            }
        }
    }

    /// <summary>
    /// Health falls linearly from the value it had when the blend began. Starting at 0 s with 100
    /// health, after 5 s t is 0.5 and health is 50. The last step can push t past 1, and Mathf.Lerp
    /// clamps that to exactly 0.
    /// </summary>
    private IEnumerator LerpEgg(Material _EndMat)
    {
        if (!_isRunning)
        {
            _isRunning = true;
            Material Start_Mat = NormalMaterial;
            Material End_Mat = _EndMat;
            float Start_Health = Level_Controller._The_Egg_Manager.Current_Health;
            float End_Health = 0;

            while (currentLerpTime < Journey_Time)
            {
                // Time advances before the pause check below, so a pause that begins this frame
                // still counts one frame of progress.
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                // Holds the blend frame by frame while the game is over or won, while the master
                // timer is off, or while the loading panel shows. Material and health stay frozen
                // during the hold.
                while (Level_Controller.Instance.Game_Over_Check() || Level_Controller.Instance.Level_Won_Check() ||
                !Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled || Game_Manager.Instance.Controllers.LoadingPanel._isActive)
                    yield return null;

                _EggSharedMat.Lerp(Start_Mat, End_Mat, _lerpT);

                float Temp_Health = Mathf.Lerp(Start_Health, End_Health, _lerpT);
                Level_Controller._The_Egg_Manager.Current_Health = Temp_Health;
                yield return null;
            }
            _isRunning = false;
            yield return null;
        }
    }

    /// <summary>
    /// Counts currentLerpTime down using unscaled time, and health is recomputed from a fixed 100
    /// rather than from a captured value. With 4 s left, t is 0.4 and health is 60. Both climb back
    /// as t falls, and the look returns toward NormalMaterial.
    /// </summary>
    private IEnumerator LerpToNormal(Material _FromMat)
    {
        if (!_isRunning)
        {
            _isRunning = true;
            Material Start_Mat = NormalMaterial;
            Material End_Mat = _FromMat;
            float Start_Health = 100f;
            float End_Health = 0;
            
            while (currentLerpTime > 0)
            {
                currentLerpTime -= Time.unscaledDeltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                while (Level_Controller.Instance.Game_Over_Check() || Level_Controller.Instance.Level_Won_Check() ||
                !Game_Manager.Instance._Timer_Manager._isMasterTimerEnabled)
                    yield return null;

                _EggSharedMat.Lerp(Start_Mat, End_Mat, _lerpT);

                float Temp_Health = Mathf.Lerp(Start_Health , End_Health, _lerpT);
                Level_Controller._The_Egg_Manager.Current_Health = Temp_Health;
                yield return null;
            }

            // The final step can drive currentLerpTime below zero, so the look and health are
            // snapped to exact normal values here. This also runs when the loop never started
            // because the time was already 0.
            _EggSharedMat.Lerp(Start_Mat, End_Mat, 0);
            Level_Controller._The_Egg_Manager.Current_Health = Start_Health;
            _isRunning = false;
            yield return null;
        }
    }
    /// <summary>
    /// Pushes the rigidbody along one axis with a force of 1000 and waits 0.1 real seconds. It then
    /// pushes back with an equal and opposite force. Any string other than x, y or z only sets and
    /// clears _isShaking.
    /// </summary>
    private IEnumerator Shake(string _axis)
    {
        _isShaking = true;
        float currentLerpTime = 0;
        float Journey_Time = 0.1f;
        float Shift_Fraction = 0.5f;
        float Intermediate_Pause = 0.1f;
        float Add_Force = 1000f;

        if(_axis == "x")
        {
            Game_Manager.Instance.DebugLog("Shaking - X");
            _Rigidbody.AddForce(new Vector3(Add_Force, 0, 0));
            yield return new WaitForSecondsRealtime(Intermediate_Pause);
            _Rigidbody.AddForce(new Vector3(-Add_Force, 0, 0));
        }

        else if(_axis == "y")
        {
            Game_Manager.Instance.DebugLog("Shaking - Y");
            _Rigidbody.AddForce(new Vector3(0, Add_Force, 0));
            yield return new WaitForSecondsRealtime(Intermediate_Pause);
            _Rigidbody.AddForce(new Vector3(0, -Add_Force, 0));
        }

        else if(_axis == "z")
        {
            Game_Manager.Instance.DebugLog("Shaking - Z");
            _Rigidbody.AddForce(new Vector3(0, 0, Add_Force));
            yield return new WaitForSecondsRealtime(Intermediate_Pause);
            _Rigidbody.AddForce(new Vector3(0, 0, -Add_Force));
        }

        _isShaking = false;

        yield return null;
    }

    void OnCollisionEnter(Collision other)
    {
        // Gravity is switched back on by the first collision after something has turned it off.
        if (!_Rigidbody.useGravity)
        {
            Game_Manager.Instance.DebugLog("Collision detected - enabling back gravity");
            _Rigidbody.useGravity = true;
        }
    }

}
