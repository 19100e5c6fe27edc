/*
 * Drives a vertically moving camera and a rotating cylinder from mouse or touch input. Dragging
 * moves the camera along Y and turns the cylinder, and releasing starts an Inertia coroutine that
 * coasts both. A winning return or FF_Action eases them to the latest level select button instead.
 * Each frame, Update applies the drag, clamps the height, shows or hides the fast-forward buttons,
 * and blends a theme material and the skybox tint by height. Shared state includes the press
 * snapshots, coroutine handles and their running flags. Update does nothing until Start has
 * finished its setup and set Enable_Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Mouse_Controller_Moving_Cam : MonoBehaviour
{
    /// <summary>
    /// Drag offsets in screen pixels are multiplied by these. Horizontal pixels become degrees of
    /// cylinder turn and vertical pixels become world units of height, so a 200 pixel vertical drag
    /// at 0.25 gives 50 units.
    /// </summary>
    public float moveSensitivityX = 0.5f;
    public float moveSensitivityY = 0.25f;
    /// <summary>
    /// When true, both drag offsets are negated before use, so by default the camera goes down as
    /// the pointer goes up. Inertia takes its directions from the raw drag signs and does not read
    /// this flag.
    /// </summary>
    public bool reversedDirections = true;
    public float zoomSpeed = 0.5f;
    float normalZoom = 100;
    public float minZoom = 40;
    public float maxZoom = 80;

    // Bools
    bool Is_Enabled = true;

    // Private Variables
    private Camera _camera;

    // References
    public GameObject Rotate_Cylinder;

    // Position/Rotation Vectors
    public float cameraYMin = 35;
    /// <summary>
    /// These bounds cap the height in Clamp_Camera every frame and in the inertia step. They also
    /// set the full-range distance (2548 − 35 = 2513 units) that Lerp_To_LatestUnlocked_Level uses
    /// to scale its duration.
    /// </summary>
    public float cameraYMax = 2548;
    /// <summary>
    /// These are snapshots taken when the pointer is pressed. The drag is applied as an absolute
    /// offset from them rather than added per frame, so moving the pointer back to the press point
    /// returns the camera and cylinder to their press pose.
    /// </summary>
    Vector3 Hit_Mouse_Down_Position;
    Vector3 Initial_Mouse_Down_Position;
    Vector3 Initial_Transform_Position;
    Quaternion Initial_Rotate_Cylinder_Rotation;
    /// <summary>
    /// Set only when a press starts off UI. It gates the drag each frame and decides whether the
    /// release starts inertia.
    /// </summary>
    bool Mouse_Button_Pressed = false;

    // Lerp Settings
    Vector3 End_Cam_Position;
    /// <summary>
    /// Start fills these from the pre-latest and latest level select buttons. Only Y and rotation
    /// come from the buttons; X and Z keep the camera's own values.
    /// </summary>
    Vector3 Start_Cam_Position;
    Quaternion End_Cam_Rotation;
    Quaternion Start_Cam_Rotation;
    bool _isRunning;

    [Header("FastForwarding Settings")]
    public float distanceShift = 100;
    /// <summary>
    /// Each fast-forward button has a lock pair that flips together, so load and unload alternate
    /// and each fires once per crossing. Both buttons start able to load but not unload.
    /// </summary>
    bool FF_Up_Activation_Lock   = false;
    bool FF_Up_DeActivation_Lock = true;
    bool FF_Down_Activation_Lock   = false;
    bool FF_Down_DeActivation_Lock = true;

    // Enable Updates
    bool Enable_Update;

    // Theme Changing
    [Header("Environment Settings")]
    public bool _ThemeChanger = true;
    public bool _SkyboxChanger = true;
    public Material[] assignMaterials;
    Material Local_Material;
    Material Skybox_Material;
    Color  Skybox_Initial_Tint_Color;
    Color Chapter_2_Color;
    Color Chapter_3_Color;
    Color Chapter_4_Color;
    Color Chapter_5_Color;
    /// <summary>
    /// The heights form bands: 0–410 chapter 1, 410–530 blend into 2, 530–925 chapter 2, 925–1030
    /// blend into 3, 1030–1440 chapter 3, 1440–1530 blend into 4, 1530–1935 chapter 4, 1935–2030
    /// blend into 5, and above 2030 chapter 5. The transition methods handle the blend bands and
    /// the position methods handle the plain ones.
    /// </summary>
    float  Chapter_2_Start_Transition = 410;
    float  Chapter_2_End_Transition = 530;
    float  Chapter_3_Start_Transition = 925;
    float  Chapter_3_End_Transition = 1030;
    float  Chapter_4_Start_Transition = 1440;
    float  Chapter_4_End_Transition = 1530;
    float  Chapter_5_Start_Transition = 1935;
    float  Chapter_5_End_Transition = 2030;

    /// <summary>
    /// Holds whichever move-to-level coroutine was started last, by Start or by FF_Action, so that
    /// a new drag or FF_Action can stop it.
    /// </summary>
    Coroutine _lerpCoroutine;

    private void Awake()
    {
        // Stores this instance in the game manager's controller registry. This happens in Awake,
        // before any Start runs.
        RegisterController();

        // SkyBox Material
        Skybox_Material = RenderSettings.skybox;
        // Color32 channels are bytes, so 128 becomes about 0.5 once converted to Color. The tints
        // are listed in chapter order and are the endpoints of the skybox blends.
        Skybox_Initial_Tint_Color = new Color32(128, 128, 128, 128);
        Chapter_2_Color = new Color32(116, 108, 76, 128);
        Chapter_3_Color = new Color32(75, 75, 75, 128);
        Chapter_4_Color = new Color32(30, 30, 30, 128);
        Chapter_5_Color = new Color32(50, 50, 50, 128);
    }

    void RegisterController()
    {
        Game_Manager.Instance.Controllers.Mouse = this;
    }

    /// <summary>
    /// Runs as a coroutine. Enable_Update is set only at the end, so Update stays idle if Start
    /// exits early for lack of a file link, and also during the half-second wait on a winning
    /// return.
    /// </summary>
    IEnumerator Start()
    {
        if (!Game_Manager.Instance.ServerManager.IsThereALinkToAFileToLoad())
        {
            yield break;
        }

        // Both button transforms are read here without a null check, so the game manager must have
        // set them before this runs.
        Transform latestLevelSelectButtonTransform = Game_Manager.Instance.Latest_LevelSelect_ButtonTransform;
        Transform preLatestLevelSelectButtonTransform = Game_Manager.Instance.PreLatest_LevelSelect_ButtonTransform;

        // Camera Start / End Position and Rotation

        // End Position
        float endX = transform.position.x;
        float endY = latestLevelSelectButtonTransform.position.y;
        float endZ = transform.position.z;
        End_Cam_Position = new Vector3(endX, endY, endZ);
        // The rotation is applied to Rotate_Cylinder, not to this transform; the camera itself
        // only changes height.
        End_Cam_Rotation = latestLevelSelectButtonTransform.rotation;

        // Initial Position
        float startX = transform.position.x;
        float startY = preLatestLevelSelectButtonTransform.position.y;
        float startZ = transform.position.z;
        Start_Cam_Position = new Vector3(startX, startY, startZ);
        Start_Cam_Rotation = preLatestLevelSelectButtonTransform.rotation;

        // Check if the return is from a winning state
        string Return_State = Data_Vault.TempLevel.Status;
        // A winning return plays the move from the previous button to the latest one. The status
        // is rewritten to "Return" first, so a later load of the scene puts the camera straight on
        // the latest button without replaying the move.
        if (Return_State == "Winning")
        {
            // Reset Player back to a none Winning Status
            Data_Vault.TempLevel.Status = "Return";

            // Set Camera To Starting Position
            transform.position = Start_Cam_Position;
            // The environment is set once from this start height because the per-frame updates
            // have not run yet. Then, after half a second, the 2 second move to the latest button
            // begins.
            Rotate_Cylinder.transform.rotation = Start_Cam_Rotation;

            // Update Current Environment
            if (_ThemeChanger)
            { Update_Current_Position_Theme(); }
            if (_SkyboxChanger)
            { Update_Current_Position_Skybox(); }
            
            // yield WaitForSeconds
            yield return new WaitForSeconds(0.5f);

            // Launch Coroutine
            _lerpCoroutine = StartCoroutine(LerpToNextUnlocked_Level());
        }
        else
        {
            // Set Camera To End Position
            transform.position = End_Cam_Position;
            // Any other return places the camera and cylinder on the latest button at once, with
            // no animation.
            Rotate_Cylinder.transform.rotation = End_Cam_Rotation;

            // Update Current Environment
            if (_ThemeChanger)
            { Update_Current_Position_Theme(); }
            if (_SkyboxChanger)
            { Update_Current_Position_Skybox(); }
        }

        // StartCoroutine runs the move up to its first yield and then returns, so Update is
        // enabled while that move is still playing and a drag can stop it.
        Enable_Update = true;

        yield return null;
    }

    /// <summary>
    /// Picks a whole chapter from the height using only the band starts, so a height inside a blend
    /// band snaps to the incoming chapter here; Theme_Transition_Update replaces that with the
    /// blend on the next frame. Heights below 0, or at or above cameraYMax, match no branch and
    /// leave the material unchanged.
    /// </summary>
    private void Update_Current_Position_Theme()
    {
        // Chapter 1
        if (transform.position.y >= 0f && transform.position.y < Chapter_2_Start_Transition)
        {
            // Lerping a material with itself at 0 copies that chapter material's properties onto
            // Local_Material.
            Local_Material.Lerp(assignMaterials[0], assignMaterials[0], 0);
            Game_Manager.Instance.DebugLog("chapter 1 - theme loaded");
        }

        // Chapter 2
        else if (transform.position.y >= Chapter_2_Start_Transition && transform.position.y < Chapter_3_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[1], assignMaterials[1], 0);
            Game_Manager.Instance.DebugLog("chapter 2 - theme loaded");
        }

        // Chapter 3
        else if (transform.position.y >= Chapter_3_Start_Transition && transform.position.y < Chapter_4_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[2], assignMaterials[2], 0);
            Game_Manager.Instance.DebugLog("chapter 3 - theme loaded");
        }

        // Chapter 4
        else if (transform.position.y >= Chapter_4_Start_Transition && transform.position.y < Chapter_5_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[3], assignMaterials[3], 0);
            Game_Manager.Instance.DebugLog("chapter 4 - theme loaded");
        }

        // Chapter 5
        else if (transform.position.y >= Chapter_5_Start_Transition && transform.position.y < cameraYMax)
        {
            Local_Material.Lerp(assignMaterials[4], assignMaterials[4], 0);
            Game_Manager.Instance.DebugLog("chapter 5 - theme loaded");
        }
    }

    /// <summary>
    /// Uses the same chapter selection as the theme version, but writes a fixed "_Tint" colour to
    /// the current RenderSettings skybox.
    /// </summary>
    private void Update_Current_Position_Skybox()
    {
        // Chapter 1
        if (transform.position.y >= 0f && transform.position.y < Chapter_2_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Skybox_Initial_Tint_Color, Skybox_Initial_Tint_Color, 0));
        }

        // Chapter 2
        else if (transform.position.y >= Chapter_2_Start_Transition && transform.position.y < Chapter_3_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_2_Color, Chapter_2_Color, 0));
        }

        // Chapter 3
        else if (transform.position.y >= Chapter_3_Start_Transition && transform.position.y < Chapter_4_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_3_Color, Chapter_3_Color, 0));
        }

        // Chapter 4
        else if (transform.position.y >= Chapter_4_Start_Transition && transform.position.y < Chapter_5_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_4_Color, Chapter_4_Color, 0));
        }

        // Chapter 5
        else if (transform.position.y >= Chapter_5_Start_Transition && transform.position.y < cameraYMax)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_5_Color, Chapter_5_Color, 0));
        }
    }

    /// <summary>
    /// State shared with Inertia. The velocities are measured every frame in Update, and the touch
    /// values are written on release and read when Inertia starts.
    /// </summary>
    bool FF_Down_Active;
    bool FF_Up_Active;
    bool _isInertiaRunning;

    float momentum_Tree_Velocity;
    float momentum_Cylinder_Velocity;

    float touchBeginTime;
    float touchEndTime;
    Vector3 touchEndPosition;

    float _touchDuration;
    Vector3 _distanceVector;
    Coroutine _inertiaCoroutine;
    float _touchVelocity;
    Quaternion touchEndRotation;
    Quaternion _rotationVector;
    float _touchXVector;
    Vector3 mouseUpPosition;
    float _touchYVector;

    void Update()
    {
        if (Enable_Update && enabled)
        {
            currentTreePosition = transform.position;
            currentCylinderRotation = Rotate_Cylinder.transform.rotation;

            // Each speed is the change since the previous frame divided by deltaTime, so 2 units
            // moved in a 0.02 s frame gives 100 units per second. At release this reflects the
            // motion just before the finger lifts, not the whole gesture.
            momentum_Tree_Velocity = Vector3.Distance(currentTreePosition, previousTreePosition) / Time.deltaTime;
            momentum_Cylinder_Velocity = Quaternion.Angle(currentCylinderRotation, previousCylinderRotation) / Time.deltaTime;

            // Mouse Controller
            if (Input.GetMouseButtonDown(0) )
            {
                // Presses over UI are ignored entirely and leave Mouse_Button_Pressed false, so
                // neither a drag nor inertia follows from them.
                if (!Game_Manager.Instance.IsPointerOverUIObject())
                {
                    Initial_Mouse_Down_Position = Input.mousePosition; // Get Mouse Position
                    Initial_Transform_Position = this.transform.position; // Get Camera Position
                    Initial_Rotate_Cylinder_Rotation = Rotate_Cylinder.transform.rotation; // Get Cylinder Rotation
                    Mouse_Button_Pressed = true;
                    touchBeginTime = Time.time;
                }
            }
            // End-of-touch values are recorded on every release, but inertia starts only when the
            // press began off UI.
            if (Input.GetMouseButtonUp(0))
            {
                touchEndTime = Time.time;
                touchEndPosition = this.transform.position;
                touchEndRotation = Rotate_Cylinder.transform.rotation;
                mouseUpPosition = Input.mousePosition;

                if (Mouse_Button_Pressed)
                {
                    _distanceVector = touchEndPosition - Initial_Transform_Position;
                    _rotationVector = touchEndRotation * Initial_Rotate_Cylinder_Rotation;
                    _touchXVector = mouseUpPosition.x - Initial_Mouse_Down_Position.x;
                    _touchYVector = mouseUpPosition.y - Initial_Mouse_Down_Position.y;
                    _touchDuration = touchEndTime - touchBeginTime;
                    _touchVelocity = Vector3.Distance(mouseUpPosition, Initial_Mouse_Down_Position) / _touchDuration;
                    // Inertia reads the per-frame velocities and drag signs stored above at the
                    // moment it starts.
                    _inertiaCoroutine = StartCoroutine(Inertia());
                }
                
                Mouse_Button_Pressed = false;
            }

            // The order matters. The drag sets the raw height, the two clamps then pull it into
            // range, and only the clamped height drives the buttons and the environment.
            MouseDrag_Update();
            Clamp_Camera();
            ChapterLock_Clamp();
            FastForwardingButtons_Update();

            // The transition and position methods cover separate height bands, so at most one of
            // each pair writes in any frame.
            if (_ThemeChanger)
            {
                Theme_Transition_Update();
                Theme_Position_Update();
            }
            if (_SkyboxChanger)
            {
                Skybox_Transition_Update();
                Skybox_Position_Update();
            }

            // Stored last, so the next frame's difference covers all movement made since this
            // point, whether by drag, clamp or coroutine.
            previousTreePosition = currentTreePosition;
            previousCylinderRotation = currentCylinderRotation;
        }
    }

    Vector3 currentTreePosition;
    Vector3 previousTreePosition;
    Quaternion currentCylinderRotation;
    Quaternion previousCylinderRotation;

    /// <summary>
    /// Coasts the camera and cylinder for 2 seconds, starting from the captured velocities. Speed
    /// fades by 1 − sin(t·π/2): at 1 s, t is 0.5 and sin(π/4) ≈ 0.707, so speed is about 29% of the
    /// start. If an Inertia is already running, the new one exits at once.
    /// </summary>
    IEnumerator Inertia()
    {
        if (_isInertiaRunning == false)
        {
            _isInertiaRunning = true;

            // Initialization
            float currentLerpTime = 0;
            float Journey_Time = 2;

            // Start Vector
            Vector3 _startPosition = transform.position;
            Quaternion _startRotation = Rotate_Cylinder.transform.rotation;
            float _localmomentum_Tree_Velocity = momentum_Tree_Velocity;
            float _localmomentum_Cylinder_Velocity = momentum_Cylinder_Velocity;

            // Direction
            Vector3 Rotation_Vector;
            // Direction depends only on the sign of the drag. A drag to the right turns the
            // cylinder toward positive Y, and left or none toward negative Y. An upward drag moves
            // the camera down, and down or none moves it up.
            if (_touchXVector > 0)
            { Rotation_Vector = new Vector3(0, 1f, 0); }
            else
            { Rotation_Vector = new Vector3(0, -1f, 0); }

            Vector3 Translation_Vector;
            if (_touchYVector > 0)
            { Translation_Vector = new Vector3(0, -1f, 0);  }
            else
            { Translation_Vector = new Vector3(0, 1f, 0); }

            // Destination Vector
            
            float stepFactor = 2;
            if (_touchDuration < 0.5)
            {
                _touchDuration = 0.5f;
            }

            Vector3 _endPosition = _startPosition + (_distanceVector * stepFactor / _touchDuration); 
            Quaternion _endRotation = _startRotation * Quaternion.Euler(0, _touchXVector * 5000, 0);

            while (currentLerpTime < Journey_Time)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / Journey_Time;
                _lerpT = Mathf.Sin(_lerpT * Mathf.PI * 0.5f);

                float rotationSpeedLerp = Mathf.Lerp(1, 0, _lerpT);
                float translationSpeedLerp = Mathf.Lerp(1, 0, _lerpT);
                
                
                
                // Rotate adds to the current rotation each frame, so the total turn is the sum of
                // the fading per-frame steps rather than a lerp to a target.
                Rotate_Cylinder.transform.Rotate( Rotation_Vector * Time.deltaTime * rotationSpeedLerp * _localmomentum_Cylinder_Velocity);

                // Height changes only while strictly inside the camera bounds and, when chapter
                // locking is "1", below the latest chapter lock. Outside that range the rotation
                // keeps coasting but the height stays. Translate moves in this transform's local
                // space.
                if ( transform.position.y > cameraYMin && transform.position.y < cameraYMax )
                {
                    if (Data_Vault.ChapterLocking_Enabled == "1")
                    {
                        if (transform.position.y > cameraYMin && transform.position.y < Game_Manager.Instance.Latest_ChapterLock_Transform.position.y)
                        {
                            transform.Translate( Translation_Vector * Time.deltaTime * translationSpeedLerp * _localmomentum_Tree_Velocity);
                        }
                    }
                    else
                    {
                        transform.Translate( Translation_Vector * Time.deltaTime * translationSpeedLerp * _localmomentum_Tree_Velocity);
                    }
                }
                

                yield return null;
            }           
            _isInertiaRunning = false;
        }

        yield return null;
    }

    /// <summary>
    /// While the pointer is held, any running move-to-level or inertia coroutine is stopped every
    /// frame, so only the drag moves the camera.
    /// </summary>
    void MouseDrag_Update()
    {
        if (Mouse_Button_Pressed)
        {
            if (_lerpCoroutine != null)
            {
                StopCoroutine(_lerpCoroutine);
                _isRunning = false;
            }
            if (_inertiaCoroutine != null)
            {
                StopCoroutine(_inertiaCoroutine);
                _isInertiaRunning = false;
            }

            float newTransformX;
            float newTransformY;
            Vector3 delta = Input.mousePosition - Initial_Mouse_Down_Position;
            var mouseDragDistance = Vector3.Distance(Input.mousePosition, Initial_Mouse_Down_Position);

            // Any move away from the press point, even one pixel, reports dragging to the game
            // manager; being exactly on the press point reports not dragging.
            if (mouseDragDistance > Vector3.zero.magnitude)
            {
                Game_Manager.Instance.Update_Dragging_State(true);
            }
            else
            {
                Game_Manager.Instance.Update_Dragging_State(false);
            }

            // Rotating Cylinder
            newTransformX = delta.x * moveSensitivityX;

            // Moving Tree
            newTransformY = delta.y * moveSensitivityY;

            // Example: a delta.x of 100 at 0.5 gives 50, which becomes −50 here; the Euler below
            // negates it again, so the cylinder ends 50 degrees from its press rotation. A delta.y
            // of 200 at 0.25 becomes −50, so the camera sits 50 units below its press height.
            // Movement is skipped while the pointer is over a UI element.
            if (reversedDirections == true)
            {
                newTransformX *= -1;
                newTransformY *= -1;
            }

            // Skip moving while the pointer is over a UI item, so touches don't act on what lies behind it.
            if (!EventSystem.current.IsPointerOverGameObject() )
            {
                // Moving Tree
                transform.position = Initial_Transform_Position + new Vector3(0, newTransformY, 0);

                // Rotating Cylinder
                Rotate_Cylinder.transform.rotation = Initial_Rotate_Cylinder_Rotation * Quaternion.Euler(new Vector3(0, newTransformX * -1, 0));
            }
        }
    }
    /// <summary>
    /// Shows and hides the up and down fast-forward buttons from the camera's height relative to
    /// the latest level select button. Show and hide happen at different distances, so a camera
    /// resting near one boundary does not make a button flicker. int.Parse throws if the stored
    /// level string is not an integer.
    /// </summary>
    private void FastForwardingButtons_Update()
    {
        int Latest_UnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);

        // When chapter locking is "1" and the latest unlocked level is one of these values, the
        // method returns before touching the buttons, leaving them as they were.
        if (Latest_UnlockedLevel == 11 || Latest_UnlockedLevel == 21 || Latest_UnlockedLevel == 31
            || Latest_UnlockedLevel == 41 || Latest_UnlockedLevel == 50)
        {
            if (Data_Vault.ChapterLocking_Enabled == "1")
            {
                return;
            }
        }

        /***********************
         Latest Unlocked Level
         ***********************/
        // Active Down
        if (!FF_Down_Activation_Lock)
        {
            // The Down button appears once the camera is 100 or more units above the latest
            // button. For example, at 120 above it loads, drifting back to 60 keeps it, and it
            // unloads only at 50 or less.
            if ((this.transform.position.y - Game_Manager.Instance.Latest_LevelSelect_ButtonTransform.position.y) >= 100f)
            {
                Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.LoadButton(FastForwardingButtons_Controller.buttonsEnum.Down);
                FF_Down_Activation_Lock = true;
                FF_Down_DeActivation_Lock = false;
            }
        }

        // DeActivate Down
        if (!FF_Down_DeActivation_Lock)
        {
            if ((this.transform.position.y - Game_Manager.Instance.Latest_LevelSelect_ButtonTransform.position.y) <= 50f)
            {
                // Unloading waits until the panel reports the button as loaded. Until then the
                // locks stay as they are and this check repeats every frame.
                if (Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.IsButtonLoaded(FastForwardingButtons_Controller.buttonsEnum.Down))
                {
                    Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.UnLoadButton(FastForwardingButtons_Controller.buttonsEnum.Down);
                    FF_Down_DeActivation_Lock = true;
                    FF_Down_Activation_Lock = false;
                }
            }
        }

        /**************************
            Latest Level Button
         **************************/
        // Active Up
        if (!FF_Up_Activation_Lock)
        {
            // Mirrors the Down logic below the button: the Up button shows at 100 or more units
            // below and hides once the camera is back within 50 below.
            if ((this.transform.position.y - Game_Manager.Instance.Latest_LevelSelect_ButtonTransform.position.y) <= -100f)
            {
                Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.LoadButton( FastForwardingButtons_Controller.buttonsEnum.Up );
                FF_Up_Activation_Lock = true;
                FF_Up_DeActivation_Lock = false;
            }
        }

        // DeActivate Up
        if (!FF_Up_DeActivation_Lock)
        {
            if ((this.transform.position.y - Game_Manager.Instance.Latest_LevelSelect_ButtonTransform.position.y) >= -50f)
            {
                if (Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.IsButtonLoaded(FastForwardingButtons_Controller.buttonsEnum.Up))
                {
                    Game_Manager.Instance.Controllers.FastForwardingButtonsPanel.UnLoadButton(FastForwardingButtons_Controller.buttonsEnum.Up);
                    FF_Up_DeActivation_Lock = true;
                    FF_Up_Activation_Lock = false;
                }
            }
        }
    }
    /// <summary>
    /// Inside a blend band, the material is interpolated between the two neighbouring chapters by
    /// how far through the band the camera is. For example, at height 470 in the 410–530 band,
    /// InverseLerp gives 0.5, an even blend of materials 0 and 1. An empty material array logs an
    /// error and pauses the editor through Debug.Break instead.
    /// </summary>
    private void Theme_Transition_Update()
    {
        if (assignMaterials.Length == 0)
        {
            Debug.LogError("Tree materials can not be null.");
            Debug.Break();
        }
        else
        {
            // Chapter 2
            if (transform.position.y >= Chapter_2_Start_Transition && transform.position.y < Chapter_2_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_2_Start_Transition, Chapter_2_End_Transition, transform.position.y);

                //blend the materials
                Local_Material.Lerp(assignMaterials[0], assignMaterials[1], sourceAmount);
            }

            // Chapter 3
            else if (transform.position.y >= Chapter_3_Start_Transition && transform.position.y < Chapter_3_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_3_Start_Transition, Chapter_3_End_Transition, transform.position.y);

                //blend the materials
                Local_Material.Lerp(assignMaterials[1], assignMaterials[2], sourceAmount);
            }

            // Chapter 4
            else if (transform.position.y >= Chapter_4_Start_Transition && transform.position.y < Chapter_4_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_4_Start_Transition, Chapter_4_End_Transition, transform.position.y);

                //blend the materials
                Local_Material.Lerp(assignMaterials[2], assignMaterials[3], sourceAmount);

            }

            // Chapter 5
            else if ( transform.position.y >= Chapter_5_Start_Transition && transform.position.y < Chapter_5_End_Transition )
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_5_Start_Transition, Chapter_5_End_Transition, transform.position.y);

                //blend the materials
                Local_Material.Lerp(assignMaterials[3], assignMaterials[4], sourceAmount);
            }
        }
    }

    /// <summary>
    /// Sets the plain chapter material outside the blend bands. The chapter 5 branch here has no
    /// upper bound, while the start-up version stops below cameraYMax.
    /// </summary>
    private void Theme_Position_Update()
    {
        // Chapter 1
        if (transform.position.y >= 0f && transform.position.y < Chapter_2_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[0], assignMaterials[0], 0);
        }
        // Chapter 2
        else if (transform.position.y >= Chapter_2_End_Transition && transform.position.y < Chapter_3_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[1], assignMaterials[1], 0);
        }

        // Chapter 3
        else if (transform.position.y >= Chapter_3_End_Transition && transform.position.y < Chapter_4_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[2], assignMaterials[2], 0);
        }

        // Chapter 4
        else if (transform.position.y >= Chapter_4_End_Transition && transform.position.y < Chapter_5_Start_Transition)
        {
            Local_Material.Lerp(assignMaterials[3], assignMaterials[3], 0);

        }

        // Chapter 5
        else if (transform.position.y >= Chapter_5_End_Transition)
        {
            Local_Material.Lerp(assignMaterials[4], assignMaterials[4], 0);
        }
    }
    /// <summary>
    /// Uses the same band logic as the theme blend, but interpolates the skybox tint. For example,
    /// at 1485, halfway through 1440–1530, each channel is midway between chapter 3's 75 and
    /// chapter 4's 30, which is 52.5 out of 255.
    /// </summary>
    private void Skybox_Transition_Update()
    {
        if (assignMaterials.Length == 0)
        {
            Debug.LogError("Tree materials can not be null.");
            Debug.Break();
        }
        else
        {
            // Chapter 2
            if (transform.position.y >= Chapter_2_Start_Transition && transform.position.y < Chapter_2_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_2_Start_Transition, Chapter_2_End_Transition, transform.position.y);
                //blend the materials
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Skybox_Initial_Tint_Color, Chapter_2_Color, sourceAmount));
            }

            // Chapter 3
            else if (transform.position.y >= Chapter_3_Start_Transition && transform.position.y < Chapter_3_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_3_Start_Transition, Chapter_3_End_Transition, transform.position.y);

                //blend the materials
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_2_Color, Chapter_3_Color, sourceAmount));
            }

            // Chapter 4
            else if (transform.position.y >= Chapter_4_Start_Transition && transform.position.y < Chapter_4_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_4_Start_Transition, Chapter_4_End_Transition, transform.position.y);

                //blend the materials
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_3_Color, Chapter_4_Color, sourceAmount));

            }

            // Chapter 5
            else if (transform.position.y >= Chapter_5_Start_Transition && transform.position.y < Chapter_5_End_Transition)
            {
                // amounts
                float sourceAmount = Mathf.InverseLerp(Chapter_5_Start_Transition, Chapter_5_End_Transition, transform.position.y);

                //blend the materials
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_4_Color, Chapter_5_Color, sourceAmount));
            }
        }
    }
    
    /// <summary>
    /// Sets the plain chapter tint outside the blend bands, using the same heights as
    /// Theme_Position_Update.
    /// </summary>
    private void Skybox_Position_Update()
    {
        // Chapter 1
        if (transform.position.y >= 0f && transform.position.y < Chapter_2_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Skybox_Initial_Tint_Color, Skybox_Initial_Tint_Color, 0));
        }
        // Chapter 2
        else if (transform.position.y >= Chapter_2_End_Transition && transform.position.y < Chapter_3_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_2_Color, Chapter_2_Color, 0));
        }

        // Chapter 3
        else if (transform.position.y >= Chapter_3_End_Transition && transform.position.y < Chapter_4_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_3_Color, Chapter_3_Color, 0));
        }

        // Chapter 4
        else if (transform.position.y >= Chapter_4_End_Transition && transform.position.y < Chapter_5_Start_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_4_Color, Chapter_4_Color, 0));

        }

        // Chapter 5
        else if (transform.position.y >= Chapter_5_End_Transition)
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_5_Color, Chapter_5_Color, 0));
        }
    }
    /// <summary>
    /// Keeps the height within cameraYMin to cameraYMax and also sets Z to 0 on every call, so the
    /// Z that Start placed is overwritten on the first update.
    /// </summary>
    private void Clamp_Camera()
    {
        Vector3 pos = transform.position;
        float clampedY = Mathf.Clamp(pos.y, cameraYMin, cameraYMax);
        pos = new Vector3(pos.x, clampedY, 0);
        transform.position = pos;
    }
    /// <summary>
    /// With chapter locking "1" and a lock transform present, this lowers the ceiling to the lock's
    /// height. It runs after Clamp_Camera, so the lower ceiling is the one that holds.
    /// </summary>
    private void ChapterLock_Clamp()
    {
        if (Game_Manager.Instance.Latest_ChapterLock_Transform == null)
        {
            return;
        }

        if (Data_Vault.ChapterLocking_Enabled == "1")
        {
            Vector3 pos = transform.position;
            float Y_Min = cameraYMin;
            float Y_Max = Game_Manager.Instance.Latest_ChapterLock_Transform.position.y;
            float clampedY = Mathf.Clamp(pos.y, Y_Min, Y_Max);
            
            pos = new Vector3(pos.x, clampedY, 0);
            transform.position = pos;
        }
    }
    /// <summary>
    /// Stops any move-to-level and inertia coroutines and clears their flags, so the new
    /// coroutine's guard does not see a stale running flag and quit. Then it starts the move to the
    /// latest level.
    /// </summary>
    public void FF_Action()
    {
        // Stop inertia if moving
        if (_lerpCoroutine != null)
        {
            StopCoroutine(_lerpCoroutine);
            _isLerp_To_LatestUnlocked_LevelRunning = false;
        }

        if (_inertiaCoroutine != null)
        {
            StopCoroutine(_inertiaCoroutine);
            _isInertiaRunning = false;
        }

        _lerpCoroutine = StartCoroutine(Lerp_To_LatestUnlocked_Level());
    }
    bool _isLerp_To_LatestUnlocked_LevelRunning;
    bool _isLerpToNextUnlockedLevelRunning;
    /// <summary>
    /// The duration scales with distance: the full 2513 unit range takes 20 s, so being 251.3 units
    /// from the end gives 2 s. Already at the end gives 0 s, which skips the loop and goes straight
    /// to the final pose.
    /// </summary>
    IEnumerator Lerp_To_LatestUnlocked_Level()
    {
        
        if (_isLerp_To_LatestUnlocked_LevelRunning == false)
        {
            _isLerp_To_LatestUnlocked_LevelRunning = true;

            // Initialization
            float currentLerpTime = 0;

            // Start Vector
            Vector3 _startPosition = transform.position;
            Quaternion _startRotation = Rotate_Cylinder.transform.rotation;

            // End Vector
            Vector3 _endPosition = End_Cam_Position;
            Quaternion _endRotation = End_Cam_Rotation;

            // Speed
            Vector3 _pointA = new Vector3(0, cameraYMin, 0);
            Vector3 _pointB = new Vector3(0, cameraYMax, 0);
            float   _fullDistance = Vector3.Distance( _pointB, _pointA );
            float   _fullDistance_JourneyTime = 20;
            float   _currentDistance  = Vector3.Distance( transform.position, End_Cam_Position );
            float   _currentDistance_JourneyTime = _fullDistance_JourneyTime * ( _currentDistance / _fullDistance );

            while (currentLerpTime < _currentDistance_JourneyTime)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / _currentDistance_JourneyTime;
                // A sine ease-out moves fast at first and slows into the end. On the last frame t
                // can pass 1, and the sine then drops back just under 1, so the pose after the
                // loop is set exactly.
                _lerpT = Mathf.Sin(_lerpT * Mathf.PI * 0.5f);

                transform.position = Vector3.Lerp(_startPosition, _endPosition, _lerpT);
                Rotate_Cylinder.transform.rotation = Quaternion.Lerp(_startRotation, _endRotation, _lerpT);

                yield return null;
            }

            // Confirm End Position Value
            transform.position = _endPosition;
            Rotate_Cylinder.transform.rotation = _endRotation;

            _isLerp_To_LatestUnlocked_LevelRunning = false;
        }

        yield return null;
    }
    /// <summary>
    /// A fixed 2 second move to the latest button, started by Start on a winning return. It uses
    /// the same easing and exact final pose as the distance-scaled move.
    /// </summary>
    IEnumerator LerpToNextUnlocked_Level()
    {

        if (_isLerpToNextUnlockedLevelRunning == false)
        {
            _isLerpToNextUnlockedLevelRunning = true;

            // Initialization
            float currentLerpTime = 0;

            // Start Vector
            Vector3 _startPosition = transform.position;
            Quaternion _startRotation = Rotate_Cylinder.transform.rotation;

            // End Vector
            Vector3 _endPosition = End_Cam_Position;
            Quaternion _endRotation = End_Cam_Rotation;

            // Speed
            float _journeyTime = 2;

            while (currentLerpTime < _journeyTime)
            {
                currentLerpTime += Time.deltaTime;
                float _lerpT = currentLerpTime / _journeyTime;
                _lerpT = Mathf.Sin(_lerpT * Mathf.PI * 0.5f);

                transform.position = Vector3.Lerp(_startPosition, _endPosition, _lerpT);
                Rotate_Cylinder.transform.rotation = Quaternion.Lerp(_startRotation, _endRotation, _lerpT);

                yield return null;
            }

            // Confirm End Position Value
            transform.position = _endPosition;
            Rotate_Cylinder.transform.rotation = _endRotation;

            _isLerpToNextUnlockedLevelRunning = false;
        }

        yield return null;
    }
    /// <summary>
    /// Restores the grey starting tint on the skybox material captured in Awake, so the last
    /// chapter tint is not left on it after this component is disabled.
    /// </summary>
    void OnDisable()
    {
        Skybox_Material.SetColor("_Tint", (Skybox_Initial_Tint_Color));
    }
}
