/*
 * The diamonds display: UpdateScreens shows the player's diamonds as the server last sent them. The reward
 * loading circle turns while a rewarded video's diamonds are awaited from the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondsPanel_Controller : MonoBehaviour
{
	public Text diamondsText;
	public GameObject rewardLoadingCircle;

	void Awake()
	{
		RegisterPanel();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.DiamondsPanel = this;
	}

	public void UpdateScreens()
	{
		diamondsText.text = Data_Vault.Diamonds;
	}
}
