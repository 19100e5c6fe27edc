// The host's part: the store panel's buy buttons, each wired to its Purchaser method as the scene does.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// Call from GameCanvas_Panels after the Store panel is built.
    public static void Store_BuyButtons(GameObject canvas)
    {
        var store = canvas.GetComponentInChildren<Store_Panel_Controller>(true);
        if (store.GetComponent<Purchaser>() != null) return;
        var purchaser = store.gameObject.AddComponent<Purchaser>();
        foreach (var m in typeof(Purchaser).GetMethods())
            if (m.Name.StartsWith("Buy_"))
            {
                var button = Child(m.Name.StartsWith("Buy_Diamonds") ? store.Body_Diamonds : store.Body_Packages, m.Name, typeof(Image), typeof(Button));
                button.GetComponent<Button>().onClick.AddListener(() => m.Invoke(purchaser, null));
            }
    }
}
