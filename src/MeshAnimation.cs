/*
 * Plays a frame animation by swapping this object's MeshFilter mesh through meshes taken from
 * gObjects, sorted by name. Start builds the mesh list, shows the first frame and invokes Play
 * after startDelay seconds. FixedUpdate then moves one frame forward whenever FrameDuration of
 * real time has built up, and at the end of the list it either wraps or stops.
 */
using UnityEngine;
using System.Linq;

public class MeshAnimation : MonoBehaviour
{
    private Mesh[] Meshes;

    public GameObject[] gObjects;

    public bool Loop;
    public float FrameDuration;
    public float startDelay;

    private int _index;
    private bool _playing;

    private float _accumulator;
    private MeshFilter _meshFilter;

    private bool Stop_Flag = false;

    public void Start()
    {
        _meshFilter = GetComponent<MeshFilter>();

        _index = 0;

        Preparing_Meshes();

        if (!Stop_Flag)
        {
            Invoke("Play", startDelay);
        }
    }

    public void FixedUpdate()
    {
        if (!Stop_Flag)
        {
            if (_playing == false)
            {
                return;
            }

            // Dividing by timeScale counts real time: with a fixed step of 0.02 and timeScale 0.5,
            // each call adds 0.04, and calls come every 0.04 real seconds.
            _accumulator += Time.deltaTime / Time.timeScale;

            if (_accumulator >= FrameDuration)
            {
                // Subtracting keeps the leftover time, but a call moves at most one frame, however
                // much time has built up.
                _accumulator -= FrameDuration;

                _index = (_index + 1) % Meshes.Length;

                // When the index wraps to 0 with Loop off, Stop runs before mesh 0 is assigned, so
                // the last frame stays visible; with 30 meshes that is index 29.
                if (_index == 0 && Loop == false)
                {
                    Stop();
                    return;
                }

                // For _Fluid_Explosion
                if (transform.parent != null && transform.parent.name == "Fluid_Explosion_1(Clone)")
                {
                    // The drip sound plays when frame 26 is shown under a Fluid_Explosion_1(Clone)
                    // parent; an object with no parent plays no sound.
                    if (_index == 26)
                    {
                        AudioClip _fluidDrop_Clip = Game_Manager.Instance.FluidDrip_Clip;
                        UnityEngine.Audio.AudioMixerGroup _mixer = null;

                        Game_Manager.Instance._Sound_Manager.PlaySound_Controlled(_fluidDrop_Clip, _mixer, 1.0f, 1.0f, false);
                    }
                }

                _meshFilter.mesh = Meshes[_index];
            }
        }
    }

    public void Play()
    {
        _playing = true;
    }

    public void Stop()
    {
        _playing = false;
    }

    /// <summary>
    /// Leaves _playing unchanged, so a playing animation keeps running from frame 0.
    /// </summary>
    public void Reset()
    {
        _index = 0;
        _accumulator = 0;
        _meshFilter.mesh = Meshes[_index];
    }

    private void Preparing_Meshes()
    {
        // Uses the default string ordering, so Frame_10 sorts before Frame_2 unless the frame
        // numbers are zero-padded.
        GameObject[] _Objects = gObjects.OrderBy(go => go.name).ToArray<GameObject>();
        gObjects = _Objects;

        Meshes = new Mesh[gObjects.Length];

        for (int i = 0; i < gObjects.Length; i++)
        {
            // Also searches inactive children; every entry must contain a MeshFilter, and an empty
            // gObjects array makes the Meshes[0] assignment below throw.
            MeshFilter _MeshFilter = gObjects[i].GetComponentInChildren<MeshFilter>(true);

            Mesh _Mesh = _MeshFilter.sharedMesh;

            Meshes[i] = _Mesh;
        }

        _meshFilter.mesh = Meshes[0];
    }
}
