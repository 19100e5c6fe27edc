// PLACEHOLDER written by the lead so the build compiles; the downloads issue replaces this file.
using System.Collections;
using UnityEngine;

public class Dowloader_Panel_Controller : MonoBehaviour
{
	public IEnumerator Download(string url, string path) { yield break; }
}
