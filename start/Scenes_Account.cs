// The host's part: what the account, lives and store panels of the GameCanvas scene hold beyond the generic
// layout (Scenes.Panel), as their scripts look it up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Account_Panels(GameObject canvas)
    {
        canvas.GetComponentInChildren<Lives_Dialog_Controller>(true).freeEgg.AddComponent<Button>();
    }
}
