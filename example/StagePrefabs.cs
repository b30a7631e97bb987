// The stage prefabs: the Player and one model per character, the weapon models of the bank, the pooled
// projectiles and effects, the summoned weapon pickup, and the Resources entries the stage scripts load.
using System.Collections.Generic;
using UnityEngine;

public static partial class Assets
{
    /// <summary>
    /// PoolPrefabs and StagePrefabs set these fields. They stay null until Build reaches
    /// BuildPrefabs.
    /// </summary>
    public static GameObject playerPrefab, bulletPrefab, missilePrefab, explosionPrefab, enemyBoltPrefab, hitEffectPrefab,
        cloudsPrefab, deathExplosionPrefab, weaponPickupPrefab, lockonPrefab, textPrefab;

    /// <summary>The ObjectPool prefab's list: the projectiles and effects the scripts spawn by name or prefab.</summary>
    static List<GameObject> PoolPrefabs()
    {
        // The effects are made first: the explosion is needed by the missile below, and the hit
        // effect by the enemy bolt.
        hitEffectPrefab = Effect("HitEffect", null, 0.5f);
        cloudsPrefab = Effect("particle_destructibleClouds", null, 2f);
        deathExplosionPrefab = Effect("DeathExplosion", null, 1.5f);
        explosionPrefab = Effect("Explosion", null, 1f);
        // The blast settings (force 60, radius 15, upward modifier 2, VelocityChange) live on the
        // explosion prefab that the missile's ExplodeOnImpact uses.
        BulletExplosionForce blast = explosionPrefab.AddComponent<BulletExplosionForce>();
        blast.force = 60;
        blast.radius = 15;
        blast.upwardsModifier = 2;
        blast.mode = ForceMode.VelocityChange;

        // The blaster bullet deals 5–10 damage, pushes with force 5 and upward force 5, and turns
        // on gravity at scale 2 with BounceRate 1.
        bulletPrefab = Projectile("Bullet_Blaster", BulletInfo("BulletType_Blaster", b => { b.MinDamage = 5; b.MaxDamage = 10; b.sendsForce = true; b.Force = 5; b.UpwardsForce = 5; b.hasGravity = true; b.GravityScale = 2; b.BounceRate = 1; }));
        // The missile overrides BulletInfo's default ProjectileLife of 1 with 3 and explodes on
        // impact using explosionPrefab.
        missilePrefab = Projectile("Missile_Seeker", BulletInfo("BulletType_Seeker", b => { b.MinDamage = 10; b.MaxDamage = 20; b.ExplodeOnImpact = true; b.Explosion = explosionPrefab; b.ProjectileLife = 3; }));
        HomingMissile homing = missilePrefab.AddComponent<HomingMissile>();
        homing.MaxVelocity = 120;
        homing.VelocityRate = 4;
        homing.turn = 8;

        // The enemy bolt has a kinematic body and a unit-cube trigger, and TimedDestruction
        // removes it after 3.
        enemyBoltPrefab = Make("EnemyBolt");
        enemyBoltPrefab.AddComponent<Rigidbody>().isKinematic = true;
        Trigger(enemyBoltPrefab, Vector3.one);
        EnemyProjectile bolt = enemyBoltPrefab.AddComponent<EnemyProjectile>();
        bolt.Speed = 45;
        bolt.damage = 6;
        bolt.knockbackType = Player.KnockbackTypes.Stop;
        bolt.collideEffect = hitEffectPrefab;
        bolt.explode = Clip("bolt_explode");
        bolt.facePlayer = true;
        enemyBoltPrefab.AddComponent<TimedDestruction>().time = 3;
        // The pool list holds seven prefabs. The particle_flame and lockon prefabs made later are
        // not in it.
        return new List<GameObject> { bulletPrefab, missilePrefab, explosionPrefab, enemyBoltPrefab, hitEffectPrefab, cloudsPrefab, deathExplosionPrefab };
    }

