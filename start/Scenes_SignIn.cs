// The host's part for the sign-in jobs: the fast-forward buttons' animators, which the World_Map load after a cloud
// restore or a new player hides. Stands only until the server helper's Account_Panels (which builds the same) lands.
using UnityEngine;

public static partial class Scenes
{
    public static void SignIn_Panels(GameObject canvas)
    {
        var ff = canvas.GetComponentInChildren<FastForwardingButtons_Controller>(true);
        if (ff.upButton.GetComponent<UI_Panel_Animations_Controller>() != null) return;
        ff.upButton.name = "FastForwarding_Up"; ff.downButton.name = "FastForwarding_Down";
        foreach (var b in new[] { ff.upButton, ff.downButton }) { Child(b, "Frame"); b.AddComponent<UI_Panel_Animations_Controller>(); }
    }
}
