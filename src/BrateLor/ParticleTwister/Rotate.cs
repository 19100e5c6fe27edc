/*
 * Spins this object by a fixed Euler step in Update, FixedUpdate or LateUpdate, as chosen by
 * updateCallback; the other two loops do nothing.
 */
using UnityEngine;

namespace BrateLor.ParticleTwister
{
    [System.Serializable]
    public class Rotate : MonoBehaviour
    {
        public Vector3 rotation = new Vector3();

        public UpdateCallback updateCallback;

        void Awake()
        {
        }

        void Start()
        {
        }

        void update()
        {
            // The step is applied once per call, not per second, so speed depends on the loop's
            // rate: under FixedUpdate with a 0.02 s step, (0, 1, 0) turns 50 degrees per second.
            this.transform.Rotate(rotation);
        }

        private void Update()
        {
            if (updateCallback == UpdateCallback.update)
            {
                update();
            }
        }

        private void FixedUpdate()
        {
            if (updateCallback == UpdateCallback.fixedUpdate)
            {
                update();
            }
        }

        private void LateUpdate()
        {
            if (updateCallback == UpdateCallback.lateUpdate)
            {
                update();
            }
        }
    }
}
