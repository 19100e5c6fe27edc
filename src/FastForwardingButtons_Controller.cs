/*
 * Registers itself with the game manager's controller set, then lets other code show, hide and
 * query the up and down fast-forward buttons by passing a buttonsEnum value. Each request goes to
 * the UI_Panel_Animations_Controller cached from the matching button object in Awake. Any value
 * other than Up is handled as Down.
 */
using UnityEngine;

public class FastForwardingButtons_Controller : MonoBehaviour
{

    public enum buttonsEnum { Up, Down };
    buttonsEnum buttons;

    public GameObject upButton;
    public GameObject downButton;

    internal UI_Panel_Animations_Controller FF_Up_Animator;
    internal UI_Panel_Animations_Controller FF_Down_Animator;

    private void Awake () 
	{
		// Registration runs first, so Game_Manager.Instance and its Controllers must already exist
		// when this object wakes.
		RegisterPanel ();
		// Both button objects must carry a UI_Panel_Animations_Controller; otherwise GetComponent
		// yields null and the later Load, UnLoad and IsButtonLoaded calls fail.
		FF_Up_Animator = upButton.GetComponent<UI_Panel_Animations_Controller> ();
		FF_Down_Animator = downButton.GetComponent<UI_Panel_Animations_Controller> ();
	}

	private void RegisterPanel()
	{
		Game_Manager.Instance.Controllers.FastForwardingButtonsPanel = this;
	}

	public void LoadButton(buttonsEnum _buttons)
	{
		switch (_buttons)
		{
			case buttonsEnum.Up:
				{
					FF_Up_Animator.LoadPanel ();
					break;
				}
			case buttonsEnum.Down:
			default:
				{
					FF_Down_Animator.LoadPanel ();
					break;
				}
		}
	}

	public void UnLoadButton(buttonsEnum _buttons)
	{
		switch (_buttons)
		{
			case buttonsEnum.Up:
				{
					// Hiding a button that is not loaded returns early, so repeated hide requests
					// are ignored.
					if (FF_Up_Animator.isLoaded == false)
						return;
					
					FF_Up_Animator.UnLoadPanel ();
					break;
				}
			case buttonsEnum.Down:
			default:
				{
					if (FF_Down_Animator.isLoaded == false)
						return;
					
					FF_Down_Animator.UnLoadPanel ();
					break;
				}
		}
	}

    public bool IsButtonLoaded(buttonsEnum _buttons) {

        switch (_buttons) {
            case buttonsEnum.Up: {
                    return FF_Up_Animator.isLoaded;
                }
            case buttonsEnum.Down:
            default: {
                    return FF_Down_Animator.isLoaded;
                }
        }
    }

	public void FF_Action()
	{
		// Forwards to the mouse controller registered with the game manager; no button state
		// changes here.
		Game_Manager.Instance.Controllers.Mouse.FF_Action ();
	}
}
