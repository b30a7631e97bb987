// The track stage's town (citizens on waypoints, traffic, the cop fortress, a critter, a bin) and the
// prefabs it uses (car, cop, speed burst), built once at boot with the other prefabs.
using System.Collections.Generic;
using PathCreation;
using UnityEngine;
using UnityEngine.AI;

public static partial class GameScenes
{
    /// <summary>The town, right of the track: a road looping round a block where citizens walk.</summary>
    static void Town()
    {
        Citizen("Citizen", new Vector3(100, 2, 10), new[] { new Vector3(100, 2, 40), new Vector3(130, 2, 40), new Vector3(130, 2, 80) });
        Citizen("Citizen (1)", new Vector3(80, 2, 90), new[] { new Vector3(80, 2, 60), new Vector3(110, 2, 60) });

        CarSpawner spawner = new GameObject("CarSpawner").AddComponent<CarSpawner>();
        spawner.transform.position = new Vector3(60, 1.5f, -20);
        spawner.InstantiateParent = GameObject.Find("---Instantiated").transform;
        spawner.carsToSpawn = new[] { Assets.carPrefab };
        spawner.paths = new[]
        {
            FollowPath("Road", new[] { new Vector3(60, 1.5f, -20), new Vector3(150, 1.5f, -20), new Vector3(150, 1.5f, 110), new Vector3(60, 1.5f, 110) }, true),
            FollowPath("Road (1)", new[] { new Vector3(60, 1.5f, -20), new Vector3(60, 1.5f, 110), new Vector3(150, 1.5f, 110), new Vector3(150, 1.5f, -20) }, true),
        };
        spawner.MinSpawnRate = 60;
        spawner.MaxSpawnRate = 120;
        spawner.MaxCars = 2;

        Fortress(new Vector3(105, 0, 150));
        CritterBush(new Vector3(30, 0, -30));

        PlaySoundOnCollide bin = Volume("TrashBin", new Vector3(40, 1.5f, 10), new Vector3(2, 3, 2), false).gameObject.AddComponent<PlaySoundOnCollide>();
        bin.SoundClips = new[] { Assets.Clip("bin_hit_1", 0.3f), Assets.Clip("bin_hit_2", 0.3f) };
    }

    /// <summary>
    /// Four-way sprite sets (walk, then ragdoll) for SpriteAlignmentAnimator, two frames each.
    /// </summary>
    static SpriteMatrix[] SpriteSets(string name)
    {
        var sets = new SpriteMatrix[2];
        string[] states = { "walk", "ragdoll" };
        for (int s = 0; s < 2; s++)
        {
            string n = "sprite_" + name + "_" + states[s] + "_";
            sets[s] = new SpriteMatrix
            {
                away = new[] { Assets.Sprite(n + "away_1"), Assets.Sprite(n + "away_2") },
                right = new[] { Assets.Sprite(n + "right_1"), Assets.Sprite(n + "right_2") },
                towards = new[] { Assets.Sprite(n + "towards_1"), Assets.Sprite(n + "towards_2") },
                left = new[] { Assets.Sprite(n + "left_1"), Assets.Sprite(n + "left_2") },
                animationRate = 8,
            };
        }
        return sets;
    }

