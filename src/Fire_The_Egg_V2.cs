/*
 * Fires the egg from the active bowl on a mouse release that began and ended off UI. The egg clone
 * is detached, its physics switched on, and it is pushed straight up by verticalForce. The bowl is
 * matched to the level's active bowl by object identity. A launch sound is played through the
 * shared sound manager when the switch is on.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Fire_The_Egg_V2 : MonoBehaviour {

    public float verticalForce = 5500f;

    private GameObject Active_Bowl_GameObject;
    private bool Raycast_Object_Hit;
    private string Bowl_Name;

    [Header("Audio Settings")]
    public bool _audioSwitch = true;
    public AudioClip _clip;
    public AudioMixerGroup _MixerGroup;
    private AudioSource _audioSource;

    // Use this for initialization
    void Awake() {
        // Builds a silent AudioSource on this object, routed to the chosen mixer group at half
        // volume and not playing on creation.
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.clip = _clip;
        _audioSource.outputAudioMixerGroup = _MixerGroup;
        _audioSource.playOnAwake = false;
        _audioSource.volume = 0.5f;
    }

    void Start() {
    }

    // Update is called once per frame
    void Update() {
        if (enabled) {

            Active_Bowl_GameObject = Level_Controller.Instance.Active_Bowl_GameObject;
            // With no active bowl the error is logged, Debug.Break pauses the editor, and this
            // frame is skipped.
            if (Active_Bowl_GameObject == null) {
                Debug.LogError("ActiveBowl gameobject can not be null, please check !");
                Debug.Break();
                return;
            }
            if (gameObject == Active_Bowl_GameObject) {

                if (Input.GetMouseButtonDown(0)) {
                    // Remembers whether the press began over UI, so a tap that starts on a button
                    // cannot fire on release.
                    Raycast_Object_Hit = Game_Manager.Instance.IsPointerOverUIObject();
                }

                // All six tests must hold on the release frame; Firing must equal the exact string
                // Enabled.
                if (Level_Controller.Instance.The_Egg_Clone != null &&
                        Raycast_Object_Hit == false &&
                        Input.GetMouseButtonUp(0) &&
                        Game_Manager.Instance.IsPointerOverUIObject() == false &&
                        Level_Controller.Instance.Egg_In_Play == false &&
                        Level_Controller.Instance.Firing == "Enabled") {

                    Level_Controller.Instance.The_Egg_Clone.transform.parent = null;
                    // Setting Egg_In_Play makes later releases fail the test above, so one egg is
                    // fired once.
                    Level_Controller.Instance.Egg_In_Play = true;

                    Level_Controller.Instance.The_Egg_Clone.isKinematic = false;
                    Level_Controller.Instance.The_Egg_Clone.constraints = RigidbodyConstraints.None;
                    Level_Controller.Instance.The_Egg_Clone.useGravity = true;

                    Level_Controller.Instance.The_Egg_Clone.AddForce(new Vector3(0f, verticalForce, 0f));

                    if (_audioSwitch) {
                        // Played by clip name through the game manager's Sound_Manager, only after
                        // a successful fire.
                        Game_Manager.Instance._Sound_Manager.PlaySound("FireTheEgg_Clip");
                    }
                }
            }
        }
    }

}
