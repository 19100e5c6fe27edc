/*
 * Drives the world map from touch input. A one-finger drag moves this object vertically and spins
 * Rotate_Cylinder. A tap on a button plays its press animation and then opens level select, using
 * the button parent's name as the level number. A two-finger pinch changes the camera field of
 * view within minZoom..maxZoom. Touches are ignored while disabled through Set_Active or while
 * Game_Manager reports a UI object under the touch, but Clamp_Camera still runs every frame.
 */
using UnityEngine;
using System.Collections;


// <summary>
// Allows the player to interact with the Buttons in the World Map
// <summary>
public class Touch_Controller : MonoBehaviour {
  private Camera _camera;
  public GameObject Rotate_Cylinder;
  private bool Target_Hit;
  private int Buttons_Mask;
  private bool Button_Pressed;

  public Buttons_Controller _Buttons_Controller;
  public LevelSelect_Panel_Controller _LevelSelect_Panel_Controller;

  public float moveSensitivityX = 15.0f;
  public float moveSensitivityY = 8.0f;
  public bool reversedDirections = true;
  // Zoom-in and Zoom-Out
  public float zoomSpeed = 0.5f;
  private float normalZoom = 60f;
  public float minZoom = 40f;
  public float maxZoom = 80f;
  private string Lock_1 = "Locked";
  private bool Is_Enabled = true;
  private float Cam_Ray_Length = 100.0f;
  /// <summary>
  /// Holds the parent name of the last accepted button, which Invoke_Level_Select_Panel parses as
  /// an integer.
  /// </summary>
  private string Target_Name = string.Empty;
  /// <summary>
  /// Any Moved phase between Began and Ended sets this to "ON", so a drag that starts on a button
  /// releases its animation without opening the panel.
  /// </summary>
  private string Touch_Moved_Tag = "OFF"; // ON = Touch moved , OFF = Didn't move
  public float cameraMaxY = 2525f;

    // Use this for initialization
    void Start () { 
        _camera = Camera.main;
      Buttons_Mask = LayerMask.GetMask("World_Map");
    } // Start
  
  
  
    // Update is called once per frame
    void Update () {
      Touch[] myTouches = Input.touches;
      // When this test fails, all touch handling is skipped for the frame, but the position clamp
      // below still runs.
      if (myTouches.Length > 0 && Is_Enabled && !Game_Manager.Instance.UI_Object_Detection())
      {

          // Handle single finger operations
          if (myTouches.Length == 1) {
            if (myTouches[0].phase == TouchPhase.Began) {
              Touch_Moved_Tag = "OFF";
              // Button_Pressed records a successful press so that Ended releases the same
              // Target_Name.
              if (this.Invoke_RayCast())
              {
                _Buttons_Controller.Animation_Controller(Target_Name, "isPressed", true);
                Button_Pressed = true;
              }
            } // if - touch began



            if (myTouches[0].phase == TouchPhase.Ended) {
              if (Button_Pressed) {
                  Button_Pressed = false;
                _Buttons_Controller.Animation_Controller(Target_Name, "isPressed", false);
                Target_Hit = false;
                if (Touch_Moved_Tag != "ON") {
                  Invoke_Level_Select_Panel();
                } // if
              } // if
            } // if - touch ended








            if (myTouches[0].phase == TouchPhase.Moved) {
              Touch_Moved_Tag = "ON";
              Lock_1 = "Locked";

              // Get movement of the finger since last frame
              Vector2 touchDeltaPosition = myTouches[0].deltaPosition;
              // Example: deltaPosition.x 10 px, sensitivity 15 and deltaTime 0.016 give 2.4, or
              // -2.4 when reversed. For y, 10 * 8 * 0.016 = 1.28, or -1.28 units when reversed.
              float Pos_Change_Along_XAxis = touchDeltaPosition.x * moveSensitivityX * Time.deltaTime;
              float Pos_Change_Along_YAxis = touchDeltaPosition.y * moveSensitivityY * Time.deltaTime;

              if (reversedDirections) {
                Pos_Change_Along_XAxis *= -1;
                Pos_Change_Along_YAxis *= -1;
              }
              transform.position = transform.position + new Vector3(0.0f, Pos_Change_Along_YAxis, 0.0f);
              // The X change is negated again here, so with reversedDirections the cylinder turns
              // with the raw finger sign while the vertical move is inverted.
              Rotate_Cylinder.transform.Rotate(new Vector3(0.0f, Pos_Change_Along_XAxis * -1.0f, 0.0f));
            } // if - touch moved
          } // if - myTouches.Length



          // Handle two finger operations (Stop Single Finger Operations)
          if (myTouches.Length == 2)
          {
              Lock_1 = "Locked";
            // First Touch
            Touch t1 = myTouches[0];
            Touch t2 = myTouches[1];

            // Find the position in the previous frame of each touch.
            Vector2 t1PrevPos = t1.position - t1.deltaPosition;
            Vector2 t2PrevPos = t2.position - t2.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (t1PrevPos - t2PrevPos).magnitude;
            float touchDeltaMag = (t1.position - t2.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // Change zoom based on velocity of fingers
            _camera.fieldOfView += deltaMagnitudeDiff * zoomSpeed;

            // Prevent zoom by going too far in or out
            _camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, minZoom, maxZoom);
          } // if - myTouches.Length == 2
      } // if




Clamp_Camera();
    } // Update

void Clamp_Camera()
{
Vector3 currentPosition = transform.position; // Get the current position
// Y is limited to 0..cameraMaxY, X is kept, and Z is forced to 0 every frame.
float clampedY = Mathf.Clamp(currentPosition.y, 0f, cameraMaxY); // Clamp the Y-axis position

currentPosition = new Vector3(currentPosition.x, clampedY, 0f); // Apply the constraint only on the Y-axis
transform.position = currentPosition; // Set the clamped position
} // Clamp_Camera

IEnumerator Invoke_NormalZoom() {
      float Start_Time = Time.time;
      float Ellapsed_Time = 0.0f;
      while (Ellapsed_Time < 2.0f) {
        // The step is deltaTime / 100, for example 0.00016 of the gap per frame at 60 fps, so only
        // about 2% of the distance to normalZoom is closed in the 2 s loop.
        _camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, normalZoom, Time.deltaTime / 100.0f);
        Ellapsed_Time = Time.time - Start_Time;
        yield return null;
      } // while
    } // Invoke_NormalZoom

    public void Set_Active(bool value) {
      Is_Enabled = value;
    } // Set_Active

    public bool Check_Status() {
      return Is_Enabled;
    } // Check_Status

    /// <summary>
    /// Casts up to 100 units against the World_Map layer only. A hit counts only if its collider is
    /// tagged "Buttons" and its material color is not white. A miss leaves Target_Name at its
    /// previous value.
    /// </summary>
    bool Invoke_RayCast() {
      Target_Hit = false;
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;

      if (Physics.Raycast(ray, out hit, Cam_Ray_Length, Buttons_Mask)) {
        if (hit.collider.tag == "Buttons") {
          Renderer rend = hit.collider.transform.GetComponent<Renderer>(); 

          if (rend.material.color != Color.white) {
            Target_Hit = true;
            Target_Name = hit.collider.transform.parent.name;
          } // if
        } // if
      } // if

      return Target_Hit;
    } // Invoke_RayCast

  private void Invoke_Level_Select_Panel()
  {
    // int.Parse throws a FormatException unless the button's parent is named with a plain integer.
    _LevelSelect_Panel_Controller.Activate(int.Parse(Target_Name));
  } // Invoke_Level_Select_Panel
} // class