    /// <summary>
    /// A citizen: tagged "citizen" (cars stop for it), walking with its agent from waypoint to waypoint
    /// (triggers tagged "WayPoint"); its sprite billboards and rolls when knocked, its shadow hides in the air.
    /// </summary>
    static void Citizen(string name, Vector3 pos, Vector3[] waypoints)
    {
        var go = new GameObject(name) { tag = "citizen" };
        go.transform.position = pos;
        Target t = go.AddComponent<Target>();
        t.targetInf = TargetInfo("Citizen", i => { i.Health = 30; i.Notoriety = 2; i.Karma = 0; });
        t.targetRB = go.AddComponent<Rigidbody>();
        t.targetRB.useGravity = false;
        t.targetRB.drag = 3;
        t.targetAgent = go.AddComponent<NavMeshAgent>();
        t.targetAgent.speed = 20;
        CitizenBehavior c = go.AddComponent<CitizenBehavior>();
        c.triggerCollider = go.AddComponent<CapsuleCollider>();
        c.triggerCollider.isTrigger = true;
        c.triggerCollider.radius = 1;
        c.triggerCollider.height = 4;
        c.collisionCollider = go.AddComponent<CapsuleCollider>();
        c.collisionCollider.radius = 1;
        c.collisionCollider.height = 4;
        t.targetCollider = c.collisionCollider;

        GameObject sprite = Assets.Make("Sprite", go.transform);
        c.spriteRend = sprite.AddComponent<SpriteRenderer>();
        t.TargetModel = sprite;
        t.targetBill_B = sprite.AddComponent<Billboard>();
        t.targetSpin = sprite.AddComponent<RotateObject>();
        SpriteAlignmentAnimator anim = go.AddComponent<SpriteAlignmentAnimator>();
        anim.target = c.spriteRend;
        anim.animations = SpriteSets("citizen");
        c.spriteAnim = anim;
        c.shadow = Assets.Make("Shadow", go.transform, new Vector3(0, -2, 0));
        c.shadow.AddComponent<SpriteRenderer>().sprite = Assets.Sprite("sprite_shadow");

        c.WayPoints = new Transform[waypoints.Length];
        for (int i = 0; i < waypoints.Length; i++)
        {
            GameObject wp = Volume(name + "_WayPoint" + i, waypoints[i], new Vector3(4, 4, 4), true).gameObject;
            wp.tag = "WayPoint";
            wp.AddComponent<WayPoint>();
            c.WayPoints[i] = wp.transform;
        }
    }

    /// <summary>The cop fortress: it lights up at the notoriety it needs, and its spawner sends cops out one at a time.</summary>
    static void Fortress(Vector3 pos)
    {
        var fort = new GameObject("CopFortress");
        fort.transform.position = pos;
        fort.AddComponent<BoxCollider>().size = new Vector3(30, 20, 20);
        fort.GetComponent<BoxCollider>().center = new Vector3(0, 10, 0);
        CopFortressBehavior cop = fort.AddComponent<CopFortressBehavior>();
        cop.fortAnim = fort.AddComponent<Animator>();
        cop.notorietyNeeded = 4;
        cop.maxSpawns = 3;
        cop.npcsToSpawn = new[] { Assets.copPrefab };
        GameObject door = Assets.Make("NpcSpawner", fort.transform, new Vector3(0, 3, -14));
        door.transform.rotation = Quaternion.Euler(0, 180, 0);
        cop.spawner = door.AddComponent<NpcSpawner>();
        cop.spawner.spawnRate = 2;
        cop.spawner.appliedForce = new Vector3(0, 50, 300);
    }

    /// <summary>
    /// A hedge the player cannot walk into; its critter starts inside it and wanders off, since
    /// IgnoreChildsCollision keeps the hedge from pushing its children out.
    /// </summary>
    static void CritterBush(Vector3 pos)
    {
        GameObject bush = Volume("CritterBush", pos + new Vector3(0, 3, 0), new Vector3(8, 6, 8), false).gameObject;
        bush.AddComponent<IgnoreChildsCollision>();
        GameObject critter = Assets.Make("Critter", bush.transform);
        critter.transform.position = pos + new Vector3(-3, 1, 3);
        critter.tag = "target";
        Target t = critter.AddComponent<Target>();
        t.targetInf = TargetInfo("Critter", i => { i.Health = 30; i.Notoriety = 2; i.shakeIntensity = 0; });
        t.targetCollider = critter.AddComponent<BoxCollider>();
        ((BoxCollider)t.targetCollider).size = new Vector3(2, 2, 2);
        t.targetRB = critter.AddComponent<Rigidbody>();
        t.targetRB.useGravity = false;
        t.targetRB.drag = 5;
        t.TargetModel = Assets.Make("Model", critter.transform);
        GameObject sprite = Assets.Make("Sprite", t.TargetModel.transform);
        SpriteAlignmentAnimator anim = sprite.AddComponent<SpriteAlignmentAnimator>();
        anim.target = sprite.AddComponent<SpriteRenderer>();
        anim.animations = SpriteSets("critter");
        critter.AddComponent<Animator>();
        critter.AddComponent<WanderAI>().moveSpeed = 3;
    }
}

public static partial class Assets
{
    public static GameObject carPrefab, copPrefab, speedBurstPrefab;

