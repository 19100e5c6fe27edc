// The host's part: the scenes are not written, so this builds, as objects, what each scene holds that the
// game's scripts look up (by name, or through their public fields, as the scenes wire them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
    public static GameObject Canvas, PersistentCanvas;

    /// Registers every scene the game loads by name.
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Preparation", Preparation);
        EngineHost.RegisterScene("GameCanvas", GameCanvas);
        EngineHost.RegisterScene("World_Map", World_Map);
        for (int level = 1; level <= 50; level++) { int n = level; EngineHost.RegisterScene("Level_" + n, () => Level(n)); }
        Downloads_Scenes();
    }

    // ---- generic pieces -------------------------------------------------------------------------------------------
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// A panel as the scenes lay it out: the controller's object with "Content" > "Frame", and every public (or
    /// [SerializeField]) field of a UI type that the scene wires made as a child of the frame, named as the field.
    public static T Panel<T>(GameObject parent, string name = null) where T : Component
    {
        var panel = Child(parent, name ?? typeof(T).Name);
        var content = Child(panel, "Content", typeof(CanvasGroup));
        var frame = Child(content, "Frame", typeof(CanvasGroup));
        var c = panel.AddComponent<T>();
        Wire(c, frame);
        return c;
    }

    /// Makes the unset UI fields of a component as children of holder.
    public static void Wire(Component c, GameObject holder)
    {
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                object v = null;
                if (f.FieldType.IsArray && (f.FieldType.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType.GetElementType())))
                {
                    var e = f.FieldType.GetElementType();
                    var items = Array.CreateInstance(e, 3);
                    for (int i = 0; i < 3; i++)
                    {
                        var go = Child(holder, f.Name + "_" + (i + 1));
                        items.SetValue(e == typeof(GameObject) ? go : e == typeof(Transform) ? go.transform : (object)go.AddComponent(e), i);
                    }
                    v = items;
                }
                else if (f.FieldType == typeof(GameObject)) v = Child(holder, f.Name);
                else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform)) v = Child(holder, f.Name).transform;
                else if (f.FieldType == typeof(AudioClip)) v = new AudioClip(f.Name, 1f);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace?.StartsWith("UnityEngine") == true && !f.FieldType.IsAbstract)
                    v = Child(holder, f.Name).AddComponent(f.FieldType);
                if (v != null) f.SetValue(c, v);
            }
    }

    /// An inactive template kept across scenes, as a prefab asset is.
    public static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(go);
        return go;
    }

    // ---- the first scene: Game_Manager with its clips and mixer, and the panels every scene needs ----------------------
    public static Game_Manager GameManager()
    {
        Game_Manager gm = null;
        EngineHost.Build(() =>
        {
            gm = new GameObject("Game_Manager").AddComponent<Game_Manager>();
            var mixer = new AudioMixer("Master");
            gm.masterMixer = mixer;
            gm.musicGroup = new AudioMixerGroup("Music", mixer);
            gm.sfxGroup = new AudioMixerGroup("SFX", mixer);
            gm.loadGameMusic = new AudioClip("LoadGame_Music", 60f);
            foreach (var n in new[] { "UI_Panel_In", "UI_Panel_Out", "FireTheEgg_Clip", "FlipAndCatch_Clip", "FlipAndRelease_Clip", "BoxButtonPress_Clip",
                                      "Thunder_TwoStrikes", "Cannon1Loading_Clip", "Cannon1Firing_Clip", "Cannon2Loading_Clip", "Cannon2Firing_Clip" })
                gm.soundClips.Add(new AudioClip(n, 0.5f));
            gm.levelSoundClips.Add(new AudioClip("Level_Ambience", 30f));
            gm.AirBlower_Clip = new AudioClip("AirBlower", 1f);
            gm.CircleRotator_Clip = new AudioClip("CircleRotator", 1f);
            gm.CrasherOpen_Clip = new AudioClip("CrasherOpen", 1f);
            gm.CrasherClose_Clip = new AudioClip("CrasherClose", 1f);
            gm.FluidDrip_Clip = new AudioClip("FluidDrip", 1f);
            PersistentCanvas = Child(gm.gameObject, "PersistentCanvas", typeof(Canvas));
            var messages = Panel<ServerMessages_Panel_Controller>(PersistentCanvas);
            foreach (var b in new[] { messages.ExitButton, messages.UpdateButton, messages.RetryButton, messages.RetryBundleDownloadButton }) b.AddComponent<Button>();
            Child(PersistentCanvas, "Top");
        });
        return gm;
    }

    // ---- Preparation: the loading screen with its two bars, its no-internet panel -----------------------------------
    public static void Preparation()
    {
        var prep = new GameObject("Preparation_Controller");
        var screen = Child(prep, "LoadingScreen");
        Child(screen, "message", typeof(Text));
        foreach (var bar in new[] { "fileSlider", "totalSlider" })
        {
            var slider = Child(screen, bar, typeof(Slider));
            Child(slider, "title", typeof(Text));
            Child(slider, "progress", typeof(Text));
        }
        screen.SetActive(false);
        prep.AddComponent<Preparation_Controller>().LoadingScreen = screen;
        var canvas = new GameObject("Canvas", typeof(Canvas));
        NoInternet_Panel(canvas);
        Child(canvas, "Top");
    }

    // ---- GameCanvas: the HUD and the dialogs, kept across scene loads ---------------------------------------------------
    public static void GameCanvas()
    {
        Canvas = new GameObject("GameCanvas", typeof(Canvas));
        UnityEngine.Object.DontDestroyOnLoad(Canvas);
        GameCanvas_Panels(Canvas);
        Child(Canvas, "Top");
    }

    static partial void GameCanvas_Panels(GameObject canvas);

    // ---- World_Map and the levels ---------------------------------------------------------------------------------------
    public static void World_Map() { World_Map_Objects(); }
    static partial void World_Map_Objects();

    public static void Level(int number) { Level_Objects(number); }
    static partial void Level_Objects(int number);
}
