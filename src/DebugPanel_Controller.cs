// PLACEHOLDER written by the lead so the build compiles; the panels issue replaces this file.
using UnityEngine;

public class DebugPanel_Controller : MonoBehaviour
{
	public void Hide() { }
	public void UnHide() { }
	public void Log(string message) { }
}