    /// <summary>The track's prefabs, made once under the prefab root.</summary>
    static void TrackPrefabs()
    {
        speedBurstPrefab = Make("SpeedBurst");
        speedBurstPrefab.AddComponent<ParticleSystem>();
        carPrefab = Car();
        copPrefab = Cop();
    }

    /// <summary>
    /// A car: its body (tagged "target", a trigger so shots land while it drives) turns along the path and
    /// holds the sight (its right is the way the car drives) and four spinning wheels; the solid box comes
    /// on once the car is knocked off its path.
    /// </summary>
    static GameObject Car()
    {
        GameObject car = Make("Car");
        car.tag = "target";
        BoxCollider box = car.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 3, 8);
        Target t = car.AddComponent<Target>();
        t.targetInf = GameScenes.TargetInfo("Car", i => { i.Health = 350; i.Notoriety = 2; i.Karma = 5; i.DeathExplosion = deathExplosionPrefab; i.deathMaterial = Material("mat_car_burnt"); i.shakeIntensity = 0.02f; });
        t.targetCollider = box;
        t.targetRB = car.AddComponent<Rigidbody>();
        t.targetRB.useGravity = false;
        t.targetRB.mass = 50;
        PathFollower f = car.AddComponent<PathFollower>();
        f.rb = t.targetRB;
        f.endInstruction = EndOfPathInstruction.Loop;
        f.RotateFollower = true;
        GameObject body = Make("Body", car.transform);
        body.tag = "target";
        BoxCollider hit = body.AddComponent<BoxCollider>();
        hit.size = new Vector3(4, 3, 8);
        hit.isTrigger = true;
        body.AddComponent<MeshRenderer>().material = Material("mat_car");
        f.ViewModel = body.transform;
        t.TargetModel = body;

        CarBehavior c = car.AddComponent<CarBehavior>();
        c.CarSight = Make("CarSight", body.transform).transform;
        c.CarSight.localRotation = Quaternion.Euler(0, -90, 0);
        c.CarHonk = car.AddComponent<AudioSource>();
        c.CarHonk.playOnAwake = false;
        c.CarHonk.clip = Clip("car_honk", 0.6f);
        c.CarScreech = Clip("car_screech", 0.8f);
        c.wheels = new List<RotateObject>();
        Vector3[] at = { new Vector3(-2, -1, 3), new Vector3(2, -1, 3), new Vector3(-2, -1, -3), new Vector3(2, -1, -3) };
        for (int i = 0; i < 4; i++) c.wheels.Add(Make("Wheel" + i, body.transform, at[i]).AddComponent<RotateObject>());
        return car;
    }

    /// <summary>A cop the fortress sends out: a shooter with a body that takes the spawner's push.</summary>
    static GameObject Cop()
    {
        GameObject cop = Make("Cop");
        cop.tag = "target";
        Target t = cop.AddComponent<Target>();
        t.targetInf = GameScenes.TargetInfo("Cop", i => { i.Health = 40; i.Notoriety = 1; i.FacePlayerOnHurt = true; });
        t.targetCollider = cop.AddComponent<BoxCollider>();
        ((BoxCollider)t.targetCollider).size = new Vector3(2, 4, 2);
        t.targetRB = cop.AddComponent<Rigidbody>();
        t.targetRB.useGravity = false;
        t.targetRB.mass = 10;
        t.targetRB.drag = 5;
        t.TargetModel = Make("Model", cop.transform);
        t.targetAnim = t.TargetModel.AddComponent<Animator>();
        ShooterBehavior s = cop.AddComponent<ShooterBehavior>();
        s.Torso = Make("Torso", cop.transform, new Vector3(0, 1, 0)).transform;
        s.gunEnd = Make("gunEnd", s.Torso, new Vector3(0, 0, 2)).transform;
        s.muzzleFlash = Make("MuzzleFlash", s.gunEnd).AddComponent<ParticleSystem>();
        s.aSrc = cop.AddComponent<AudioSource>();
        s.aSrc.playOnAwake = false;
        s.shootSFX = Clip("cop_fire", 0.3f);
        s.projectile = enemyBoltPrefab;
        s.targetMov = new TargetMover { stoppingPointRadius = 20 };
        return cop;
    }
}
