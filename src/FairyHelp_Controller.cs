// PLACEHOLDER written by the lead so the build compiles; the panels issue replaces this file.
using UnityEngine;

public class FairyHelp_Controller : MonoBehaviour
{
	internal bool _isRunning;
	public void ShowFairyIcon() { }
	public void Activate_Help(int level) { }
}
