/*
 * Drives the confirmation panel for buying power-up bundles with diamonds. Each Buy_ method
 * records the server operation and bundle, reads that bundle's count and diamond cost from
 * Data_Vault.Constants, and calls Do_Work. Do_Work either opens this panel with a summary or, when
 * Data_Vault.Diamonds is too low, fills in and opens the redirect-to-store panel instead.
 * Confirm_Action then starts the ExtrasManagerV2 request with the stored selection and closes the
 * panel. Awake registers the panel in Game_Manager.Instance.Controllers and makes sure the Content
 * child has the UI_Panel_Animations_Controller that Do_Work, Close_Panel and Confirm_Action all
 * use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class Extras_Purchase_Controller : MonoBehaviour
{
    [Header("Message Object")]
    public Text MessageText;

    private string Store_Option;
    private float Master_TimeScale;

    // Text Buttons
    [Header("Text Buttons")]
    public Text _ConfirmButtonText;
    /// <summary>
    /// These hold the last chosen bundle; each Buy_ method overwrites them before Do_Work reads
    /// them.
    /// </summary>
    int Diamonds_Count;
    string Item_Name;
    int Item_Count;

    // Animation Objects
    internal UI_Panel_Animations_Controller _Animations_Controller;
    bool _isAnimation_Controller_Added;

    /// <summary>
    /// This is the selection Confirm_Action sends to the server. It keeps whatever the last Buy_
    /// call set, including a call that ended in the store redirect.
    /// </summary>
    Game_Manager.ServerManagerClass.ExtrasManOperation selectedOperation;
    Game_Manager.ServerManagerClass.ExtrasManItem selectedItem;

    GameObject _content;
    void Awake()
    {
        // _content has to be found first, because Add_Animation_Controller reads it.
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");

        Add_Animation_Controller();

        RegisterPanel();
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.ExtrasPurchasePanel = this;
    }

    // Add Animation Controller Component to Content GameObject
    void Add_Animation_Controller()
    {
        // Reusing an existing component avoids adding a second animation controller to Content.
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();
        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    /// <summary>
    /// The eight Buy_ methods differ only in the bundle value and the constants they read; all of
    /// them use the Buy operation.
    /// </summary>
    public void Buy_TimeSlowers_Bundle_A()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.TimeSlowers_Bundle_A;
        Item_Name = "Time Slowers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_A_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_A_CostInDiamonds);
        Do_Work();
    }
    public void Buy_TimeSlowers_Bundle_B()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.TimeSlowers_Bundle_B;
        Item_Name = "Time Slowers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_B_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_B_CostInDiamonds);
        Do_Work();
    }
    public void Buy_TimeSlowers_Bundle_C()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.TimeSlowers_Bundle_C;
        Item_Name = "Time Slowers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_C_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_C_CostInDiamonds);
        Do_Work();
    }
    public void Buy_TimeSlowers_Bundle_D()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.TimeSlowers_Bundle_D;
        Item_Name = "Time Slowers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_D_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_TimeSlowers_D_CostInDiamonds);
        Do_Work();
    }

    public void Buy_PathShowers_Bundle_A()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.PathShowers_Bundle_A;
        Item_Name = "Path Showers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_A_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_A_CostInDiamonds);
        Do_Work();
    }
    public void Buy_PathShowers_Bundle_B()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.PathShowers_Bundle_B;
        Item_Name = "Path Showers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_B_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_B_CostInDiamonds);
        Do_Work();
    }
    public void Buy_PathShowers_Bundle_C()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.PathShowers_Bundle_C;
        Item_Name = "Path Showers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_C_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_C_CostInDiamonds);
        Do_Work();
    }
    public void Buy_PathShowers_Bundle_D()
    {
        selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Buy;
        selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.PathShowers_Bundle_D;
        Item_Name = "Path Showers";
        Item_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_D_Count);
        Diamonds_Count = int.Parse(Data_Vault.Constants.PowerUps_PathShowers_D_CostInDiamonds);
        Do_Work();
    }

    void Do_Work()
    {
        // A balance equal to the cost counts as enough. Both values are parsed from strings on
        // every call, so a non-numeric value makes int.Parse throw.
        if (int.Parse(Data_Vault.Diamonds) >= Diamonds_Count)
        {
            MessageText.text = "You will be getting " + Item_Count + " " + Item_Name + " for " + Diamonds_Count + " Diamonds.";
            _ConfirmButtonText.text = Diamonds_Count.ToString();
            // Adds the controller if the flag has not been set yet, for example when this runs
            // before Awake.
            if (!_isAnimation_Controller_Added)
            {
                Add_Animation_Controller();
            }
            _Animations_Controller.LoadPanel();

            // Make This Canvas as one level lower than TOP Canvas so that TOP canvas is REDIRECT STORE PANEL
            transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
        }
        else
        {
            // The shortfall is cost minus balance: with 40 diamonds and a cost of 50, the message
            // reads "You need 10 more Diamonds."
            Game_Manager.Instance.Controllers.RedirectToStorePanel.MessageText.text = "You need " + (Diamonds_Count - int.Parse(Data_Vault.Diamonds)) + " more Diamonds.\nGet more !";
            Game_Manager.Instance.Controllers.RedirectToStorePanel.Activate("Diamonds");
        }
    }

    public void Close_Panel()
    {
        _Animations_Controller.UnLoadPanel();
    }

    public void Confirm_Action()
    {
        // Presses are ignored unless the animation controller reports the panel as loaded, so
        // nothing is sent while that flag is false.
        if (!_Animations_Controller.isLoaded)
            return;

        // The coroutine runs on Game_Manager.Instance rather than on this panel, so disabling this
        // panel's object does not stop the request.
        Game_Manager.Instance.StartCoroutine(Game_Manager.Instance.ServerManager.ExtrasManagerV2(selectedOperation, selectedItem));
        Close_Panel();
    }

    void OnDisable()
    {
    }
}
