/*
 * Registers itself with Game_Manager's controllers in Awake. While active, it copies the timer
 * manager's text into Timer_Text every frame. Activate and Deactivate show or hide the child named
 * Content and turn that copying on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerPanel_Controller : MonoBehaviour {

    public Text Timer_Text;

    private GameObject _content;
    /// <summary>
    /// Starts false, so the text is not updated until Activate is called.
    /// </summary>
    private bool _isActive;

	void Awake () {
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        RegisterPanel();
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.TimerPanel = this;
    }

	void Start () {
		
	}
	
	void Update () {

        if(_isActive)
        {
            Timer_Text.text = Game_Manager.Instance._Timer_Manager._timerText;
        }
		
	}

    public void Deactivate()
    {
        _content.SetActive(false);
        _isActive = false;
    }

    public void Activate()
    {
        _content.SetActive(true);
        _isActive = true;
    }
}