    /// <summary>Every stage prefab, the banks' prefab fields and the Resources entries.</summary>
    static void StagePrefabs()
    {
        textPrefab = Make("3DtextDisp");
        textPrefab.AddComponent<TextMesh>();
        textPrefab.AddComponent<DmgNum>();
        Resources.Add("resource_textMesh/3DtextDisp", textPrefab);
        GameObject audioObj = Make("AudioObj");
        audioObj.AddComponent<AudioSource>().playOnAwake = false;
        Resources.Add("resource_audio/AudioObj", audioObj);
        // A time of 0 means no TimedDestruction, so the flame stays until something else removes
        // it.
        GameObject flame = Effect("particle_flame", null, 0f);
        flame.AddComponent<PositionSet>();
        Resources.Add("resource_effects/particles/particle_flame", flame);
        // The lockon prefab must exist before the weapon loop, because WeaponModel hands it to the
        // seeker's HomingSeeker.
        lockonPrefab = Make("LockonGFX");
        lockonPrefab.AddComponent<SpriteRenderer>();
        lockonPrefab.AddComponent<PositionSet>();

        // Index 1 is the Blaster and index 4 the Seeker in Build's order. Each gets one projectile
        // prefab per level.
        weapons[1].Projectiles = new[] { bulletPrefab, bulletPrefab, bulletPrefab };
        weapons[4].Projectiles = new[] { missilePrefab, missilePrefab, missilePrefab };
        foreach (WeaponType w in weapons)
        {
            // WeaponObject and WorldModel are separate prefabs under the prefab root, and both
            // share the weapon's material.
            w.WeaponObject = WeaponModel(w);
            w.WorldModel = Make("World_" + w.WeaponName);
            w.WorldModel.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "mesh_" + w.WeaponName };
            w.WorldModel.AddComponent<MeshRenderer>().material = w.weaponMaterial;
        }
        weaponPickupPrefab = Make("WeaponPickup");
        // WeaponPickupParts makes the body kinematic. This prefab undoes that so it moves under
        // physics, while pickups built into stages keep the kinematic body.
        WeaponPickupParts(weaponPickupPrefab).pickupRB.isKinematic = false;

