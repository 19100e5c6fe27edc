// The host's part: a level scene (every Level_N is laid out alike, as the level scripts look it up): Level_Controller
// with its prefabs, the cameras and their paths, seven bowls of the kinds the scripts handle (Group/Bowls/Bowl_N/
// The_Bowl_With_Colliders), moving obstacles, hazards, air blowers, the ambience objects and the goal.
using System;
using UnityEngine;

public static partial class Scenes
{
    static partial void Level_Objects(int number)
    {
        var prefabs = new GameObject("Prefabs");   // inactive holder: its children are the templates, as prefab assets
        prefabs.SetActive(false);
        var lc = new GameObject("Level_Controller").AddComponent<Level_Controller>();

        // The egg and the effects the level spawns
        var egg = Child(prefabs, "The_Egg", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer));
        egg.GetComponent<MeshRenderer>().sharedMaterial = Mat("Egg", Color.white);
        var detector = egg.AddComponent<The_Egg_Triggers_Detector>();
        detector.NormalMaterial = Mat("Egg_Normal", Color.white);
        detector.FireMaterial = Mat("Egg_Fire", new Color(1, 0, 0));
        detector.SnowMaterial = Mat("Egg_Snow", new Color(0, 1, 1));
        lc.The_Egg = egg.GetComponent<Rigidbody>();
        lc.SpawnParticlesPrefab = Child(prefabs, "Spawn_Particles", typeof(ParticleSystem));
        lc.HealthGagePrefab = Child(prefabs, "Health_Gage");
        lc.ShellExplosion1 = Child(prefabs, "Shell_Explosion_1", typeof(ParticleSystem));
        lc.FluidExplosion1 = Child(prefabs, "Fluid_Explosion_1");
        lc.EggBreaking1 = Child(prefabs, "Egg_Breaking_1");
        var frames = Child(prefabs, "Fluid_Frames");
        var fluid = Child(lc.FluidExplosion1, "Fluid", typeof(MeshFilter)).AddComponent<MeshAnimation>();
        fluid.gObjects = new GameObject[30];
        for (int i = 0; i < 30; i++)
        {
            fluid.gObjects[i] = Child(frames, "Fluid_" + i.ToString("00"), typeof(MeshFilter));
            fluid.gObjects[i].GetComponent<MeshFilter>().sharedMesh = new Mesh { name = "Fluid_" + i };
        }
        fluid.FrameDuration = 0.04f;

