/*
 * Pushes this object away from a particle system when its particles hit it, constrained to the
 * bounding box of a path's points. OnParticleCollision records the direction from the particle
 * system's position toward this object and starts LerpPosition. LerpPosition eases the object
 * StepSize units along that direction over three seconds, passing each step through
 * Corrected_Position. Only one push runs at a time, and a step that would not move the object ends
 * the push early.
 */
using System;
using UnityEngine;
using System.Collections;

public class RecieveForce_OnParticlesCollision : MonoBehaviour {

    private Rigidbody _Rigidbody;

    public string ParticlesGameobjectName;

    private float ForceToRecieve = 50f;

    /// <summary>
    /// Distance in world units that one collision pushes the object.
    /// </summary>
    public float StepSize = 5f;

    private Boolean _isRunning = false;

    /// <summary>
    /// Shared between OnParticleCollision and LerpPosition; it is read once, when a push starts.
    /// </summary>
    private Vector3 Collision_Direction;

    public Ping_Bong_Path_Definition _ConstrainPath;

    IEnumerator _Coroutine;

    void Awake() {
        _Rigidbody = this.GetComponent<Rigidbody>();
    }

    void Start () {
        _Coroutine = LerpPosition();
    }


    private void OnParticleCollision(GameObject other) {

        // Ignores hits while this component is disabled and any particles whose source object has
        // a different name.
        if ( this.enabled && other.name == ParticlesGameobjectName ) {

            // Points from the particle system's position toward this object, so the push always
            // moves away from the source.
            Collision_Direction = this.transform.position - other.transform.position;

            StartCoroutine( LerpPosition() );
        }
    }

    IEnumerator LerpPosition() {

        // A collision during a running push is dropped rather than queued or restarted.
        if ( !_isRunning ) {
            
            _isRunning = true;

            Game_Manager.Instance.DebugLog( "I made it here cccccccccccccccccccccccccccccccccccc" );

            Vector3 Start_Position = this.transform.position;
            // Because the direction is normalized, the push length is always StepSize whatever the
            // distance. A zero direction stays zero, so the end equals the start and the first
            // corrected step ends the loop.
            Vector3 End_Position = Start_Position + Collision_Direction.normalized * StepSize;
            float currentLerpTime = 0;
            // Duration of a push in seconds.
            float Journey_Time = 3f;

            while ( currentLerpTime < Journey_Time ) {

                // increment timer once per frame
                currentLerpTime += Time.deltaTime;

                // lerp!
                float _lerpT = currentLerpTime / Journey_Time;
                // Sine ease-out: at 1.5 s of 3, t = 0.5 and sin(0.25π) ≈ 0.707, so the object is
                // about 71% of the way along.
                _lerpT = Mathf.Sin( _lerpT * Mathf.PI * 0.5f );

                Vector3 Temp_Position = Vector3.Lerp( Start_Position, End_Position, _lerpT );
                // Axes that fall outside the path's box keep the object's current value.
                Temp_Position = Corrected_Position( Temp_Position );

                // Ends the push when correction leaves the object where it is, for example when it
                // is blocked on every axis.
                if ( Temp_Position == this.transform.position ) {
                    Game_Manager.Instance.DebugLog( "Corrected Position same as old Position - Coroutine Exited !" );
                    break;
                }

                this.transform.position = Temp_Position;

                yield return null;
            }
                
            // Also reached after the break, so later collisions can start a new push.
            _isRunning = false;

        }
    }

