/*
 * Shows the overall score and star count. In Awake it finds its text children under the scorePanel
 * and starsPanel objects set in the inspector, then registers itself in
 * Game_Manager.Instance.Controllers.ScorePanel so other code can refresh it or show and hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel_Controller : MonoBehaviour {

	public GameObject scorePanel;
	public GameObject starsPanel;

	private Text scoreText;
	private Text starsText;

	private GameObject _content;

	void Awake()
	{
		// Load content gameobject
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
		// Get Score Text
		scoreText = Game_Manager.Instance.getChildGameObject(scorePanel, "Score_Text").GetComponent<Text>();
		// scorePanel and starsPanel have to be assigned before Awake runs, because the child
		// lookups here use them.
		starsText = Game_Manager.Instance.getChildGameObject(starsPanel, "Stars_Text").GetComponent<Text>();
		// Register controller to Game_Manager
		RegisterPanel();
	}

	void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.ScorePanel = this;
	}

	// Use this for initialization
	void Start () {
		
	}

	public void Update_Overall_Score()
	{
		// Produces text such as "Score : 120" and "x 5" from the values stored in Data_Vault.
		scoreText.text = "Score : " + Data_Vault.Overall_Score;
		starsText.text = "x " + Data_Vault.Overall_Stars;
	}

	/// <summary>
	/// Only the Content child is hidden, so this object stays active and keeps its registration.
	/// </summary>
	public void Deactivate()
	{
		// deactivate panel
		_content.SetActive(false);
	}

	public void Activate()
	{
		// Activate panel
		_content.SetActive(true);
	}
}