        // The play camera follows the active bowl; the stepper rig moves along the camera path (one point a bowl)
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 5, -20);
        lc.PlayCamera = cam.AddComponent<Follow_Active_Bowl>();
        Child(cam, "Camera_Trigger", typeof(SphereCollider));
        var cameraPath = new GameObject("Camera_Path").AddComponent<Direct_Path_Definition>();
        cameraPath.Points = new Transform[8];
        for (int i = 0; i < 8; i++) cameraPath.Points[i] = Point(cameraPath.gameObject, "Point_" + i, new Vector3(0, 12 * i - 7, -20));
        new GameObject("Camera_GameObject").AddComponent<Follow_Path_With_Offset_And_Stepper>().Path = cameraPath;

        // The bowls: 1-2 newer (the active bowl is the object itself), 3-4 cannons, 5-7 older (found by the number their catch
        // sets) and last before the goal: a newer bowl's catch leaves the number as it is, so none follows an older one
        var bowls = Child(new GameObject("Group"), "Bowls");
        GameObject Bowl(int n, params Type[] scripts)
        {
            var holder = Child(bowls, "Bowl_" + n);
            holder.transform.position = new Vector3(0, 12 * (n - 1), 0);
            var bowl = Child(holder, "The_Bowl_With_Colliders");
            var down = Child(holder, "Facing_Down");
            down.transform.localRotation = Quaternion.Euler(180, 0, 0);
            var region = Child(bowl, "Activation_Region", typeof(SphereCollider), typeof(Detect_On_Trigger_Stay));
            Point(holder, "CameraPoint", new Vector3(0, 5, -20));
            foreach (var s in scripts)
            {
                var c = bowl.AddComponent(s);
                s.GetField("Facing_Down_GameObject")?.SetValue(c, down);
                s.GetField("Activation_Region")?.SetValue(c, region);
            }
            return bowl;
        }
        GameObject CameraPoint(GameObject bowl) => bowl.transform.parent.Find("CameraPoint").gameObject;
        // An older bowl's catch sets it active by number and steps the rig; the player's camera moves to its point too (the
        // updater first: it moves the camera only while the bowl is not yet the active one)
        void StepperCatch(GameObject bowl) =>
            Child(bowl, "Catch_Trigger", typeof(SphereCollider), typeof(Active_Bowl_Updater), typeof(Set_Bowl_Active)).GetComponent<Active_Bowl_Updater>()._CameraPoint = CameraPoint(bowl);
        var bowl1 = Bowl(1, typeof(Fire_The_Egg_V2), typeof(Flip_And_Catch_V2));
        Child(bowl1, "Start_Trigger").AddComponent<Set_This_Active>()._CameraPoint = CameraPoint(bowl1);
        Child(bowl1, "Catch_Trigger", typeof(SphereCollider)).AddComponent<Active_Bowl_Updater>()._CameraPoint = CameraPoint(bowl1);
        var bowl2 = Bowl(2, typeof(Flip_And_Release_V2), typeof(Flip_And_Catch_V2));
        Child(bowl2, "Catch_Trigger", typeof(SphereCollider)).AddComponent<Active_Bowl_Updater>()._CameraPoint = CameraPoint(bowl2);
        var lift = new GameObject("Bowl_2_Path").AddComponent<Ping_Bong_Path_Definition>();
        lift.Points = new[] { Point(lift.gameObject, "Point_0", bowl2.transform.position), Point(lift.gameObject, "Point_1", bowl2.transform.position + new Vector3(0, 8, 0)) };
        lift.PathmeshPrefab = Child(prefabs, "Pathmesh");
        Child(lift.PathmeshPrefab, "Leg");
        var receiver = Child(bowl2, "Air_Receiver", typeof(BoxCollider)).AddComponent<AddMotion_By_One_Air_Blower>();
        receiver._ConstrainPath = lift;
        receiver.UseGravity = true;
        var bowl3 = Bowl(3);
        var cannon1 = Child(bowl3, "Cannon", typeof(SkinnedMeshRenderer)).AddComponent<Cannon_1_Controller>();
        cannon1.CannonMesh = cannon1.GetComponent<SkinnedMeshRenderer>();
        cannon1.HoldToRotate = true;
        cannon1.BodyCollider = Child(cannon1.gameObject, "Body_Collider", typeof(BoxCollider));
        cannon1._CameraPoint = CameraPoint(bowl3);
        Child(bowl3, "Load_Trigger", typeof(SphereCollider)).AddComponent<Load_Cannon_1_On_Trigger_Enter>()._Cannon_1_Controller = cannon1;
        var bowl4 = Bowl(4);
        var cannon2 = Child(bowl4, "Cannon", typeof(BoxCollider)).AddComponent<Cannon_2_Controller>();
        cannon2.LoadingShaft = Child(cannon2.gameObject, "Loading_Shaft");
        cannon2.BodyCollider = Child(cannon2.gameObject, "Body_Collider", typeof(BoxCollider));
        cannon2._CameraPoint = CameraPoint(bowl4);
        Child(bowl4, "Load_Trigger", typeof(SphereCollider)).AddComponent<Load_Cannon_2_On_Trigger_Enter>()._Cannon_2_Controller = cannon2;
        var bowl5 = Bowl(5, typeof(Fire_The_Egg), typeof(Flip_And_Catch));
        StepperCatch(bowl5);
        var bowl6 = Bowl(6, typeof(Flip_And_Release), typeof(Flip_And_Catch));
        StepperCatch(bowl6);
        bowl6.transform.parent.gameObject.AddComponent<Bowl_Horizontal_Motion>();
        // Bowl 6 catches only once its swing has carried it into the catch enabler
        bowl6.AddComponent<BoxCollider>();
        bowl6.GetComponent<Flip_And_Catch>().enabled = false;
        var enabler = new GameObject("Catch_Enabler", typeof(BoxCollider)).AddComponent<Activate_Flip_And_Catch>();
        enabler.The_Bowl = bowl6;
        enabler.transform.position = new Vector3(20, 60, 0);

        // A cinematic camera path that runs once the key (opened by the box lid) has enabled it and cannon 2's bowl is active
        var cinemaPath = new GameObject("Cinema_Path").AddComponent<Direct_Path_Definition>();
        cinemaPath.Points = new[] { Point(cinemaPath.gameObject, "Point_0", new Vector3(0, 31, -20)), Point(cinemaPath.gameObject, "Point_1", new Vector3(10, 40, -30)), Point(cinemaPath.gameObject, "Point_2", new Vector3(0, 60, -30)) };
        var cinema = Child(new GameObject("Cinema_Rig"), "Cinema_Camera", typeof(Camera)).AddComponent<Follow_Cinema_Path>();
        cinema.CinemaPath = cinemaPath;
        cinema.ActivatingGameObject = bowl4;
        cinema.enabled = false;
        new GameObject("Cinema_Key", typeof(BoxCollider)).AddComponent<Activate_Cinema_Path>()._Path = cinema;

        // Obstacles and hazards
        var obstacles = new GameObject("Obstacles");
        var bar = Child(obstacles, "Swinging_Bar").AddComponent<Circular_Motion_Controller>();
        bar.rotationAxis = Circular_Motion_Controller.Values.zPositive;
        bar.Circular_Motion = false;
        bar.Ping_Pong = true;
        Child(obstacles, "Rotating_Wheel").AddComponent<Circle_Rotator>().rotationAxis = Circle_Rotator.Values.zPositive;
        Child(Child(obstacles, "Crasher", typeof(Animator), typeof(Crasher_Controller)), "Crasher_Collider", typeof(BoxCollider));
        var tornados = Child(obstacles, "Tornados").AddComponent<Tornados_Controller>();
        tornados.CameraGameobject = cam;
        tornados.Small_Zigzag_1 = Child(prefabs, "Small_Zigzag_1", typeof(ParticleSystem));
        tornados.Circular_1 = Child(prefabs, "Circular_1", typeof(ParticleSystem));
        tornados.Activate_1 = tornados.Activate_3 = true;
        var hazards = new GameObject("Hazards");
        Child(hazards, "Fire_Collider", typeof(BoxCollider));
        Child(hazards, "Snow_Collider", typeof(BoxCollider));
        // The boundary around the play keeps to the active bowl: an egg that leaves it has missed every bowl
        var boundary = new GameObject("Boundary", typeof(Boundary_Follow_Active_Bowl_With_Offset)).AddComponent<BoxCollider>();
        boundary.isTrigger = true;
        boundary.size = new Vector3(80, 60, 80);

        // Air blowers: one pushes bowl 2 up its path, two on either side push bowl 7 along its path one way or the other
        void Blower(string name, Vector3 position, string burstCollider, string cloneName)
        {
            var blower = new GameObject(name, typeof(SkinnedMeshRenderer));
            blower.transform.position = position;
            var button = Child(blower, "Blower_Button", typeof(BoxCollider)).AddComponent<Air_Blower_Functions>();
            button.AirBurstPrefab = Child(prefabs, name + "_Burst", typeof(ParticleSystem));
            Child(button.AirBurstPrefab, burstCollider, typeof(BoxCollider));
            button._SpawnPoint = Point(blower, "Spawn_Point", new Vector3(0, 1, 0)).gameObject;
            button.CloneName = cloneName;
        }
        Blower("Air_Blower", new Vector3(0, 6, 0), "Air_Blower_Box_Collider", "Air_Burst_Clone_1");
        var bowl7 = Bowl(7, typeof(Fire_The_Egg), typeof(Flip_And_Catch));
        StepperCatch(bowl7);
        var rail = new GameObject("Bowl_7_Path").AddComponent<Ping_Bong_Path_Definition>();
        rail.Points = new[] { Point(rail.gameObject, "Point_0", bowl7.transform.position), Point(rail.gameObject, "Point_1", bowl7.transform.position + new Vector3(16, 0, 0)) };
        rail.PathmeshPrefab = lift.PathmeshPrefab;
        var sides = Child(bowl7, "Air_Receiver", typeof(BoxCollider)).AddComponent<AddMotion_By_TwoSided_Air_Blowers>();
        sides._ConstrainPath = rail;
        Blower("Air_Blower_L", new Vector3(-10, 72, 0), sides.Collider_1_Name, "Air_Burst_Clone_L");
        Blower("Air_Blower_R", new Vector3(26, 72, 0), sides.Collider_2_Name, "Air_Burst_Clone_R");
        // Two blowers push bowl 5 along its three-point path: up to the second point, then on to the third
        var steps = new GameObject("Bowl_5_Path").AddComponent<Ping_Bong_Path_Definition>();
        var p5 = bowl5.transform.position;
        steps.Points = new[] { Point(steps.gameObject, "Point_0", p5), Point(steps.gameObject, "Point_1", p5 + new Vector3(0, 8, 0)), Point(steps.gameObject, "Point_2", p5 + new Vector3(8, 8, 0)) };
        steps.PathmeshPrefab = lift.PathmeshPrefab;
        var twin = Child(bowl5, "Air_Receiver", typeof(BoxCollider)).AddComponent<AddMotion_By_Two_Air_Blowers>();
        twin._ConstrainPath = steps;
        Blower("Air_Blower_A", new Vector3(0, 42, 0), twin.Collider_1_Name, "Air_Burst_Clone_A");
        Blower("Air_Blower_B", new Vector3(-6, 56, 0), twin.Collider_2_Name, "Air_Burst_Clone_B");
        new GameObject("Goal", typeof(BoxCollider), typeof(Level_Completed)).transform.position = new Vector3(0, 84, 0);

        // Ambience and effects
        RenderSettings.skybox = new Material("Skybox");
        var ambience = new GameObject("Ambience");
        Child(ambience, "Thunder_Zone", typeof(BoxCollider), typeof(Thunder_Controller));
        var flag = Child(ambience, "Flag", typeof(MeshFilter)).AddComponent<MeshAnimation>();
        flag.gObjects = new[] { fluid.gObjects[0], fluid.gObjects[1], fluid.gObjects[2] };
        flag.Loop = true;
        flag.FrameDuration = 0.1f;
        Child(ambience, "Bird", typeof(Animator)).AddComponent<Play_Animation>().Trigger_Name = "_Fly";
        var gate = Child(ambience, "Gate", typeof(BoxCollider)).AddComponent<Activate_Animation_On_Trigger_Enter>();
        gate._Animator = Child(gate.gameObject, "Gate_Door").AddComponent<Animator>();
        gate.Animator_Trigger_Name = "_Open";
        gate.timeOutBeforeStart = 0.5f;
        var chime = Child(ambience, "Chime", typeof(BoxCollider)).AddComponent<PlayAudio_OnTriggerEnter>();
        chime._clipName = "BoxButtonPress_Clip";
        chime.timeOutBeforeStart = 1f;
        var box = Child(ambience, "Box_1").AddComponent<Box_1_Functions>();
        Wire(box, box.gameObject);
        Child(box.gameObject, "Box_Lid", typeof(BoxCollider));
        Child(ambience, "Cube_Button").AddComponent<Cube_Functions>();
    }

    static Material Mat(string name, Color color) => new Material(name) { color = color };

    static Transform Point(GameObject parent, string name, Vector3 localPosition)
    {
        var t = Child(parent, name).transform;
        t.localPosition = localPosition;
        return t;
    }

    /// The power-up items the level's extras menu launches: each a template with its Extras_Item_Controller.
    public static void ExtrasMenu_Items(ExtrasMenu_Controller menu)
    {
        foreach (var (prefab, item) in new[] { (menu.TimeSlowerPrefab, "TimeSlower"), (menu.PathShowerPrefab, "PathShower") })
        {
            var controller = prefab.AddComponent<Extras_Item_Controller>();
            controller.ItemName = item;
            Wire(controller, prefab);
            prefab.SetActive(false);
        }
    }
}