    /// <summary>
    /// True only when the position lies within the path points' X and Z range, inclusive. Y is
    /// computed and logged but not tested. With point X values -2, 0 and 3, an X of 4 returns
    /// false.
    /// </summary>
    public Boolean Position_Check( Vector3 _position ) {

        // Check if the position is incompatible with the constrain path
        // ==============================================================

        Boolean _result = false;

        Single _max_X = _ConstrainPath.Points[0].position.x;        // Calculate the outer X position 
        Single _max_Y = _ConstrainPath.Points[0].position.y;        // Calculate the outer Y position
        Single _max_Z = _ConstrainPath.Points[0].position.z;        // Calculate the outer Z position
        Single _min_X = _ConstrainPath.Points[0].position.x;        // Calculate the inner X position
        Single _min_Y = _ConstrainPath.Points[0].position.y;        // Calculate the inner Y position
        Single _min_Z = _ConstrainPath.Points[0].position.z;        // Calculate the inner Z position
        // Needs at least one point in Points, since index 0 seeds the bounds. This loop widens
        // them over the rest.
        for ( Int32 x = 1; x < _ConstrainPath.Num_Of_Points(); x++ ) {
            _max_X = Mathf.Max( _max_X, _ConstrainPath.Points[x].position.x );
            _max_Y = Mathf.Max( _max_Y, _ConstrainPath.Points[x].position.y );
            _max_Z = Mathf.Max( _max_Z, _ConstrainPath.Points[x].position.z );
            _min_X = Mathf.Min( _min_X, _ConstrainPath.Points[x].position.x );
            _min_Y = Mathf.Min( _min_Y, _ConstrainPath.Points[x].position.y );
            _min_Z = Mathf.Min( _min_Z, _ConstrainPath.Points[x].position.z );
        }

        Game_Manager.Instance.DebugLog( "Highest X = " + _max_X );
        Game_Manager.Instance.DebugLog( "Lowest X = " + _min_X );
        Game_Manager.Instance.DebugLog( "Highest Y = " + _max_Y );
        Game_Manager.Instance.DebugLog( "Lowest Y = " + _min_Y );
        Game_Manager.Instance.DebugLog( "Highest Z = " + _max_Z );
        Game_Manager.Instance.DebugLog( "Lowest Z = " + _min_Z );

        Game_Manager.Instance.DebugLog( "_position = " + _position );

        // Check if X in Bounds
        if ( _position.x >= _min_X && _position.x <= _max_X ) {

            // Check if Z in Bounds
            if ( _position.z >= _min_Z && _position.z <= _max_Z ) {

                _result = true;
            }
        }

        Game_Manager.Instance.DebugLog( "result = " + _result );

        return _result;
    }


    /// <summary>
    /// Clamps per axis without moving toward the edge. With an X range of [-2, 3], current X 2.5
    /// and requested X 3.4, the result keeps X at 2.5, while in-range Y and Z are taken as
    /// requested.
    /// </summary>
    public Vector3 Corrected_Position( Vector3 _position ) {

        Vector3 _calculatedPosition = _position;

        Single _max_X = _ConstrainPath.Points[0].position.x;        // Calculate the outer X position 
        Single _max_Y = _ConstrainPath.Points[0].position.y;        // Calculate the outer Y position
        Single _max_Z = _ConstrainPath.Points[0].position.z;        // Calculate the outer Z position
        Single _min_X = _ConstrainPath.Points[0].position.x;        // Calculate the inner X position
        Single _min_Y = _ConstrainPath.Points[0].position.y;        // Calculate the inner Y position
        Single _min_Z = _ConstrainPath.Points[0].position.z;        // Calculate the inner Z position
        for ( Int32 x = 1; x < _ConstrainPath.Num_Of_Points(); x++ ) {
            _max_X = Mathf.Max( _max_X, _ConstrainPath.Points[x].position.x );
            _max_Y = Mathf.Max( _max_Y, _ConstrainPath.Points[x].position.y );
            _max_Z = Mathf.Max( _max_Z, _ConstrainPath.Points[x].position.z );
            _min_X = Mathf.Min( _min_X, _ConstrainPath.Points[x].position.x );
            _min_Y = Mathf.Min( _min_Y, _ConstrainPath.Points[x].position.y );
            _min_Z = Mathf.Min( _min_Z, _ConstrainPath.Points[x].position.z );
        }

        // Check X Bounds
        // ==============
        if ( _position.x >= _min_X && _position.x <= _max_X ) {
            _calculatedPosition.x = _position.x;
        }
        else
            _calculatedPosition.x = this.transform.position.x;


        // Check Y Bounds
        // ==============
        if ( _position.y >= _min_Y && _position.y <= _max_Y ) {
            _calculatedPosition.y = _position.y;
        }
        else
            _calculatedPosition.y = this.transform.position.y;


        // Check Z Bounds
        // ==============
        if ( _position.z >= _min_Z && _position.z <= _max_Z ) {
            _calculatedPosition.z = _position.z;
        }
        else
            _calculatedPosition.z = this.transform.position.z;

        return _calculatedPosition;
    }
}
