// PLACEHOLDER written by the lead so the build compiles; the panels issue replaces this file.
using UnityEngine;

public class DiamondsPanel_Controller : MonoBehaviour
{
	public GameObject rewardLoadingCircle;
	public void UpdateScreens() { }
}
