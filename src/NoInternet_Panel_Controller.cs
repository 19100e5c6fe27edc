/*
 * Shows a blocking no-connection dialog and polls the server until Game_Manager reports
 * connectivity. RunCheck loops: it fetches server details, raises the panel, then waits in
 * WaitForAnswer until the retry button sets Answered. PreparationCheck polls again straight away
 * without waiting for the player. Instance flags stop each coroutine from running twice at once.
 * _activated records whether the panel is shown, which links Activate and Close_Panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NoInternet_Panel_Controller : MonoBehaviour
{
    float Master_TimeScale;
    UI_Panel_Animations_Controller _Animations_Controller;
    bool _isAnimation_Controller_Added = false;
    bool _isRunningCheck = false;
    bool _isWaitingForAnswer = false;
    bool Answered = false;
    GameObject _content;

    internal bool _activated = false;
    GameObject ReloadButton_GameObject;
    Button reloadButton;
	bool _isRunningPreparationCheck = false;
	// ======================================

	void Awake ()
    {
        reloadButton = Game_Manager.Instance.getChildGameObject(gameObject, "Retry_Button").GetComponent<Button>();
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!_Animations_Controller) {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
		}
        _isAnimation_Controller_Added = true;
	}

    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers._NoInternet_Panel_Controller = this;
    }

    void Start ()
    {
		
    }

    public void Activate()
    {
        // Outside the Preparation scene the panel stays hidden while the loading, pause or exit
        // panels are up. In that case _activated stays false, and RunCheck retries every second.
        if(SceneManager.GetActiveScene().name != "Preparation") {
            if(Game_Manager.Instance.Controllers.LoadingPanel._isActive) {
                return;
            }

            if(Game_Manager.Instance.Controllers.PausePanel.animationsController.isLoaded) {
                return;
            }

            if(Game_Manager.Instance.Controllers.ExitGamePanel.animationsController.isLoaded) {
                return;
            }
        }


        // This guard means repeated calls from the polling loops load the panel only once, until
        // Close_Panel clears _activated.
        if(!_activated) {
            if(!_isAnimation_Controller_Added) {
                Add_Animation_Controller();
            }

            _Animations_Controller.LoadPanel( UI_Panel_Animations_Controller.AddToActiveDialogs.Disabled, true, true);
            _activated = true;

            transform.SetSiblingIndex(transform.parent.childCount - 1 - 1); // set this new dialog box a second behind the last one.
        }
    }

    public void Exit_Action()
    {
        // The buttons do nothing until the panel reports isLoaded.
        if(!_Animations_Controller.isLoaded) {
            return;
        }

        Close_Panel();
        Game_Manager.Instance.QuitGame();
    }

    public void ReloadGame_Action()
    {
        if(!_Animations_Controller.isLoaded) {
            return;
        }
        // Disabling the button blocks repeat presses. Setting Answered releases WaitForAnswer, and
        // RunCheck re-enables the button before the next wait.
        reloadButton.interactable = false;
        Answered = true;
    }

    public IEnumerator RunCheck()
    {
        // A second call while a check is running skips to the final yield and ends at once.
        if(!_isRunningCheck) {
            _isRunningCheck = true;
            
		    // Each pass fetches server details to refresh internetConnectivity. The loop ends only
		    // once that value turns true.
		    while(!Game_Manager.Instance.internetConnectivity) {
			    yield return StartCoroutine(Game_Manager.Instance.ServerManager.GetServerDetails());
				
			    if(!Game_Manager.Instance.internetConnectivity) {
				    Activate();
				    // WaitForSecondsRealtime keeps this one-second retry running even when the
				    // time scale is zero.
				    while(!_activated) { // another dialog is up: the panel shows once it has gone
					    yield return new WaitForSecondsRealtime(1f);
					    Activate();
				    }
				    reloadButton.interactable = true;
				    yield return StartCoroutine(WaitForAnswer());
			    }
		    } // loop end.
		    // The panel is closed only if it was actually shown, because an immediate connection
		    // skips the loop body.
		    if(_activated) {
			    Close_Panel();
		    }

            yield return null;
            _isRunningCheck = false;
        }
        
		yield return null;
    }

	public IEnumerator PreparationCheck()
    {
        if(!_isRunningPreparationCheck) {
            _isRunningPreparationCheck = true;
            // Connectivity is checked once before the loop, so with a working connection the panel
            // never appears.
            yield return StartCoroutine(Game_Manager.Instance.ServerManager.GetServerDetails());
            while(!Game_Manager.Instance.internetConnectivity) {
                if(!_activated) {
                    Activate();
                }
                // There is no pause between polls beyond the fetch itself. When connectivity
                // returns, the panel closes and the loop breaks.
                yield return StartCoroutine(Game_Manager.Instance.ServerManager.GetServerDetails());
			
                if(Game_Manager.Instance.internetConnectivity) {
                    if(_activated) {
                        Close_Panel();
                    }
                    break;
                }
            } // loop end.

            yield return null;
            _isRunningPreparationCheck = false;
        }
        
		yield return null;
    }
    public void Close_Panel()
    {
        if (SceneManager.GetActiveScene().name != "Preparation") {
			if(Game_Manager.Instance.ActiveDialogsList.Count > 0) {
                _Animations_Controller.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, false);
			} else {
                _Animations_Controller.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Disabled, true);
			}
        }
        // Clearing _activated lets the next Activate show the panel again, and the retry button is
        // ready for that showing.
        _activated = false;
        reloadButton.interactable = true;
	}

	public IEnumerator WaitForAnswer()
    {
        if(!_isWaitingForAnswer) { // avoid more that one instance to get runned at a time.
            _isWaitingForAnswer = true;
            // Polls once per frame until ReloadGame_Action sets Answered, then clears both flags
            // so the next wait starts fresh.
            while( true ) {
                if(Answered) {
                    _isWaitingForAnswer = false;
                    Answered = false;
                    yield break;
                }
                yield return null;
            }
        }
        yield return null;
    }
}
