// PLACEHOLDER written by the lead so the build compiles; the panels issue replaces this file.
using UnityEngine;

public class GameOver_Panel_Controller : MonoBehaviour
{
	internal UI_Panel_Animations_Controller animationsController;
	public void Activate_NoMoreTime() { }
	public void Activate_NoMoreLives() { }
}