        for (int i = 0; i < characters.Length; i++)
        {
            // AvatarFlag is the bank index: Suki 0, Telrilin 1, Nate 2.
            characters[i].AvatarFlag = i;
            characters[i].PlayerModel = CharacterModel(characters[i]);
        }
        // The Player comes after the weapons and effects because PlayerObject reads weapons[0] and
        // hitEffectPrefab.
        playerPrefab = PlayerObject();
        Resources.Add("resource_player/Player", playerPrefab);
        TrackPrefabs();
    }

    /// <summary>A particle effect that the pool takes back after its time (none when time is 0).</summary>
    static GameObject Effect(string name, Transform parent, float time, Vector3? local = null)
    {
        GameObject go = Make(name, parent, local);
        go.AddComponent<ParticleSystem>();
        // Only a positive time adds TimedDestruction. With 0 the effect has no timed removal.
        if (time > 0) go.AddComponent<TimedDestruction>().time = time;
        return go;
    }

    static BoxCollider Trigger(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    static BulletType BulletInfo(string name, System.Action<BulletType> set)
    {
        // Defaults are set before set(b), so each bullet can override them. The impact clip is
        // named name + "_impact", such as "BulletType_Blaster_impact".
        var b = ScriptableObject.CreateInstance<BulletType>();
        b.name = name;
        b.hasGravity = false;
        b.ProjectileLife = 1;
        b.Impact = Clip(name + "_impact");
        set(b);
        return b;
    }

    static GameObject Projectile(string name, BulletType info)
    {
        GameObject go = Make(name);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Continuous collision detection, together with the 2×2×2 trigger, covers fast
        // projectiles.
        rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
        Trigger(go, new Vector3(2, 2, 2));
        go.AddComponent<Bullet>().bulletInf = info;
        return go;
    }

    /// <summary>A gunEnd with the three muzzle flashes Info_weaponry and Weapon look up by name.</summary>
    static Transform GunEnd(Transform parent, Vector3 local)
    {
        Transform gunEnd = Make("gunEnd", parent, local).transform;
        // The muzzle flashes are the gunEnd's first children, in level order. PlayerObject fetches
        // them by GetChild(0..2).
        for (int lv = 1; lv <= 3; lv++) Effect("muzzle_lv" + lv, gunEnd, 0f);
        return gunEnd;
    }

    /// <summary>A weapon model for the bank: WeaponPos, mesh, gunEnd (its right is the aim); the seeker's
    /// lock-on and the bat's curse marks.</summary>
    static GameObject WeaponModel(WeaponType w)
    {
        GameObject go = Make("Weapon_" + w.WeaponName);
        // Each model carries its own WeaponPos with a fresh WeaponSpecs.
        go.AddComponent<WeaponPos>().weaponSpecs = new WeaponSpecs();
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "mesh_" + w.WeaponName };
        go.AddComponent<MeshRenderer>().material = w.weaponMaterial;
        Transform gunEnd = GunEnd(go.transform, new Vector3(1.5f, 0, 0));
        LineRenderer line = gunEnd.gameObject.AddComponent<LineRenderer>();
        // Of Build's weapons, only the Seeker sets UniqueBehavior, so only its model gets a
        // HomingSeeker. The LineRenderer on gunEnd goes to the seeker as its line.
        if (w.UniqueBehavior)
        {
            HomingSeeker seeker = go.AddComponent<HomingSeeker>();
            seeker.linerend = line;
            seeker.LockonGFX = lockonPrefab;
            seeker.Shoot = new[] { Clip("seeker_fire_1"), Clip("seeker_fire_2"), Clip("seeker_fire_3") };
        }
        // In Build's bank, only the Bat has HoldType 2.
        if (w.HoldType == 2)
        {
            WickWeapon wick = go.AddComponent<WickWeapon>();
            // The curse effects are made without a parent, so they sit under the prefab root
            // rather than on the weapon.
            wick.curseEffects = new[] { Effect("Curse_lv1", null, 0f), Effect("Curse_lv2", null, 0f), Effect("Curse_lv3", null, 0f) };
            wick.CurseSfx = new[] { Clip("curse_1"), Clip("curse_2"), Clip("curse_3") };
            wick.HitSfx = new[] { Clip("curseHit_1"), Clip("curseHit_2"), Clip("curseHit_3") };
            wick.curseTime = new float[] { 4, 5, 6 };
            wick.maxCurses = new[] { 3, 4, 5 };
            wick.trailMaterial = Material("mat_curseTrail");
        }
        return go;
    }

    /// <summary>A weapon pickup's parts: trigger, body, spawn effect (SummonGlyph's prefab, or placed in a stage).</summary>
    public static WeaponPickup WeaponPickupParts(GameObject go)
    {
        Trigger(go, new Vector3(2, 2, 2));
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        WeaponPickup pickup = go.AddComponent<WeaponPickup>();
        pickup.pickupRB = rb;
        // The spawn effect is a child of the pickup and has no timed removal.
        pickup.spawnEffect = Effect("SpawnEffect", go.transform, 0f);
        return pickup;
    }

    /// <summary>
    /// A character's model: PlayerVisual over Base/Torso/Gun (Torso is turned 90 degrees as the armature
    /// rests; Gun faces back so its right is the aim), hover trail, face, renderers, and an Animator whose
    /// events stand for the clips': the attacks' hit frame, the swing's end (the swing is what "shoot" plays
    /// under ArmHold 2), the spin's swipe, a footstep each 0.4 s run loop.
    /// </summary>
    static GameObject CharacterModel(CharacterInfo c)
    {
        GameObject model = Make("Model_" + c.CharacterName);
        Animator anim = model.AddComponent<Animator>();
        foreach (string attack in new[] { "Punch01", "Punch02", "Kick" }) anim.AddEvent(attack, "AnimAttack");
        // Both swing events apply only under ArmHold 2, where "shoot" plays the swing. AnimAttack
        // is added first, so it is registered before StopSwing.
        anim.AddEvent("shoot", "AnimAttack", integer: "ArmHold", value: 2);
        anim.AddEvent("shoot", "StopSwing", integer: "ArmHold", value: 2);
        anim.AddEvent("isSpinning", "MeleeSwipe");
        anim.AddEvent("isRunning", "PlayFootstep", length: 0.4f);
        PlayerVisual vis = model.AddComponent<PlayerVisual>();
        vis.playerAnim = anim;
        vis.charInf = c;
        model.AddComponent<PlayAudio>().character = c;
        vis.Base = Make("Base", model.transform).transform;
        vis.Base.localRotation = Quaternion.Euler(0, 90, 0);
        vis.Torso = Make("Torso", vis.Base, new Vector3(0, 1, 0)).transform;
        vis.Gun = Make("Gun", vis.Torso, new Vector3(0, 0.5f, 0.8f)).transform;
        vis.Gun.localRotation = Quaternion.Euler(0, 180, 0);
        vis.HoverBoard = Make("HoverBoard", model.transform, new Vector3(0, -2, 0)).transform;
        vis.hoverTrail = Effect("HoverTrail", model.transform, 0f, new Vector3(0, -2, 0));
        // The death object is not parented to the model. It is a separate prefab under the root.
        vis.charDeathObj = Effect("PlayerDeath_" + c.CharacterName, null, 0f);
        GameObject body = Make("Body", vis.Torso);
        body.AddComponent<MeshRenderer>().material = Material("mat_body_" + c.CharacterName);
        GameObject face = Make("Face", vis.Torso, new Vector3(0, 1, 0));
        face.AddComponent<MeshRenderer>().material = Material("mat_face_idle_" + c.CharacterName);
        Charexpression expr = face.AddComponent<Charexpression>();
        expr.isPlayer = true;
        expr.idle = face.GetComponent<MeshRenderer>().material;
        expr.blink = Material("mat_face_blink_" + c.CharacterName);
        expr.happy = Material("mat_face_happy_" + c.CharacterName);
        expr.angry = Material("mat_face_angry_" + c.CharacterName);
        expr.hurt = Material("mat_face_hurt_" + c.CharacterName);
        GameObject board = Make("BoardMesh", vis.HoverBoard);
        board.AddComponent<MeshRenderer>().material = Material("mat_board");
        // Body, face and board renderers are grouped for PlayerVisual. The face material from
        // Charexpression's idle is among them.
        vis.playerRenderer = new Renderer[] { body.GetComponent<MeshRenderer>(), face.GetComponent<MeshRenderer>(), board.GetComponent<MeshRenderer>() };
        return model;
    }

    /// <summary>
    /// The Player: every component Player's fields name, its world-space drift and overheat displays,
    /// the fists slot (gunEnd and muzzle flashes) and the child "CameraFollow" the camera rig tracks.
    /// </summary>
    static GameObject PlayerObject()
    {
        GameObject go = Make("Player");
        go.tag = "Player";
        Player p = go.AddComponent<Player>();
        p.playerRB = go.AddComponent<Rigidbody>();
        // Mass 100 with the engine's gravity off.
        p.playerRB.mass = 100;
        p.playerRB.useGravity = false;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = 1;
        capsule.height = 4;
        p.playerMov = go.AddComponent<PlayerMovement>();
        p.playerHov = go.AddComponent<PlayerHoverBoard>();
        p.playerFol = go.AddComponent<PlayerFollower>();
        p.playerWep = go.AddComponent<Weapon>();
        p.playerMeleeWep = go.AddComponent<MeleeWeapon>();
        // MeleeWeapon is added but starts disabled, leaving FistCombat to drive the unarmed slot.
        p.playerMeleeWep.enabled = false;
        p.playerFists = go.AddComponent<FistCombat>();
        go.AddComponent<Mover>();
        Make("CameraFollow", go.transform, new Vector3(0, 4, 0));

        p.playerMov.sprintSweat = Effect("SprintSweat", go.transform, 0f, new Vector3(0, 2, 0)).GetComponent<ParticleSystem>();
        p.dustcloud = Effect("DustCloud", go.transform, 0f, new Vector3(0, -2, 0)).GetComponent<ParticleSystem>();
        p.MeleeWepCharged = Effect("MeleeWepCharged", go.transform, 0f).GetComponent<ParticleSystem>();
        p.HoverboardWindSpark = Effect("HoverboardWindSpark", go.transform, 0f, new Vector3(0, -2, 0));
        GameObject drift = Make("DriftMeter", go.transform, new Vector3(0, 4.5f, 0));
        drift.AddComponent<SpriteRenderer>().sharedMaterial = Material("mat_driftMeter");
        p.driftMeter = drift.transform;
        p.driftMeterAnim = drift.AddComponent<Animator>();
        p.fullDriftMeter = Make("FullDriftMeter", drift.transform).transform;
        p.playerHov.impactKickEffect = Effect("ImpactKick", go.transform, 0f);
        p.playerHov.driftSparkEffect = Effect("DriftSpark", go.transform, 0f);
        p.playerHov.hoverGrindCloud = Effect("HoverGrindCloud", go.transform, 0f, new Vector3(0, -2, 0)).GetComponent<ParticleSystem>();
        // The grind effect is made without a parent, so it stays under the prefab root rather than
        // on the Player.
        p.playerFol.GrindEffectObj = Effect("GrindEffect", null, 0f);

        Weapon w = p.playerWep;
        w.WeaponSounds = go.AddComponent<AudioSource>();
        w.WeaponSounds.playOnAwake = false;
        w.overheatEffect = Effect("OverheatEffect", go.transform, 0f).GetComponent<ParticleSystem>();
        w.weaponHitEffect = hitEffectPrefab;
        w.overheatUIAnim = Make("OverheatDisplay", go.transform, new Vector3(0, 5, 0)).AddComponent<Animator>();
        // The Player starts at weapon level 1.
        w.currentWeaponLvl = 1;
        Transform gunEnd = GunEnd(go.transform, new Vector3(0, 1, 1));
        // Turning gunEnd −90° about y sets the aim for the fists slot.
        gunEnd.localRotation = Quaternion.Euler(0, -90, 0);
        var fists = new WeaponSpecs { weaponInf = weapons[0], weaponMaterial = weapons[0].weaponMaterial, GunEnd = gunEnd };
        // This relies on GunEnd's order: its first three children are muzzle_lv1 to muzzle_lv3,
        // and no LineRenderer child is added here.
        for (int i = 0; i < 3; i++) fists.muzzleFlashes[i] = gunEnd.GetChild(i).GetComponent<ParticleSystem>();
        // The Player starts with the fists slot as its only weapon, at index 0.
        w.weapons = new List<WeaponSpecs> { fists };
        return go;
    }
}
