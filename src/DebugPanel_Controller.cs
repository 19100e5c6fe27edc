/*
 * The developers' on-screen log: Game_Manager.DebugLog writes each message here, and the panel keeps the
 * latest lines. Preparation shows it only to the developers the server names (UnHide) and hides it from the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel_Controller : MonoBehaviour
{
	public Text logText;
	public int maxLines = 30;

	Queue<string> _lines = new Queue<string>();

	GameObject _content;

	void Awake()
	{
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		RegisterPanel();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.DebugPanel = this;
	}

	public void Hide()
	{
		_content.SetActive(false);
	}

	public void UnHide()
	{
		_content.SetActive(true);
	}

	public void Log(string message)
	{
		_lines.Enqueue(message);
		if (_lines.Count > maxLines)
		{
			_lines.Dequeue();
		}
		logText.text = string.Join("\n", _lines.ToArray());
	}
}
