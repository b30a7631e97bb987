// The second stage (Scene_Track, no countdown): the shared stage part, then the hoverboard track ahead of the
// spawn (pads, a grind rail built from waypoints, the end of the track), a node rail, a moving platform and a
// kill pit to the left, a switch, a portal that resets the stage and, far off, a crate to drift into to the
// right, a damage field and the way gate with its portal behind, the dialog beside the spawn, and the town to
// the right (TrackTown.cs).
using System.Collections.Generic;
using PathCreation;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    static void Track(StageInfo info)
    {
        StageBase(info);
        RenderSettings.skybox = Assets.Material("mat_skybox");
        new GameObject("Sky").AddComponent<RotateSky>();

        TrackPads();
        GrindRail(new Vector3(0, 0, 70), new[] { new Vector3(0, 3, 0), new Vector3(0, 6, 30), new Vector3(6, 6, 60), new Vector3(0, 4, 90) });
        NodeRail(new Vector3(-25, 2, 0), new[] { new Vector3(0, 2, 20), new Vector3(0, 4, 40), new Vector3(0, 2, 60) });
        Platform(new Vector3(-15, 0, 10), new Vector3(-15, 0, 40));
        Drone(new[] { new Vector3(-60, 30, 0), new Vector3(-60, 30, 100), new Vector3(-120, 30, 100), new Vector3(-120, 30, 0) });
        Hazards();
        TargetObject("DriftCrate", new Vector3(200, 2, -4), new Vector3(3, 3, 8), TargetInfo("DriftCrate", t => { t.Health = 60; t.hasGravity = false; t.recievesForce = false; }), false);
        Volume("ResetPortal", new Vector3(20, 2, 20), new Vector3(6, 6, 2), true).gameObject.AddComponent<Portal>().ResetStage = true;
        EndOfTrack(new Vector3(0, 0, 200));
        WayGate(new Vector3(0, 2, -20), new Vector3(0, 2, -35));
        DialogSpot(new Vector3(12, 0, 8));
        SceneHelpers();
        Town();
    }

    /// <summary>A box collider on a new object (under the parent when given), a trigger or a solid.</summary>
    static BoxCollider Volume(string name, Vector3 pos, Vector3 size, bool trigger, Transform parent = null)
    {
        GameObject go = parent ? Assets.Make(name, parent, pos) : new GameObject(name);
        if (!parent) go.transform.position = pos;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A trigger volume whose editor mesh RemoveMeshAtStart hides when play starts.</summary>
    static GameObject HiddenVolume(string name, Vector3 pos, Vector3 size)
    {
        GameObject go = Volume(name, pos, size, true).gameObject;
        go.AddComponent<MeshRenderer>().material = Assets.Material("mat_volume");
        go.AddComponent<RemoveMeshAtStart>();
        return go;
    }

    static void TrackPads()
    {
        SpeedPad speed = Volume("SpeedPad", new Vector3(0, 0.5f, 30), new Vector3(8, 2, 8), true).gameObject.AddComponent<SpeedPad>();
        speed.BurstTrigger = Assets.speedBurstPrefab;
        speed.TriggerClip = Assets.Clip("speedpad_enter");
        speed.TriggerExit = Assets.Clip("speedpad_exit");
        speed.BoostPower = 50;

        JumpPad jump = Volume("JumpPad", new Vector3(0, 0.5f, 45), new Vector3(8, 2, 8), true).gameObject.AddComponent<JumpPad>();
        jump.Velocity = 40;
        jump.JumpPadSfx = Assets.Clip("jumppad");
    }

    /// <summary>
    /// The grind rail: "grindRail" (trigger at the rail's start, HoverGrinder), its child path built by
    /// BezierPathGenerator from the waypoints under it (local to the rail), rail clank emitters along it and
    /// the "grindRail_end" trigger at the last waypoint.
    /// </summary>
    static void GrindRail(Vector3 pos, Vector3[] points)
    {
        GameObject rail = Volume("grindRail", pos + points[0], new Vector3(6, 6, 6), true).gameObject;
        rail.tag = "grindRail";
        HoverGrinder grinder = rail.AddComponent<HoverGrinder>();
        grinder.endOfPathInstruction = EndOfPathInstruction.Stop;

        GameObject path = Assets.Make("RailPath", rail.transform);
        path.transform.position = pos;
        BezierPathGenerator gen = path.AddComponent<BezierPathGenerator>();
        gen.setPoints = new List<Vector3>();
        gen.waypoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++) gen.waypoints[i] = Assets.Make("Waypoint" + i, path.transform, points[i]).transform;
        grinder.lineRend = path.AddComponent<LineRenderer>();

        grinder.soundEmitter = new PlaySoundOnCollide[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject clank = Volume("RailClank" + i, points[i + 1], new Vector3(6, 6, 6), true, path.transform).gameObject;
            PlaySoundOnCollide s = clank.AddComponent<PlaySoundOnCollide>();
            s.SoundClips = new[] { Assets.Clip("rail_clank_1", 0.4f), Assets.Clip("rail_clank_2", 0.4f) };
            s.PlayerOnly = true;
            s.is3dSound = true;
            grinder.soundEmitter[i] = s;
        }
        Volume("grindRail_end", pos + points[points.Length - 1], new Vector3(6, 6, 6), true).tag = "grindRail_end";
    }

    /// <summary>A node rail: the Rail's own trigger is node 0, its children the nodes after it.</summary>
    static void NodeRail(Vector3 pos, Vector3[] nodes)
    {
        GameObject rail = Volume("NodeRail", pos, new Vector3(4, 4, 4), true).gameObject;
        rail.AddComponent<Rail>().nodes = new Transform[0];
        for (int i = 0; i < nodes.Length; i++) Assets.Make("Node" + (i + 1), rail.transform, nodes[i]);
    }

    /// <summary>A path for a PathFollower, drawn in the Path Creator editor (its bezier path set as saved).</summary>
    static PathCreator FollowPath(string name, Vector3[] points, bool closed)
    {
        PathCreator path = new GameObject(name).AddComponent<PathCreator>();
        path.bezierPath = new BezierPath(points, closed, PathSpace.xyz);
        return path;
    }

    /// <summary>A platform going back and forth on its path; it carries the player who steps on its deck.</summary>
    static void Platform(Vector3 from, Vector3 to)
    {
        GameObject platform = Volume("MovingPlatform", from + new Vector3(0, 1, 0), new Vector3(8, 2, 8), true).gameObject;
        platform.AddComponent<MovingPlatform>().playerFormerParent = GameObject.Find("---Player").transform;
        Volume("Deck", new Vector3(0, -1, 0), new Vector3(8, 0.2f, 8), false, platform.transform);
        PathFollower mover = platform.AddComponent<PathFollower>();
        mover.pathCreator = FollowPath("PlatformPath", new[] { from + new Vector3(0, 1, 0), to + new Vector3(0, 1, 0) }, false);
        mover.endInstruction = EndOfPathInstruction.Reverse;
        mover.speed = 8;
    }

    /// <summary>A camera drone flying its open path at speed 55, turned along it, starting over at the end.</summary>
    static void Drone(Vector3[] points)
    {
        GameObject drone = new GameObject("Drone");
        PathFollower f = drone.AddComponent<PathFollower>();
        f.pathCreator = FollowPath("DronePath", points, false);
        f.endInstruction = EndOfPathInstruction.Loop;
        f.speed = 55;
        f.rb = drone.AddComponent<Rigidbody>();
        f.ViewModel = Assets.Make("DroneModel", drone.transform).transform;
        f.ViewModel.gameObject.AddComponent<MeshRenderer>().material = Assets.Material("mat_drone");
        f.RotateFollower = true;
    }

    /// <summary>
    /// A switch, an electric field that stops and hurts, and a pit that removes any target falling into
    /// it (a crate dropped over it).
    /// </summary>
    static void Hazards()
    {
        GameObject sw = Volume("Switch", new Vector3(8, 0.25f, 0), new Vector3(3, 0.5f, 3), false).gameObject;
        sw.AddComponent<Animator>();
        sw.AddComponent<Switch>();

        DamageField field = HiddenVolume("DamageField", new Vector3(-10, 1, -10), new Vector3(8, 2, 8)).AddComponent<DamageField>();
        field.damage = 10;
        field.knockbackFlag = Player.KnockbackTypes.Stop;

        HiddenVolume("KillTrigger", new Vector3(-45, 1, 10), new Vector3(10, 2, 10)).AddComponent<KillTrigger>();
        Target crate = TargetObject("DroppedCrate", new Vector3(-45, 12, 10), new Vector3(3, 3, 3), TargetInfo("DroppedCrate", t => t.GravityScale = 1), true);
        crate.targetRB.drag = 0;
    }

    /// <summary>
    /// The finish line, tall and deep enough for a launched player; its win graphic waits hidden. Behind it a wall
    /// thick enough to catch a player boosted off a rail before the ground ends.
    /// </summary>
    static void EndOfTrack(Vector3 pos)
    {
        EndOfTrack end = Volume("EndOfTrack", pos + new Vector3(0, 50, 18), new Vector3(80, 100, 40), true).gameObject.AddComponent<EndOfTrack>();
        Transform canvas = new GameObject("Canvas_Win").AddComponent<Canvas>().transform;
        end.WinGFX = Ui<Image>("WinGFX", canvas);
        end.WinGFX.SetActive(false);
        var wall = new GameObject("TrackWall");
        wall.transform.position = pos + new Vector3(0, 100, 110);
        wall.AddComponent<BoxCollider>().size = new Vector3(600, 200, 40);
    }

    /// <summary>
    /// The way gate, revealed by StageManager once the karma goal is met (a crate on the way gives it):
    /// entering it brings Suki, who opens the portal to the results screen 2.2 s later.
    /// </summary>
    static void WayGate(Vector3 gatePos, Vector3 portalPos)
    {
        GameObject gate = HiddenVolume("WayGate", gatePos, new Vector3(10, 4, 4));
        WayGateInit init = gate.AddComponent<WayGateInit>();
        init.triggerFieldAnim = Assets.Make("TriggerField", gate.transform).AddComponent<Animator>();
        init.sukiObj = new GameObject("Suki_Gate");
        init.sukiObj.transform.position = gatePos + new Vector3(6, -2, -4);
        init.sukiAnim = init.sukiObj.AddComponent<Animator>();

        Portal portal = Volume("Portal", portalPos, new Vector3(8, 6, 4), true).gameObject.AddComponent<Portal>();
        portal.StopTimeScale = true;
        portal.PortalSFX = Assets.Clip("portal_enter", 1);
        init.portalObj = portal.gameObject;
        init.portalAnim = portal.gameObject.AddComponent<Animator>();

        TargetObject("KarmaCrate", gatePos + new Vector3(0, 0, 13), new Vector3(3, 3, 3), TargetInfo("KarmaCrate", t =>
        {
            t.Health = 20;
            t.Karma = 10;
            t.SinkOnDeath = true;
            t.DestroyDelay = 1;
            t.hasGravity = false;
            t.recievesForce = false;
        }), false);

        StageManager manager = Object.FindObjectOfType<StageManager>();
        manager.ObjectsToEnable = new[] { gate };
    }

    /// <summary>Suki's lecture after the summon shop: the trigger, its actor, camera mount, voice and three sentences.</summary>
    static void DialogSpot(Vector3 pos)
    {
        var go = new GameObject("DialogTrigger");
        go.transform.position = pos;
        DialogTrigger trigger = go.AddComponent<DialogTrigger>();
        GameObject actor = Assets.Make("Suki_Actor", go.transform, new Vector3(0, 2, 4));
        actor.AddComponent<Animator>();
        trigger.sukiActorObject = actor;
        trigger.FacePlayer = true;
        trigger.Camera = Assets.Make("DialogCamera", go.transform, new Vector3(-4, 4, -2)).transform;
        trigger.Distance = 8;
        trigger.cameraRotYAdjust = 0;
        var voice = ScriptableObject.CreateInstance<VoiceType>();
        voice.name = "VoiceType_Suki";
        voice.VoiceType_Name = "Suki";
        voice.Syllables = new[] { Assets.Clip("vox_suki_1", 0.1f), Assets.Clip("vox_suki_2", 0.1f), Assets.Clip("vox_suki_3", 0.1f) };
        trigger.dialog = new Dialog
        {
            ActorName = "Suki",
            voiceInf = voice,
            ActorObject = actor,
            facepic = Assets.Sprite("face_suki"),
            sentences = new[] { "Welcome to the track.", "Grind the rail and hit the pads.", "Earn your karma, then find the gate." },
        };
    }

    /// <summary>Editor-only notes (gone at play), and a tutorial sign taken away when the player dies.</summary>
    static void SceneHelpers()
    {
        new GameObject("Editor_LevelNotes").AddComponent<EditorObj>();
        var sign = new GameObject("TutorialSign");
        sign.transform.position = new Vector3(-6, 2, 6);
        sign.AddComponent<SpriteRenderer>().sprite = Assets.Sprite("sign_tutorial");
        sign.AddComponent<Billboard>();
        sign.AddComponent<RemoveOnPlayerDeath>();
    }
}
