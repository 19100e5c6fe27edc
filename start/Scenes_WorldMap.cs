// The host's part: the World_Map scene (the tree with the 50 level buttons, the chapter locks, the chapter titles and
// the map camera) as its scripts look it up, and the level select dialog's layout on the GameCanvas.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// Height of a level button on the tree: ten a chapter, 45 apart, a chapter every 500 from the camera's lowest point.
    public static float LevelY(int level) => 35 + (level - 1) / 10 * 500 + (level - 1) % 10 * 45;

    /// Height of the lock of a chapter (2-5, 6 the castle): between its gate level and the level before it.
    public static float ChapterLockY(int chapter) { int gate = chapter == 6 ? 50 : 10 * (chapter - 1) + 1; return (LevelY(gate - 1) + LevelY(gate)) / 2; }

    static partial void World_Map_Objects()
    {
        Material Mat(string name, Color c) { var m = new Material(name); m.color = c; return m; }
        RenderSettings.skybox = Mat("Skybox", new Color(0.5f, 0.5f, 0.5f));
        var themes = new Material[5];
        for (int i = 0; i < 5; i++) themes[i] = Mat("Tree_Chapter_" + (i + 1), Color.Lerp(new Color(0.2f, 0.7f, 0.2f), Color.black, i / 5f));
        var prefabs = new GameObject("Prefabs");   // inactive holder of templates, as prefab assets
        prefabs.SetActive(false);
        var particles = Child(prefabs, "Latest_Level_Particles", typeof(ParticleSystem));

        // The tree turns (Rotate_Cylinder); its buttons and locks sit round it, going up
        var tree = new GameObject("Tree", typeof(MeshRenderer));
        tree.transform.position = new Vector3(0, 0, 30);
        tree.GetComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Tree_Bark", Color.black), Mat("Tree_Theme", themes[0].color) };
        Material locked = Mat("Button_Locked", new Color(0.5f, 0.5f, 0.5f)), unlocked = Mat("Button_Unlocked", new Color(0.2f, 0.7f, 0.2f));
        Material star = Mat("Star", new Color(1f, 0.9f, 0f)), emptyStar = Mat("Star_Empty", new Color(0.5f, 0.5f, 0.5f));
        int buttonsLayer = LayerMask.NameToLayer("World_Map");
        GameObject OnTree(GameObject parent, string name, float y, float angle)
        {
            var go = Child(parent, name);
            go.transform.localRotation = Quaternion.Euler(0, angle, 0);
            go.transform.localPosition = go.transform.localRotation * new Vector3(0, 0, -12) + new Vector3(0, y, 0);
            return go;
        }
        void On(EventTrigger trigger, EventTriggerType id, UnityAction action)
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(_ => action());
            trigger.triggers.Add(entry);
        }
        var buttons = Child(tree, "Level_Buttons");
        for (int n = 1; n <= 50; n++)
        {
            var go = OnTree(buttons, n.ToString(), LevelY(n), (n - 1) * 36);
            var button = go.AddComponent<LevelButton_Controller>();
            button.buttonBase = Child(go, "Button_Base_1", typeof(MeshRenderer), typeof(BoxCollider));
            button.buttonBase.tag = "Buttons";
            button.buttonBase.layer = buttonsLayer;
            button.lockedMat = locked; button.unlockedMat = unlocked; button.starMat = star; button.emptyStarMat = emptyStar;
            button.latestUnlockedLevelParticles = particles;
            button.Stars = new GameObject[3];
            for (int s = 0; s < 3; s++) (button.Stars[s] = Child(go, "Star_" + (s + 1), typeof(MeshRenderer))).GetComponent<MeshRenderer>().sharedMaterial = emptyStar;
            var trigger = go.AddComponent<EventTrigger>();
            On(trigger, EventTriggerType.PointerDown, button.Press_Animation);
            On(trigger, EventTriggerType.PointerUp, button.Release_Animation);
            On(trigger, EventTriggerType.PointerClick, button.Click_Action);
        }
        for (int c = 2; c <= 6; c++)
        {
            var go = OnTree(tree, "Chapter_Lock_" + c, ChapterLockY(c), 0);
            go.AddComponent<BoxCollider>();
            var chapterLock = go.AddComponent<ChapterLock_Controller>();
            chapterLock.chapterNumber = c;
            go.AddComponent<ThreeD_Button_Animations_Controller>().autoAddTrigger = true;
            On(go.AddComponent<EventTrigger>(), EventTriggerType.PointerClick, chapterLock.Click_Action);
        }

        // The map camera: drags up and down the tree and turns it; starts at the latest unlocked level's button
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, LevelY(1), 0);
        var mouse = cam.AddComponent<Mouse_Controller_Moving_Cam>();
        mouse.Rotate_Cylinder = tree;
        mouse.assignMaterials = themes;
        mouse._ThemeChanger = false;   // its own tree blend has no material to work on: Theme_Changer_Moving_Cam does it
        var theme = cam.AddComponent<Theme_Changer_Moving_Cam>();
        theme.Tree_Trunk_Renderer = tree.GetComponent<MeshRenderer>();
        theme.assignMaterials = themes;

        // The chapter headers and titles that slide out as the camera passes them
        var titles = Child(new GameObject("WorldMap_Canvas", typeof(Canvas)), "Chapters_Titles").AddComponent<Chapters_Titles_Transition_Controller>();
        titles.cameraGameobject = cam;
        titles.chapters = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            titles.chapters[i] = Child(titles.gameObject, "Chapter_" + (i + 1));
            Child(titles.chapters[i], "Header", typeof(Text)).GetComponent<Text>().text = "Chapter " + (i + 1);
            Child(titles.chapters[i], "Title", typeof(Text));
        }
    }

    /// The level select dialog: the score line in its own holder (the panel hides the holder), Play and Close buttons.
    public static LevelSelect_Panel_Controller LevelSelect_Layout(LevelSelect_Panel_Controller panel)
    {
        var frame = panel.scoreText.transform.parent.gameObject;
        panel.scoreText.transform.SetParent(Child(frame, "Score").transform, false);
        Child(frame, "Play_Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.Play_Action);
        Child(frame, "Close_Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.Close_Panel);
        return panel;
    }
}
