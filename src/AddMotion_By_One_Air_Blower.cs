/*
 * Moves the parent bowl of this object along a two-point path when the named air-blower collider
 * touches it. A hit starts LerpPosition, which eases the parent toward point 1 over two seconds
 * and snaps it there once within 0.5 units. It then starts Gravity_Enumerator, which, if
 * UseGravity is set and the target lies lower, waits half a second and eases the parent back down
 * by the path's length toward point 0. Every hit stops all running coroutines first, so a new push
 * replaces any rise or fall in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddMotion_By_One_Air_Blower : MonoBehaviour
{
    public string OtherColliderName = "Air_Blower_Box_Collider";
    /// <summary>
    /// Distance in world units of one push along the path direction.
    /// </summary>
    public float StepSize = 16f;
    Rigidbody _Rigidbody;
    bool _isRunning;
    /// <summary>
    /// Must have exactly two points; Awake pauses the editor and skips setup if it does not.
    /// </summary>
    public Ping_Bong_Path_Definition _ConstrainPath;
    IEnumerator _Coroutine;
    /// <summary>
    /// Cleared when point 1 is reached, and set again while a fall is still 0.5 or more from point
    /// 0.
    /// </summary>
    bool First_Lerp_Ready = true;
    bool Second_Lerp_Ready;
    /// <summary>
    /// Path vector from point 0 to point 1, cached in Awake; pushes use it normalized, so StepSize
    /// alone sets the distance.
    /// </summary>
    Vector3 Distance_Vector_1;

    IEnumerator Gravity_Coroutine;
    bool _isGravityLerping;
    /// <summary>
    /// Time since the latest hit, summed by LerpPosition; Time_Switch turns true once it reaches
    /// 0.5 s.
    /// </summary>
    float Time_Buffer;
    bool Time_Switch = true;
    public bool UseGravity;

    /// <summary>
    /// When set, a hit counts only while the parent is the level's active bowl.
    /// </summary>
    public bool eggOnboard;

    void Awake()
    {
        if (_ConstrainPath == null)
        {
            Debug.LogError("AddMotion_By_One_Air_Blower : \nPath is null - please check !");
            Debug.Break();
            return;
        }

        if (_ConstrainPath.Num_Of_Points() != 2)
        {
            Debug.LogError("AddMotion_By_One_Air_Blower : \nPath should have exactly 2 points - please check !");
            Debug.Break();
            return;
        }

        _Rigidbody = GetComponent<Rigidbody>();
        Distance_Vector_1 = (_ConstrainPath.Points[1].position - _ConstrainPath.Points[0].position);
    }

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (this.enabled == true)
        {
            if (eggOnboard == true)
            {
                if (Level_Controller.Instance.Active_Bowl_GameObject == transform.parent.gameObject &&
                    other.name == OtherColliderName)
                {
                    Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \ncollision detected........................");

                    Vector3 _localStartPosition = transform.parent.position;
                    // The target is StepSize along the path from the current position, not a path
                    // point: from (0, 0, 0) on an upward path with StepSize 16, it is (0, 16, 0).
                    Vector3 _localEndPosition = _localStartPosition + (Distance_Vector_1.normalized * StepSize);

                    Time_Buffer = 0f;

                    Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \ninterrupting all other co-routines");
                    // _isRunning has to be cleared here, because a stopped LerpPosition never
                    // reaches its own reset and the new one would return at its guard.
                    _isRunning = false;
                    StopAllCoroutines();

                    StartCoroutine(LerpPosition(1, _localStartPosition, _localEndPosition));
                }
            }
            else
            {
                // Without eggOnboard, any hit by the named collider pushes the bowl, whichever
                // bowl is active.
                if (other.name == OtherColliderName)
                {
                    Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \ncollision detected........................");

                    Vector3 _localStartPosition = transform.parent.position;
                    Vector3 _localEndPosition = _localStartPosition + (Distance_Vector_1.normalized * StepSize);

                    Time_Buffer = 0f;

                    Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \ninterrupting all other co-routines");
                    _isRunning = false;
                    StopAllCoroutines();

                    StartCoroutine(LerpPosition(1, _localStartPosition, _localEndPosition));
                }
            }
        }
    }

    IEnumerator LerpPosition(int lerpIndex, Vector3 _localStartPosition, Vector3 _localEndPosition)
    {
        // Only one push runs at a time; a second start while one is running ends at once.
        if (_isRunning == false)
        {
            _isRunning = true;
            Time_Switch = false;

            Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nLerping " + lerpIndex + " in progress...");

            float currentLerpTime = 0f;
            float Journey_Time = 2f;

            while (currentLerpTime < Journey_Time)
            {
                Time_Buffer += Time.deltaTime;

                if (Time_Buffer >= 0.5f)
                {
                    Time_Switch = true;
                }

                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;
                // Sine easing starts fast and slows near the end: at half time, t = 0.5 becomes
                // about 0.71 of the distance.
                _lerpT = Mathf.Sin(_lerpT * Mathf.PI * 0.5f);

                Vector3 Temp_Position = Vector3.Lerp(_localStartPosition, _localEndPosition, _lerpT);

                // Snapping is measured against point 1, not the lerp target, so a push that passes
                // within 0.5 of point 1 stops there even with a larger StepSize.
                float DistanceToGoal = Vector3.Distance(_ConstrainPath.Points[lerpIndex].position, transform.parent.position);

                if (DistanceToGoal <= 0.5f)
                {
                    Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nLocking into position");
                    transform.parent.position = _ConstrainPath.Points[lerpIndex].position;

                    if (lerpIndex == 1)
                    {
                        Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nfirst point reached - locking first lerp - allowing second lerp!");
                        First_Lerp_Ready = false;
                    }

                    break;
                }

                transform.parent.position = Temp_Position;
                yield return new WaitForFixedUpdate();
            }
            // The fall target is the current position minus the whole path vector, so from point 1
            // it is exactly point 0.
            Vector3 Distance_Vector = (_ConstrainPath.Points[lerpIndex].position - _ConstrainPath.Points[lerpIndex - 1].position);
            _localEndPosition = transform.parent.position - Distance_Vector;

            if (Gravity_Coroutine != null)
            {
                StopCoroutine(Gravity_Coroutine);
                // A fall stopped by StopAllCoroutines leaves _isGravityLerping set, and the new
                // fall would skip its body unless it is cleared here.
                _isGravityLerping = false;
                Gravity_Coroutine = Gravity_Enumerator(lerpIndex, transform.parent.position, _localEndPosition);
                StartCoroutine(Gravity_Coroutine);
            }
            else
            {
                Gravity_Coroutine = Gravity_Enumerator(lerpIndex, transform.parent.position, _localEndPosition);
                StartCoroutine(Gravity_Coroutine);
            }

            _isRunning = false;
        }
    }

    IEnumerator Gravity_Enumerator(int lerpIndex, Vector3 _localStartPosition, Vector3 _localEndPosition)
    {
        // The fall runs only with UseGravity set, no other fall running and a lower target;
        // otherwise the coroutine ends at once and Gravity_Coroutine stays set.
        if (UseGravity == true && _isGravityLerping == false && _localStartPosition.y > _localEndPosition.y)
        {
            _isGravityLerping = true;

            Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nLerping Gravity in progress...");
            // A hit during this half-second wait stops the fall before it begins.
            yield return new WaitForSeconds(0.5f);

            if (lerpIndex == 1)
            {
                Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nTimeout - locking second lerp");
                Second_Lerp_Ready = false;
            }

            float currentLerpTime = 0f;
            float Journey_Time = 2f;

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;

                // Cosine easing starts slowly and speeds up: at half time the bowl has covered
                // about 0.29 of the distance.
                _lerpT = 1f - Mathf.Cos(_lerpT * Mathf.PI * 0.5f);

                Vector3 Temp_Position = Vector3.Lerp(_localStartPosition, _localEndPosition, _lerpT);

                // Snapping is measured against point 0, so the fall ends there even if the target
                // lies beyond it.
                float DistanceToGoal = Vector3.Distance(_ConstrainPath.Points[lerpIndex - 1].position, transform.parent.position);

                if (DistanceToGoal >= 0.5f)
                {
                    if (lerpIndex == 1)
                    {
                        First_Lerp_Ready = true;
                    }
                }

                if (DistanceToGoal <= 0.5f)
                {
                    Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nLocking into position");
                    transform.parent.position = _ConstrainPath.Points[lerpIndex - 1].position;

                    if (lerpIndex == 1)
                    {
                        Game_Manager.Instance.DebugLog("AddMotion_By_One_Air_Blower : \nfirst point reached !");
                    }

                    break;
                }

                transform.parent.position = Temp_Position;
                yield return new WaitForFixedUpdate();
            }
            // Clearing both lets the next push start a new fall without stopping anything.
            Gravity_Coroutine = null;
            _isGravityLerping = false;
            yield break;
        }
    }
}
