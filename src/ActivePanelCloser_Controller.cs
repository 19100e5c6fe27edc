/*
 * Registers itself with Game_Manager during Awake, shows or hides its GameObject, and calls
 * Invoke_Return only while ActiveDialogsList holds at least one entry, also on the back key.
 */
using UnityEngine;

public class ActivePanelCloser_Controller : MonoBehaviour {
    /// <summary>
    /// Registering in Awake means the reference is set before any component's Start runs.
    /// </summary>
    private void Awake() {
        this.RegisterPanel();
    }

    private void Start() {
        
    }

    // The device's back key.
    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            this.CloseActivePanel();
        }
    }

    private void RegisterPanel(){
        Game_Manager.Instance.Controllers._ActivePanelCloser_Controller = this;
    }

    public void Activate() {
        this.gameObject.SetActive(true);
    }

    public void Deactivate() {
        this.gameObject.SetActive(false);
    }

    public void CloseActivePanel() {
        if(Game_Manager.Instance.ActiveDialogsList.Count > 0) {
            Game_Manager.Instance.Invoke_Return();
        }
    }
}
