/*
 * Awake finds the "Content" child, takes or adds its animations controller and registers the panel
 * in Game_Manager.Controllers. Download is a coroutine that its caller starts: it loads the panel,
 * streams the GET body straight into path, waits for the request to end, then unloads the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

// Shows while a file is downloaded to a path on the device (the expansion file from the game's own server).
public class Dowloader_Panel_Controller : MonoBehaviour
{
	UI_Panel_Animations_Controller _Animations_Controller;
	GameObject _content;

	void Awake()
	{
		_content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
		_Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
		if (!_Animations_Controller) {
			_Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
		}
		RegisterPanel();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers._Dowloader_Panel_Controller = this;
	}

	public IEnumerator Download(string url, string path)
	{
		_Animations_Controller.LoadPanel();

		using (UnityWebRequest _link = new UnityWebRequest(url, "GET"))
		{
			_link.downloadHandler = new DownloadHandlerFile(path);
			yield return _link.SendWebRequest();

			// An error is only logged. The panel still closes, and the caller gets nothing back.
			if (!string.IsNullOrEmpty(_link.error)) {
				Game_Manager.Instance.DebugLog("Download error : " + _link.error);
			}
		}

		_Animations_Controller.UnLoadPanel();
	}
}
