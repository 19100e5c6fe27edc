/*
 * Fires an Animator trigger after an optional delay when a collider with the given name enters
 * this trigger.
 */
using UnityEngine;

public class Activate_Animation_On_Trigger_Enter : MonoBehaviour
{
    public Animator _Animator;
    public string Animator_Trigger_Name;
    public float timeOutBeforeStart;

    string Animator_Name;

    public string otherTriggerName = "The_Egg(Clone)";

    void Start()
    {
        // The name is cached so that the log can still name the animator after it is gone;
        // _Animator must be assigned by Start.
        Animator_Name = _Animator.name;
    }

    void OnTriggerEnter(Collider other)
    {
        if (this.enabled == true)
        {
            if (other.name == otherTriggerName)
            {
                if (_Animator != null)
                {
                    // Invoke looks up the method by name, so renaming Activate_Animator breaks the
                    // delayed call without a compile error.
                    this.Invoke("Activate_Animator", timeOutBeforeStart);
                }
                else
                {
                    Game_Manager.Instance.DebugLog("Animater " + Animator_Name + " is not assigned or destroyed");
                }
            }
        }
    }

    void Activate_Animator()
    {
        _Animator.SetTrigger(Animator_Trigger_Name);
    }
}
