/*
 * Shows a message pop-up. Awake finds the "Content" child, attaches or reuses its
 * UI_Panel_Animations_Controller, and registers the panel as Game_Manager's PopupPanel. Activate
 * writes the message and loads the panel, and Close_Panel unloads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp_Panel_Controller : MonoBehaviour
{
	float Master_TimeScale;

    //UIAnimations ================
    internal UI_Panel_Animations_Controller _Animations_Controller;
    bool _isAnimation_Controller_Added;

    public Text messageText;

    //GameObjects =================
    GameObject _content;

    // Use this for initialization
    void Awake()
	{
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    //Register _Panel_Controller
    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.PopupPanel = this;
    }

    void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }
        _isAnimation_Controller_Added = true;
    }

    public void Activate(string _text)
    {
        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }
        
        // The text is set before LoadPanel, so the panel opens already showing the new message.
        messageText.text = _text;
        _Animations_Controller.LoadPanel(UI_Panel_Animations_Controller.AddToActiveDialogs.Enabled,true, true);
        // Second-to-last sibling: one sibling remains drawn above the pop-up.
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
    }

    public void Close_Panel()
    {
        // Passes RemoveFromActiveDialogs.Enabled, matching the AddToActiveDialogs.Enabled used
        // when loading.
        _Animations_Controller.UnLoadPanel(UI_Panel_Animations_Controller.RemoveFromActiveDialogs.Enabled,true);
    }

    void OnDisable()
    {
       
    }
}
