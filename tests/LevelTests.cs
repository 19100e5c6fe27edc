// Jobs inside a level: spawn and countdown, launching and catching the egg, the cameras, obstacles, air blowers,
// hazards, ambience and power-ups. The physics engine's messages (triggers) are sent as it would send them.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Level_Controller lc => Level_Controller.Instance;
    static Collider Egg => lc.The_Egg_Clone.GetComponent<Collider>();

    /// A new player's file from the server, then a level: frames run until its first egg has spawned.
    static Game_Manager Play()
    {
        var gm = Harness.NewGameOnCanvas();
        Harness.Run(gm.ServerManager.CreateNewFileV2("Normal", "Tester"));
        EngineHost.LoadScene("Level_2");
        Assert.True(EngineHost.RunUntil(() => lc.The_Egg_Clone != null, 200));
        return gm;
    }

    static GameObject Find(string path) => GameObject.Find(path);
    static GameObject Bowl(int n) => Find("Group/Bowls/Bowl_" + n + "/The_Bowl_With_Colliders");
    static GameObject Part(int bowl, string name) => Bowl(bowl).transform.Find(name).gameObject;
    static bool FacingDown(int n) => Vector3.Angle(Bowl(n).transform.up, Vector3.down) < 2f;
    static void Enter(GameObject trigger, Collider other) => EngineHost.Send(trigger, "OnTriggerEnter", other);
    static bool Playing(string clip) => Game_Manager.Instance.GetComponents<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying);

    static void Tap(bool overUI = false)
    {
        EngineHost.SetPointerOverUI(overUI);
        EngineHost.SetMouse(new Vector3(300, 300, 0), true);
        EngineHost.RunFrames(1);
        EngineHost.SetMouse(new Vector3(300, 300, 0), false);
        EngineHost.RunFrames(1);
        EngineHost.SetPointerOverUI(false);
    }

    [Fact]
    public void A_level_spawns_the_egg_in_the_active_bowl_and_counts_down_while_no_dialog_is_open()
    {
        var gm = Play();
        Assert.Equal(Bowl(1), lc.Active_Bowl_GameObject);
        Assert.Equal(Bowl(1).transform.position + Vector3.up, lc.The_Egg_Clone.position);
        Assert.NotNull(Find("Spawn_Particles(Clone)"));
        Assert.NotNull(Find("Health_Gage(Clone)"));
        Assert.Equal("Level 2", gm.Controllers.LevelTitelPanel.titleText.text);
        Assert.True(Playing("Level_Ambience"));
        // Taking control of the egg (analog movement) makes the egg in play kinematic, not the prefab
        lc.Set_The_Egg_Kinematic(true);
        Assert.True(lc.The_Egg_Clone.isKinematic && !lc.The_Egg.isKinematic);

        int Left() { var t = gm.Controllers.TimerPanel.Timer_Text.text.Split(" : "); return int.Parse(t[0]) * 60 + int.Parse(t[1]); }
        int start = Left();
        Assert.InRange(start, 118, 120);
        EngineHost.RunSeconds(3);
        Assert.InRange(Left(), start - 4, start - 2);
        gm.Controllers.PausePanel.Activate();
        EngineHost.RunFrames(2);
        int paused = Left();
        EngineHost.RunSeconds(5);
        Assert.Equal(paused, Left());
        gm.Controllers.PausePanel.Close_Panel();
        EngineHost.RunSeconds(2);
        Assert.InRange(Left(), paused - 3, paused - 1);
        Harness.NoErrors();
    }

    [Fact]
    public void Tapping_the_active_bowl_fires_the_egg_or_flips_it_out_but_not_through_the_UI()
    {
        Play();
        var egg = lc.The_Egg_Clone;
        Tap(overUI: true);
        Assert.False(lc.Egg_In_Play);
        Assert.Empty(egg.forces);
        Tap();
        Assert.True(lc.Egg_In_Play);
        Assert.Equal(new Vector3(0, 5500, 0), egg.forces.Single());
        Assert.True(egg.useGravity && !egg.isKinematic);
        Assert.True(Playing("FireTheEgg_Clip"));

        // Flip_And_Release_V2: the bowl turns face down, lets the egg go and turns back up
        Enter(Part(2, "Catch_Trigger"), Egg);
        Tap();
        EngineHost.RunSeconds(0.3f);
        Assert.True(FacingDown(2));
        Assert.Null(egg.transform.parent);
        Assert.True(Playing("FlipAndRelease_Clip"));
        EngineHost.RunSeconds(1);
        Assert.Equal(Quaternion.identity, Bowl(2).transform.rotation);

        // The older bowls go by their number: Fire_The_Egg, then Flip_And_Release
        Enter(Part(5, "Catch_Trigger"), Egg);
        Tap();
        Assert.Equal(new Vector3(0, 5500, 0), egg.forces.Last());
        Assert.Equal(2, egg.forces.Count);
        Enter(Part(6, "Catch_Trigger"), Egg);
        Assert.Equal(Bowl(6).transform, egg.transform.parent);
        Tap();
        EngineHost.RunSeconds(0.4f);
        Assert.True(FacingDown(6));
        Assert.Null(egg.transform.parent);
        Assert.True(lc.Egg_In_Play);
        EngineHost.RunSeconds(1.5f);
        Assert.True(Quaternion.Angle(Quaternion.identity, Bowl(6).transform.rotation) < 1f);
        // The last bowl before the goal launches the egg on from itself
        Enter(Part(7, "Catch_Trigger"), Egg);
        Tap();
        Assert.Equal(3, egg.forces.Count);
        Harness.NoErrors();
    }

    [Fact]
    public void A_cannon_loads_the_egg_on_its_trigger_and_fires_it_on_a_tap()
    {
        Play();
        var egg = lc.The_Egg_Clone;
        var cannon1 = Part(3, "Cannon").GetComponent<Cannon_1_Controller>();
        Enter(Part(3, "Load_Trigger"), Egg);
        Assert.Equal(Bowl(3), lc.Active_Bowl_GameObject);
        Assert.Equal(Bowl(3).transform, egg.transform.parent);
        Assert.True(egg.isKinematic);
        Assert.True(Playing("Cannon1Loading_Clip"));
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(100f, cannon1.CannonMesh.GetBlendShapeWeight(0));
        Assert.False(cannon1.BodyCollider.activeSelf);
        // Holding the button turns the cannon's bowl (50 degrees a second); the egg leaves along its aim
        EngineHost.SetMouse(new Vector3(300, 300, 0), true);
        EngineHost.SetButton("Fire1", true);
        EngineHost.RunSeconds(1);
        EngineHost.SetButton("Fire1", false);
        Assert.Equal(310f, Bowl(3).transform.eulerAngles.z, 0);
        // With a Time Slower on, a physics step comes every second frame: a tap released between steps still fires
        void SlowedTap()
        {
            Time.timeScale = 0.5f;
            float step = Time.fixedTime;
            EngineHost.SetMouse(new Vector3(300, 300, 0), true);
            EngineHost.RunUntil(() => Time.fixedTime != step, 5);
            EngineHost.SetMouse(new Vector3(300, 300, 0), false);
            EngineHost.RunFrames(2);
            Time.timeScale = 1f;
        }
        SlowedTap();
        Assert.True(Vector3.Angle(Bowl(3).transform.up, egg.forces.Single()) < 0.1f && egg.forces[0].magnitude > 7499f);
        Assert.True(lc.Egg_In_Play && !egg.isKinematic && egg.transform.parent == null);
        Assert.True(Playing("Cannon1Firing_Clip"));
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(0f, cannon1.CannonMesh.GetBlendShapeWeight(0));
        Assert.True(cannon1.BodyCollider.activeSelf);

        var cannon2 = Part(4, "Cannon").GetComponent<Cannon_2_Controller>();
        Enter(Part(4, "Load_Trigger"), Egg);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(Bowl(4), lc.Active_Bowl_GameObject);
        Assert.Equal(new Vector3(0, -1.5f, 0), cannon2.LoadingShaft.transform.localPosition);
        Assert.True(Playing("Cannon2Loading_Clip"));
        SlowedTap();
        Assert.Equal(2, egg.forces.Count);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(Vector3.zero, cannon2.LoadingShaft.transform.localPosition);
        Assert.True(cannon2.BodyCollider.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void The_next_bowl_catches_the_egg_and_becomes_the_active_bowl()
    {
        var gm = Play();
        // Fired, caught by no bowl: the egg leaves the boundary around the play, an egg is lost (on the server too) and
        // a new one spawns in the active bowl; caught there, a tap fires it
        Tap();
        EngineHost.Send(lc.The_Egg_Clone.gameObject, "OnTriggerExit", Find("Boundary").GetComponent<Collider>());
        Harness.Run(gm.ServerManager.Initiate());
        Assert.Equal("4", Data_Vault.RemainingLives);
        Assert.True(EngineHost.RunUntil(() => lc.The_Egg_Clone != null, 250));
        Assert.Equal(Bowl(1).transform.position + Vector3.up, lc.The_Egg_Clone.position);
        var egg = lc.The_Egg_Clone;
        Enter(Part(1, "Catch_Trigger"), Egg);
        Tap();
        Assert.True(lc.Egg_In_Play);
        // Set_Bowl_Active (older bowls): bowl 5 becomes the active bowl by its number and holds the egg
        Enter(Part(5, "Catch_Trigger"), Egg);
        Assert.Equal(Bowl(5), lc.Active_Bowl_GameObject);
        Assert.Equal(5, lc.Get_Active_Bowl_Num());
        Assert.Equal(Bowl(5).transform, egg.transform.parent);
        Assert.False(lc.Egg_In_Play || lc.Just_Spawned);

        // Bowl 6 catches only once its swing carries it (not the egg) into the catch enabler
        var catch6 = Bowl(6).GetComponent<Flip_And_Catch>();
        Enter(Find("Catch_Enabler"), Egg);
        Assert.False(catch6.enabled);
        Enter(Find("Catch_Enabler"), Bowl(6).GetComponent<Collider>());
        Assert.True(catch6.enabled);

        // Fired on while the egg stays in the activation regions of bowls 2 and 6: both flip down to scoop it
        EngineHost.Send(Part(2, "Activation_Region"), "OnTriggerStay", Egg);
        EngineHost.Send(Part(6, "Activation_Region"), "OnTriggerStay", Egg);
        Tap();
        EngineHost.RunSeconds(0.3f);
        Assert.True(FacingDown(2) && FacingDown(6));
        Assert.True(Playing("FlipAndCatch_Clip"));

        // Active_Bowl_Updater (newer bowls): bowl 2 becomes active with its camera point and turns back up at once
        Enter(Part(2, "Catch_Trigger"), Egg);
        Assert.Equal(Bowl(2), lc.Active_Bowl_GameObject);
        Assert.Equal(Bowl(2).transform.parent.Find("CameraPoint"), lc.CameraPoint_Transform);
        Assert.Equal(Bowl(2).transform, egg.transform.parent);
        Assert.False(lc.Egg_In_Play);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(Quaternion.identity, Bowl(2).transform.rotation);
        Assert.True(FacingDown(6));
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(Quaternion.identity, Bowl(6).transform.rotation);
        Harness.NoErrors();
    }

    [Fact]
    public void The_cameras_follow_the_active_bowl_the_bowl_path_and_a_cinematic_path()
    {
        Play();
        var cam = Camera.main.transform;
        var rig = Find("Camera_GameObject").transform;
        Vector3 CameraPoint(int n) => Bowl(n).transform.parent.Find("CameraPoint").position;
        Vector3 PathPoint(string path, int n) => Find(path).transform.Find("Point_" + n).position;
        EngineHost.RunSeconds(3);
        Assert.Equal(CameraPoint(1), cam.position);
        Assert.Equal(PathPoint("Camera_Path", 1), rig.position);

        Tap();
        Enter(Part(2, "Catch_Trigger"), Egg);
        EngineHost.RunSeconds(1);
        Assert.NotEqual(CameraPoint(2), cam.position);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(CameraPoint(2), cam.position);
        Enter(Part(5, "Catch_Trigger"), Egg);
        EngineHost.RunSeconds(3.1f);
        Assert.Equal(PathPoint("Camera_Path", 5), rig.position);
        Assert.Equal(CameraPoint(5), cam.position);

        // The box lid turns the key: the cinema camera runs its path once cannon 2's bowl is active, firing off meanwhile
        var cinema = Find("Cinema_Rig/Cinema_Camera").GetComponent<Camera>().transform;
        Enter(Find("Cinema_Key"), Find("Ambience/Box_1/Box_Lid").GetComponent<Collider>());
        EngineHost.RunSeconds(1);
        Assert.Null(Find("Cinema_Key"));
        Assert.Equal(Vector3.zero, cinema.position);
        Enter(Part(4, "Load_Trigger"), Egg);
        EngineHost.RunFrames(2);
        Assert.Equal("Disabled", lc.Firing);
        EngineHost.RunSeconds(2);
        Assert.Equal(PathPoint("Cinema_Path", 2), cinema.position);
        Assert.Equal("Enabled", lc.Firing);
        Harness.NoErrors();
    }

    [Fact]
    public void Obstacles_move_and_rotate_and_the_rotators_halt_while_a_dialog_is_open()
    {
        var gm = Play();
        var wheel = Find("Obstacles/Rotating_Wheel").transform;
        var bar = Find("Obstacles/Swinging_Bar").transform;
        var swinging = Find("Group/Bowls/Bowl_6").transform;
        Assert.True(wheel.GetComponent<AudioSource>().isPlaying);
        float z = wheel.eulerAngles.z, x = swinging.position.x;
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(z + 50f, wheel.eulerAngles.z, 1);
        Assert.Equal(2.5f, System.Math.Abs(swinging.position.x - x), 1);
        Assert.InRange(bar.eulerAngles.z, 5f, 45f);

        gm.Controllers.PausePanel.Activate();
        EngineHost.RunFrames(1);
        var w = wheel.rotation;
        var b = bar.rotation;
        EngineHost.RunSeconds(1);
        Assert.True(w == wheel.rotation && b == bar.rotation);
        gm.Controllers.PausePanel.Close_Panel();
        EngineHost.RunSeconds(1);
        Assert.True(w != wheel.rotation && b != bar.rotation);

        // The crasher closes and opens in a loop; the tornados spawn at the camera (the circular one follows it)
        var crasher = Find("Obstacles/Crasher");
        Assert.True(crasher.GetComponent<Animator>().firedTriggers.Count >= 2);
        Assert.True(crasher.GetComponent<AudioSource>().isPlaying);
        Assert.Null(Find("Small_Zigzag_1(Clone)"));
        EngineHost.RunSeconds(7);
        Assert.NotNull(Find("Small_Zigzag_1(Clone)"));
        Assert.True(Vector3.Distance(Find("Circular_1(Clone)").transform.position, Camera.main.transform.position) < 0.5f);

        // A follower with ping-pong off runs its path once; a body held on a path whose second point is the lower stays between them
        var steps = Find("Bowl_5_Path").GetComponent<Ping_Bong_Path_Definition>();
        var follower = new GameObject("Follower").AddComponent<Follow_Path_With_Pause_Between_Points>();
        follower.Path = steps;
        follower.pingPong = false;
        follower.transform.position = steps.Points[0].position;
        var lift = Find("Bowl_2_Path").GetComponent<Ping_Bong_Path_Definition>();
        var held = new GameObject("Held").AddComponent<Constrain_Motion_Within_A_Path>();
        held._Path = new GameObject("Down_Path").AddComponent<Ping_Bong_Path_Definition>();
        held._Path.PathmeshPrefab = lift.PathmeshPrefab;
        held._Path.Points = new[] { lift.Points[1], lift.Points[0] };
        EngineHost.RunFrames(1);
        held.transform.localPosition = new Vector3(0, 16, 0);
        EngineHost.RunSeconds(5);
        Assert.Equal(steps.Points[2].position, follower.transform.position);
        Assert.Equal(new Vector3(0, 16, 0), held.transform.localPosition);
        Harness.NoErrors();
    }

    [Fact]
    public void Tapping_an_air_blower_blows_a_burst_that_pushes_the_bowl_up_its_path()
    {
        Play();
        EngineHost.PointerDown(Find("Air_Blower/Blower_Button"));
        var burst = Find("Air_Burst_Clone_1");
        Assert.Equal(Find("Air_Blower/Spawn_Point").transform.position, burst.transform.position);
        Assert.True(Playing("AirBlower"));
        EngineHost.RunSeconds(0.3f);
        Assert.True(Find("Air_Blower").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0) > 50f);

        // The burst's collider reaches bowl 2: it rises to the top of its path, then sinks back
        Enter(Part(2, "Air_Receiver"), burst.transform.Find("Air_Blower_Box_Collider").GetComponent<Collider>());
        EngineHost.RunSeconds(1);
        Assert.Equal(Find("Bowl_2_Path/Point_1").transform.position, Bowl(2).transform.position);
        EngineHost.RunSeconds(3);
        Assert.Equal(Find("Bowl_2_Path/Point_0").transform.position, Bowl(2).transform.position);

        // Two blowers on either side push bowl 7 one way along its path, then back
        // and two others push bowl 5 to the second point of its path, then to the third
        foreach (var (side, bowl, end) in new[] { ("L", 7, 1), ("R", 7, 0), ("A", 5, 1), ("B", 5, 2) })
        {
            EngineHost.PointerDown(Find("Air_Blower_" + side + "/Blower_Button"));
            Enter(Part(bowl, "Air_Receiver"), Find("Air_Burst_Clone_" + side).GetComponentInChildren<Collider>());
            EngineHost.RunSeconds(2);
            Assert.Equal(Find("Bowl_" + bowl + "_Path/Point_" + end).transform.position, Bowl(bowl).transform.position);
        }

        // Particles hit an object on a one-line path twice: each hit weighs only the lines it lies on now
        var path = new GameObject("Hit_Path").AddComponent<Ping_Bong_Path_Definition>();
        path.PathmeshPrefab = Find("Bowl_2_Path").GetComponent<Ping_Bong_Path_Definition>().PathmeshPrefab;
        path.Points = new[] { new GameObject("A").transform, new GameObject("B").transform };
        path.Points[1].position = new Vector3(6, 2, 0);
        var particles = new GameObject("Particles");
        particles.transform.position = new Vector3(0, -2, 0);
        foreach (var t in new[] { typeof(AddMotionOnParticlesCollision), typeof(AddMotionOnParticlesCollision_3D) })
        {
            GameObject target = null;
            EngineHost.Build(() => { var c = (target = new GameObject(t.Name)).AddComponent(t); t.GetField("_ConstrainPath").SetValue(c, path); t.GetField("ParticlesGameobjectName").SetValue(c, "Particles"); });
            EngineHost.Send(target, "OnParticleCollision", particles);
            EngineHost.Send(target, "OnParticleCollision", particles);
            // and the push goes its whole step along the sloped line
            EngineHost.RunSeconds(4);
            Assert.Equal(10f, target.transform.position.magnitude, 2);
        }
        Assert.Equal(4, Debug.Lines.Count(l => l.StartsWith("Bowl touching 1 line")));
        Harness.NoErrors();
    }

    [Fact]
    public void Fire_and_snow_drain_the_eggs_health_and_a_broken_egg_costs_a_life_and_respawns()
    {
        var gm = Play();
        var egg = lc.The_Egg_Clone;
        var fire = Find("Hazards/Fire_Collider").GetComponent<Collider>();
        EngineHost.Send(egg.gameObject, "OnTriggerStay", fire);
        EngineHost.RunSeconds(5);
        Assert.InRange(Level_Controller._The_Egg_Manager.Current_Health, 40f, 60f);
        Assert.True(egg.GetComponent<Renderer>().sharedMaterial.color.g < 0.6f);
        EngineHost.Send(egg.gameObject, "OnTriggerExit", fire);
        EngineHost.RunSeconds(6);
        Assert.Equal(100f, Level_Controller._The_Egg_Manager.Current_Health);

        // The crasher breaks the egg: it bursts, a life is lost on the server too, and a new egg spawns
        Enter(egg.gameObject, Find("Obstacles/Crasher/Crasher_Collider").GetComponent<Collider>());
        Assert.True(egg == null);
        Assert.NotNull(Find("Shell_Explosion_1(Clone)"));
        Assert.True(EngineHost.RunUntil(() => Playing("FluidDrip"), 100));
        Harness.Run(gm.ServerManager.Initiate());
        Assert.Equal("4", Data_Vault.RemainingLives);
        Assert.True(EngineHost.RunUntil(() => lc.The_Egg_Clone != null, 250));

        // Snow: the health runs out in 10 s and the egg freezes and cracks in its bowl
        EngineHost.Send(lc.The_Egg_Clone.gameObject, "OnTriggerStay", Find("Hazards/Snow_Collider").GetComponent<Collider>());
        Assert.True(EngineHost.RunUntil(() => lc.The_Egg_Clone == null, 600));
        Assert.Equal(Bowl(1).transform, Find("Egg_Breaking_1(Clone)").transform.parent);
        Assert.Equal("3", Data_Vault.RemainingLives);

        // The last egg breaks: the server's file holds no egg either
        for (int left = 3; left > 0; left--)
        {
            Assert.True(EngineHost.RunUntil(() => lc.The_Egg_Clone != null, 250));
            Level_Controller._The_Egg_Manager.Explode_Egg();
        }
        Harness.Run(gm.ServerManager.Initiate());
        Assert.Equal("0", Data_Vault.RemainingLives);
        Harness.NoErrors();
    }

    [Fact]
    public void Level_ambience_plays_thunder_animations_sounds_and_animation_events()
    {
        Play();
        var sky = RenderSettings.skybox;
        var zone = Find("Ambience/Thunder_Zone");
        var camera = Find("Main Camera/Camera_Trigger").GetComponent<Collider>();
        EngineHost.Send(zone, "OnTriggerStay", camera);
        Assert.Equal(3f, sky.GetFloat("_Exposure"));
        EngineHost.RunSeconds(0.12f);
        Assert.Equal(1f, sky.GetFloat("_Exposure"));
        Assert.True(EngineHost.RunUntil(() => Playing("Thunder_TwoStrikes"), 100));
        // Switched off while it waits for the next thunder and on again, the zone thunders at the camera's next stay
        zone.SetActive(false);
        zone.SetActive(true);
        EngineHost.Send(zone, "OnTriggerStay", camera);
        Assert.Equal(3f, sky.GetFloat("_Exposure"));

        var flag = Find("Ambience/Flag").GetComponent<MeshFilter>();
        var mesh = flag.sharedMesh;
        // An animated object with no parent plays as well
        var loose = new GameObject("Loose_Flag", typeof(MeshFilter)).AddComponent<MeshAnimation>();
        loose.gObjects = flag.GetComponent<MeshAnimation>().gObjects;
        loose.FrameDuration = 0.1f;
        EngineHost.RunSeconds(0.2f);
        Assert.NotEqual(mesh, flag.sharedMesh);
        Assert.NotEqual(loose.gObjects[0].GetComponent<MeshFilter>().sharedMesh, loose.GetComponent<MeshFilter>().sharedMesh);
        Assert.Contains("_Fly", Find("Ambience/Bird").GetComponent<Animator>().firedTriggers);

        // The egg passes the gate and the chime: the gate opens after its delay, the chime sounds after its own
        Enter(Find("Ambience/Gate"), Egg);
        Enter(Find("Ambience/Chime"), Egg);
        var door = Find("Ambience/Gate/Gate_Door").GetComponent<Animator>();
        Assert.Empty(door.firedTriggers);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(new[] { "_Open" }, door.firedTriggers);
        Assert.False(Playing("BoxButtonPress_Clip"));
        EngineHost.RunSeconds(0.5f);
        Assert.True(Playing("BoxButtonPress_Clip"));

        // Animation events of the box and the cube
        var box = Find("Ambience/Box_1").GetComponent<Box_1_Functions>();
        EngineHost.Send(box.gameObject, "Animate_Left_Lock");
        Assert.Contains("_unLocked", box.leftLockAnimator.firedTriggers);
        EngineHost.Send(box.gameObject, "Instantiate_Box_Open_Particles");
        Assert.NotNull(Find("boxParticles(Clone)"));
        EngineHost.RunSeconds(1);
        Assert.Null(Find("Ambience/Box_1"));
        var cube = Find("Ambience/Cube_Button");
        EngineHost.Send(cube, "Scale_Up");
        Assert.Equal(new Vector3(5, 5, 5), cube.transform.localScale);
        EngineHost.Send(cube, "Button_Hide");
        Assert.False(cube.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void Power_ups_slow_time_or_show_the_path_for_their_duration_and_none_left_redirects_to_the_store()
    {
        var gm = Play();
        var extras = gm.Controllers.ExtrasMenu;
        extras.Time_Slower();
        Assert.True(EngineHost.RunUntil(() => Time.timeScale == 0.5f, 1000));
        Assert.Equal("2", Data_Vault.Extras.TimeSlowers);
        Assert.False(gm._Timer_Manager._isPlayTimerEnabled);
        float start = Time.realtimeSinceStartup;
        Assert.True(EngineHost.RunUntil(() => Time.timeScale == 1f, 3000));
        Assert.InRange(Time.realtimeSinceStartup - start, 29f, 32f);
        Assert.True(gm._Timer_Manager._isPlayTimerEnabled);

        var pathmesh = Find("Bowl_2_Path").transform.Find("Pathmesh_Clone_1").gameObject;
        Assert.False(pathmesh.activeSelf);
        Assert.True(EngineHost.RunUntil(() => !extras._isExtrasControllerRunning, 500));
        extras.Path_Shower();
        Assert.True(EngineHost.RunUntil(() => pathmesh.activeSelf, 1000));
        Assert.Equal("2", Data_Vault.Extras.PathShowers);
        start = Time.realtimeSinceStartup;
        Assert.True(EngineHost.RunUntil(() => !pathmesh.activeSelf, 2000));
        Assert.InRange(Time.realtimeSinceStartup - start, 19f, 22f);

        // None left: the store redirect
        for (int i = 0; i < 2; i++) Harness.Run(gm.ServerManager.ExtrasManagerV2(Game_Manager.ServerManagerClass.ExtrasManOperation.Consume, Game_Manager.ServerManagerClass.ExtrasManItem.PathShower));
        Assert.True(EngineHost.RunUntil(() => !extras._isExtrasControllerRunning, 500));
        extras.Path_Shower();
        EngineHost.RunFrames(2);
        Assert.Equal("You don't have Path Showers.\nGet More !", gm.Controllers.RedirectToStorePanel.MessageText.text);
        Assert.Single(gm.ActiveDialogsList);
        Assert.False(pathmesh.activeSelf);

        // Leaving the level ends a running Time Slower
        gm.Controllers.RedirectToStorePanel.Close_Panel();
        extras.Time_Slower();
        Assert.True(EngineHost.RunUntil(() => Time.timeScale == 0.5f, 1000));
        gm.Controllers.PausePanel.Activate();
        Assert.True(EngineHost.RunUntil(() => gm.Controllers.PausePanel.animationsController.isLoaded, 100));
        gm.Controllers.PausePanel.Home_Action();
        Assert.True(EngineHost.RunUntil(() => lc == null && !gm.Controllers.LoadingPanel._isActive, 500));
        Assert.Equal(1f, Time.timeScale);
        Harness.NoErrors();
    }
}
