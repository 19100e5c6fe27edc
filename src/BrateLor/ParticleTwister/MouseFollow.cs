/*
 * Eases this object toward the world point under the mouse each frame, so a demo effect trails the
 * cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrateLor.ParticleTwister
{
    [System.Serializable]
    public class MouseFollow : MonoBehaviour
    {
        public float lerpTime;

        Vector3 position = new Vector3();

        private void Awake()
        {
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 mousePosition = Input.mousePosition;

            mousePosition.z = -Camera.main.transform.localPosition.z;

            // Each frame closes the fraction deltaTime / lerpTime of the remaining gap, starting
            // from the origin: with lerpTime 0.5 at 60 fps, that is about 3% per frame.
            position = Vector3.Lerp(position, Camera.main.ScreenToWorldPoint(mousePosition), Time.deltaTime / lerpTime);
            transform.position = position;
        }
    }
}
