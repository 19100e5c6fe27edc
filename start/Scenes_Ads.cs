// The host's part: the rewarded-video buttons of the GameCanvas dialogs (the free egg, the store's and the win's
// free diamonds), wired to their actions as the scene does.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Ads_Buttons(GameObject canvas)
    {
        void Tap(GameObject go, UnityAction action) => (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(action);
        var lives = canvas.GetComponentInChildren<Lives_Dialog_Controller>(true);
        var store = canvas.GetComponentInChildren<Store_Panel_Controller>(true);
        var winning = canvas.GetComponentInChildren<Winning_Panel_Controller>(true);
        Tap(lives.freeEgg, lives.FreeEgg_Action);
        Tap(store.FreeDiamonds, store.FreeDiamonds_Action);
        Tap(winning.freeDiamondsButton.gameObject, winning.FreeDiamonds_Action);
    }
}
