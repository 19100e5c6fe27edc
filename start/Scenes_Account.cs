// The host's part: what the account, lives, power-up and store panels of the GameCanvas scene hold beyond the
// generic layout (Scenes.Panel), as their scripts look it up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Account_Panels(GameObject canvas)
    {
        T Get<T>() where T : Component => canvas.GetComponentInChildren<T>(true);
        var ff = Get<FastForwardingButtons_Controller>();
        ff.upButton.name = "FastForwarding_Up"; ff.downButton.name = "FastForwarding_Down";
        foreach (var b in new[] { ff.upButton, ff.downButton }) { Child(b, "Frame"); b.AddComponent<UI_Panel_Animations_Controller>(); }
        foreach (var life in Get<LivesPanel_Controller>().Lives) life.AddComponent<CanvasGroup>();
        Get<Lives_Dialog_Controller>().freeEgg.AddComponent<Button>();
        var extras = Get<ExtrasMenu_Controller>();
        foreach (var (prefab, item) in new[] { (extras.TimeSlowerPrefab, "TimeSlower"), (extras.PathShowerPrefab, "PathShower") })
        {
            var c = prefab.AddComponent<Extras_Item_Controller>();
            c.ItemName = item;
            Wire(c, prefab);
        }
    }
}
