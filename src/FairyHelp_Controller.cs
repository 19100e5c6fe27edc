// PLACEHOLDER written by the lead so the build compiles; the panels issue replaces this file.
using UnityEngine;

public class FairyHelp_Controller : MonoBehaviour
{
	internal bool _isRunning;
	void Awake() { Game_Manager.Instance.Controllers.FairyHelp = this; }
	public void ShowFairyIcon() { }
	public void Activate_Help(int level) { }
}
