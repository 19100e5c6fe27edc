/*
 * Confirms a diamond purchase of a chapter unlock. Activate compares the stored diamond balance
 * with the price. If the balance covers it, the panel shows the price and opens. Otherwise it
 * writes the shortfall into the redirect-to-store panel and opens that panel instead.
 * Confirm_Action closes this panel and hands off to the loading panel's unlock chapter action. It
 * registers itself with Game_Manager's Controllers in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterLock_ConfirmPurchase_Controller : MonoBehaviour
{
    public Text MessageText;
    public Text _ConfirmButtonText;

    private string Store_Option;
    private float Master_TimeScale;

    private int Diamonds_Count;
    private string Item_Name;
    private int Item_Count;

    private UI_Panel_Animations_Controller _Animations_Controller;
    private bool _isAnimation_Controller_Added = false;

    private GameObject _content;

    private void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");
        Add_Animation_Controller();
        RegisterPanel();
    }

    private void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();

        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers._ChapterLock_ConfirmPurchase_Controller = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    public void Activate(int _chapterNumber, int _diamonds)
    {
        Diamonds_Count = _diamonds;

        // Data_Vault stores the balance as a string. A price equal to the balance is accepted.
        if (int.Parse(Data_Vault.Diamonds) >= Diamonds_Count)
        {
            MessageText.text = "You will be unlocking Chapter '" + _chapterNumber + "' for " + Diamonds_Count + " Diamonds.";
            _ConfirmButtonText.text = Diamonds_Count.ToString();

            if (!_isAnimation_Controller_Added) Add_Animation_Controller();

            // The sibling index is set before loading, placing the panel second to last among its
            // siblings.
            transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
            _Animations_Controller.LoadPanel();

        }
        else
        {
            // Example: a balance of 3 and a price of 5 gives "You need 2 more Diamonds."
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
        // Clicks made before the load animation finishes do nothing.
        if (!_Animations_Controller.isLoaded)
            return;

        Close_Panel();
        Game_Manager.Instance.Controllers.LoadingPanel.Activate_UnlockChapter();
    }





}
