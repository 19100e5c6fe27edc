/*
 * Adds frame time up to a target and reports the frame on which it gets there; a looping timer
 * starts again from zero, and a one-shot timer holds at the target until reset.
 */
using UnityEngine;

namespace BrateLor.ParticleTwister
{
    [System.Serializable]
    public class Timer
    {
        public float target = 1f;
        public bool loop = true;

        public float time { get; private set; }
        public bool complete { get; private set; }

        public void reset()
        {
            time = 0f;
            complete = false;
        }

        public void setToComplete()
        {
            time = target;
            complete = true;
        }

        // Returns true on the frame the target time is reached.
        public bool update()
        {
            // A finished one-shot timer stops counting, while a looping timer keeps running.
            if (!complete || loop)
            {
                complete = false;
                time += Time.deltaTime;

                if (time >= target)
                {
                    if (loop)
                    {
                        // Resetting drops any overshoot: with target 1, a time of 1.02 starts the
                        // next cycle at 0, not 0.02.
                        reset();
                    }
                    else
                    {
                        // Clamping leaves time equal to target however far the last frame
                        // overshot.
                        time = target;
                        complete = true;
                    }

                    return true;
                }
            }

            return false;
        }
    }
}
