/*
 * Shows or hides the in-level title bar by toggling its "Content" child, and registers itself with
 * Game_Manager on Awake. The title reads the active level number from Level_Controller, and the
 * bar starts hidden on the World_Map scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelTitelPanel_Controller : MonoBehaviour
{
    public Text titleText;

    GameObject _content;

    void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");
        RegisterPanel();
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "World_Map")
        {
            Deactivate();
        }
    }

    void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.LevelTitelPanel = this;
    }

    public void Activate()
    {
        titleText.text = "Level " + Level_Controller.Instance.ActiveLevelNumber;
        _content.SetActive(true);
    }

    public void Deactivate()
    {
        _content.SetActive(false);
    }

}
