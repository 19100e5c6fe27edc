/*
 * Handles a box that unlocks in stages: each lock and lace has an animator fired with the
 * "_unLocked" trigger, and the lace methods also play a button sound. Other methods spawn unlock
 * particles at the left or right marker. Box-open particles spawn at their own marker, and the box
 * then destroys itself 0.8 seconds later.
 */
using UnityEngine;

public class Box_1_Functions : MonoBehaviour
{
	public Animator leftLockAnimator;
	public Animator rightLockAnimator;
	public Animator leftLaceAnimator;
	public Animator rightLaceAnimator;

	public GameObject unlockParticles;
	public GameObject rightParticlesPosition;
	public GameObject leftParticlesPosition;

	public GameObject boxParticlesPostion;
	public GameObject boxParticles;

	public void Animate_Left_Lock()
	{
		leftLockAnimator.SetTrigger("_unLocked");
	}

	public void Animate_Right_Lock()
	{
		rightLockAnimator.SetTrigger("_unLocked");
	}

	public void Animate_Left_Lace()
	{
		Game_Manager.Instance._Sound_Manager.PlaySound("BoxButtonPress_Clip");
		leftLaceAnimator.SetTrigger("_unLocked");
	}

	public void Animate_Right_Lace()
	{
		Game_Manager.Instance._Sound_Manager.PlaySound("BoxButtonPress_Clip");
		rightLaceAnimator.SetTrigger("_unLocked");
	}

	public void Instantiate_Unlock_Particles_Left()
	{
		GameObject Temp_Clone = Instantiate(unlockParticles, leftParticlesPosition.transform.position, Quaternion.identity);
	}

	public void Instantiate_Unlock_Particles_Right()
	{
		GameObject Temp_Clone = Instantiate(unlockParticles, rightParticlesPosition.transform.position, Quaternion.identity);
	}

	public void Instantiate_Box_Open_Particles()
	{
		GameObject Temp_Clone = Instantiate(boxParticles, boxParticlesPostion.transform.position, Quaternion.identity);
		// Invoke finds Kill_Box by its name, so renaming that method stops the box from being
		// destroyed.
		Invoke("Kill_Box", 0.8f);
	}

	void Kill_Box()
	{
		Destroy(this.gameObject);
	}

	public void DoNothing()
	{

	}
}
