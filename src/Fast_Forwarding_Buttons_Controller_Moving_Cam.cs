/*
 * Shows an up or a down fast-forward button when the latest unlocked level sits far above or below
 * the camera. On request it moves the camera itself to that level's height, while turning the
 * camera cylinder to the level's rotation. Start launches a coroutine that polls the
 * Buttons_Controller until it returns a level transform, and only then does Update begin the
 * button checks. Lerp_Back starts the move, and Update advances it each frame. The move stops when
 * it finishes or when the game manager reports a drag.
 */
using System.Collections;
using UnityEngine;

public class Fast_Forwarding_Buttons_Controller_Moving_Cam : MonoBehaviour {
    public GameObject cameraGameobject;
    public Transform cameraCylinderTransform;
    public Buttons_Controller _Buttons_Controller;
    public GameObject upButton;
    public GameObject downButton;

    private Transform Latest_UnlockedLevel_Transform;
    private float Latest_UnlockedLevel_Y_Position;
    /// <summary>
    /// Added to the camera's Y to get the height compared against the level; the end position
    /// subtracts it again.
    /// </summary>
    private float Cam_Y_Offset = 40f;
    /// <summary>
    /// Vertical gap beyond which a button appears; equal or smaller gaps hide both buttons.
    /// </summary>
    public float Distance_Shift = 100f;
    private float Cam_Real_Y_Position;
    private bool Enable_Update;
    float timeTakenDuringLerp = 5f;

    private float _timeStartedLerping;
    private bool _isLerping;
    Vector3 Updated_Latest_UnlockedLevel_Position;
    Quaternion Updated_Latest_UnlockedLevel_Rotation;

    void Start() {
        StartCoroutine(Getting_Latest_Level_Transform());
    }

    IEnumerator Getting_Latest_Level_Transform() {
        Latest_UnlockedLevel_Transform = _Buttons_Controller.Get_Latest_UnlockedLevel_Transform();

        do {
            Latest_UnlockedLevel_Transform = _Buttons_Controller.Get_Latest_UnlockedLevel_Transform();

            if (Latest_UnlockedLevel_Transform != null) {
                Latest_UnlockedLevel_Y_Position = Latest_UnlockedLevel_Transform.position.y;
                // Update reads the level transform every frame, so it stays off until this has a
                // non-null value.
                Enable_Update = true;
                yield break;
            }

            // Polls once per fixed-update step until the Buttons_Controller has a level to return.
            yield return new WaitForFixedUpdate();
        } while (Latest_UnlockedLevel_Transform == null);
    }

    void Update() {
        if (Enable_Update) {

            Updated_Latest_UnlockedLevel_Position = Latest_UnlockedLevel_Transform.position;
            Updated_Latest_UnlockedLevel_Rotation = Latest_UnlockedLevel_Transform.rotation;

            // Example: camera at 200 gives 240; a level at 100 is 140 below, over 100, so the down
            // button shows and the up button hides.
            Cam_Real_Y_Position = cameraGameobject.transform.position.y + Cam_Y_Offset;

            // Setting Down
            if (Cam_Real_Y_Position - Updated_Latest_UnlockedLevel_Position.y > Distance_Shift) {
                if (downButton.activeInHierarchy == false) {
                    downButton.SetActive(true);
                }
            } else {
                if (downButton.activeInHierarchy == true) {
                    downButton.SetActive(false);
                }
            }

            // Setting Up
            if (Updated_Latest_UnlockedLevel_Position.y - Cam_Real_Y_Position > Distance_Shift) {
                if (upButton.activeInHierarchy == false) {
                    upButton.SetActive(true);
                }
            } else {
                if (upButton.activeInHierarchy == true) {
                    upButton.SetActive(false);
                }
            }
        }

        if (_isLerping) {
            float _timeSinceStarted = Time.time - _timeStartedLerping;
            // Seconds since Lerp_Back divided by the 5-second duration; Lerp clamps it, so values
            // past 1 give the end values.
            float percentageComplete = _timeSinceStarted / timeTakenDuringLerp;

            Vector3 _startingPosition;
            Vector3 _latestUnlockedLevel_Vector = new Vector3(0, Cam_Y_Offset, 0);
            Vector3 _latestUnlockedLevelUpdated_Vector = new Vector3(0, Updated_Latest_UnlockedLevel_Position.y, 0);
            Vector3 _endPosition;

            _startingPosition = cameraGameobject.transform.position;
            // An absolute target of (0, levelY − 40, 0), so X and Z head to 0. A level at 300
            // sends the camera to 260, where camera plus offset equals 300 and both buttons hide.
            _endPosition = _latestUnlockedLevelUpdated_Vector - _latestUnlockedLevel_Vector;

            Quaternion _startRotationCamera = cameraCylinderTransform.rotation;
            Quaternion _endRotationCamera = Updated_Latest_UnlockedLevel_Rotation;


            // The start is the camera's current position each frame, so each step closes the given
            // fraction of the gap remaining, not of the original distance.
            cameraGameobject.transform.position = Vector3.Lerp(_startingPosition, _endPosition, percentageComplete);
            cameraCylinderTransform.rotation = Quaternion.Lerp(_startRotationCamera, _endRotationCamera, percentageComplete);
            
            // Stop Lerping when it reaches our final position
            // Lerp back if the camera is dragged and we let go
            if (percentageComplete >= 1.0f) {
                _isLerping = false;
            }
        }

        // Checked after the move step, so a drag cancels the move from the next frame on;
        // Lerp_Back must be called again to resume.
        if (Game_Manager.Instance.Get_Dragging_State()) {
            _isLerping = false;
        }
    }

    // Called from the FF_Up/Down buttons when we release 
    public void Lerp_Back() {
        // Resets the clock, so percentageComplete restarts from 0 even if a move is already
        // running.
        _isLerping = true;
        _timeStartedLerping = Time.time;
    }
}
