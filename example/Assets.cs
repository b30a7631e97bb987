// The project's assets as placeholders (clips with a length, named sprites and materials), the banks the
// managers read, and the prefabs, built once under one inactive root; the Resources entries the scripts load.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Assets
{
    /// <summary>
    /// Parent that Make uses when no parent is passed. Build deactivates it before anything is put
    /// under it, so objects under it stay inactive in the hierarchy. Host.SceneObject compares
    /// roots against its transform to tell prefabs from scene objects.
    /// </summary>
    public static GameObject prefabRoot;
    /// <summary>
    /// Build creates both. The main menu hands the mixer to PlayerSettings and MixLevels, and
    /// Managers hands the group to each scene's AudioManager.
    /// </summary>
    public static AudioMixer mixer;
    public static AudioMixerGroup mixerGroup;
    /// <summary>
    /// The banks are filled by Build. GameScenes.Managers copies characters and weapons into new
    /// lists for GameManager's prefs, and the hub sizes its per-character arrays from
    /// characters.Length.
    /// </summary>
    public static CharacterInfo[] characters;
    /// <summary>
    /// Other code indexes this array by position. The Player's unarmed slot takes entry 0, and
    /// StagePrefabs sets Projectiles on entries 1 and 4, so reordering the weapons below changes
    /// those links.
    /// </summary>
    public static WeaponType[] weapons;
    /// <summary>
    /// GameScenes.Register's scene builders read entry 0 for the plaza and entry 1 for the track
    /// when a scene loads.
    /// </summary>
    public static StageInfo[] stages;
    /// <summary>
    /// Cache keyed by clip name, so repeated names give back one AudioClip. Build clears it so a
    /// second boot does not reuse clips.
    /// </summary>
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>Every name the scripts pass to AudioManager.Play or Stop; the looping ones play on.</summary>
    static readonly string[] SoundNames =
    {
        "bat_fullCharge", "bat_holdCharge", "bat_lunge", "charSelect", "charSelectSwitch", "countdown",
        "destructible_dmg", "dialogbox_endSentence", "dialogbox_enter", "exppickup", "focus_off", "focus_on",
        "gameOver", "homerun", "hover_driftspin", "hover_groundGrind", "hover_jumpdash", "hover_strafe", "hover_thud",
        "hoverboardRustle", "hovergrind_disconnect", "hovergrind_init", "hovergrind_loop", "hovertoggle_off",
        "hovertoggle_on", "inspect", "kickSFX", "levelup", "melee_smallcharge", "melee_swipe", "menu_byebye",
        "playerHurt", "playerspawn", "punchSFX", "speedboost", "summonCollide", "summonSelect", "summonSelect02",
        "wepHeatshot", "wepMenu", "wepOverheat", "wepRecover", "wepSelect", "wep_pickup"
    };
    /// <summary>
    /// Sounds gives these names a 2 s looping clip instead of 0.5 s. A name here that is missing
    /// from SoundNames never becomes a Sound.
    /// </summary>
    static readonly string[] LoopNames = { "bat_holdCharge", "hover_groundGrind", "hovergrind_loop" };

    /// <summary>
    /// Build must run before GameScenes.Register's scenes load, because they read the banks, the
    /// mixer and the prefab fields set here. The banks are filled first, since BuildPrefabs
    /// attaches models, projectiles and prefabs to those weapons and characters.
    /// </summary>
    public static void Build()
    {
        clips.Clear();
        prefabRoot = new GameObject("Prefabs");
        prefabRoot.SetActive(false);
        // Keeping the root across scene loads keeps the prefabs, and the Resources entries that
        // point at them, usable after each LoadScene.
        Object.DontDestroyOnLoad(prefabRoot);
        mixer = new AudioMixer { name = "MasterMixer" };
        mixerGroup = new AudioMixerGroup { name = "Master", audioMixer = mixer };
        // Plaza counts down from 60 and needs 100 karma. Track needs 50 and sets FallReset to -30.
        // Fields left unset keep the class defaults.
        stages = new[]
        {
            new StageInfo { name = "StageInfo_Plaza", StageName = "Plaza", StageIcon = Sprite("icon_plaza"), StageLogo = Sprite("logo_plaza"), isCountDown = true, stageTime = 60, KarmaNeeded = 100 },
            new StageInfo { name = "StageInfo_Track", StageName = "Track", StageIcon = Sprite("icon_track"), StageLogo = Sprite("logo_track"), KarmaNeeded = 50, FallReset = -30 },
        };
        // Weapon fills shared defaults (icon, material, equip and three shoot clips, MaxValues)
        // before each lambda runs, so a lambda can override any of them. The three-entry arrays
        // follow the three weapon levels.
        weapons = new[]
        {
            // Fists are the unarmed slot that FistCombat drives, not a melee weapon (MeleeWeapon would switch
            // FistCombat off); melee reach is a few units.
            Weapon("Fists", 0, w =>
            {
                w.maxEnergy = 0;
                w.FireRate = new float[] { 0.3f, 0.3f, 0.3f };
                w.RayCastRange = new float[] { 5, 5, 7 };
                w.RayCastWidth = new float[] { 2, 2, 2.5f };
                // Fist damage is a min/max pair per level: 4–7 at the first, 5–9 at the second and
                // 10–16 at the third.
                w.RayCastMinDamage = new[] { 4, 5, 10 };
                w.RayCastMaxDamage = new[] { 7, 9, 16 };
            }),
            Weapon("Blaster", 1, w =>
            {
                w.FireRate = new float[] { 0.1f, 0.08f, 0.06f };
                // Energy per shot falls with level (12, 10, 8), while energyCooldown rises (0.5,
                // 0.6, 0.7).
                w.energyPower = new float[] { 12, 10, 8 };
                w.energyCooldown = new float[] { 0.5f, 0.6f, 0.7f };
                w.screenShake = true;
                w.Recoil = new[] { new Vector3(0, 0, -5), new Vector3(0, 0, -5), new Vector3(0, 0, -5) };
            }),
            Weapon("Railgun", 1, w =>
            {
                w.isRaycast = true;
                w.PiercingRayCast = true;
                w.displayLineRenderer = true;
                w.isAutomatic = false;
                w.energyPower = new float[] { 25, 20, 15 };
                w.povZoom = 30;
            }),
            Weapon("Bat", 2, w =>
            {
                // With HoldType 2, StagePrefabs.WeaponModel adds a WickWeapon to this model.
                // CharacterModel also keys its swing events on ArmHold 2.
                w.isMeleeWeapon = true;
                w.maxEnergy = 0;
                w.FireRate = new float[] { 0.5f, 0.4f, 0.3f };
                w.RayCastRange = new float[] { 6, 7, 8 };
                w.RayCastWidth = new float[] { 2.5f, 3, 3.5f };
                w.RayCastMinDamage = new[] { 4, 6, 8 };
                w.RayCastMaxDamage = new[] { 10, 12, 14 };
                // Force and upward force rise together per level (10, 15, 20), paired with
                // sendsForce below.
                w.RayCastForce = new float[] { 10, 15, 20 };
                w.RayCastUpwardsForce = new float[] { 10, 15, 20 };
                w.sendsForce = true;
            }),
            Weapon("Seeker", 1, w =>
            {
                // UniqueBehavior makes WeaponModel add a HomingSeeker, and its Projectiles are set
                // to the missile prefab in StagePrefabs.
                w.UniqueBehavior = true;
                w.startLocked = true;
                w.FireRate = new float[] { 0.2f, 0.15f, 0.1f };
                w.ProjectileForce = 0;
                w.shootVelocity = new[] { new Vector3(0, 20, 0), new Vector3(0, 20, 0), new Vector3(0, 20, 0) };
            }),
        };
        // Telrilin keeps the class's stats; Suki is quicker and frailer, Nate slower and tougher. On the board,
        // speed settles near 17 m/s a point of MaxSpeed (drag 3), above the 80 a drift needs; a drift charges by
        // DriftBoostRate less 0.5 a step, and its release pushes by 11.4 m/s a point of boost.
        characters = new[]
        {
            Character("Suki", false, c =>
            {
                // The chained assignment sets both StartingHealth and MaxHealth to 80.
                c.StartingHealth = c.MaxHealth = 80;
                c.StartingArmor = 10;
                c.RunSpeed = 52;
                c.GroundOffset = 0.1f;
                c.HoverOffset = 0.4f;
                // By the rule above, MaxSpeed 8 settles near 8 × 17 = 136 m/s. DriftBoostRate 2
                // charges 2 − 0.5 = 1.5 a step, which reaches DriftBoostMax 40 in about 27 steps.
                c.MaxSpeed = 8;
                c.DriftBoostRate = 2;
            }),
            Character("Telrilin", false, c => { }),
            Character("Nate", true, c =>
            {
                c.StartingHealth = c.MaxHealth = 120;
                c.StartingArmor = 30;
                c.RunSpeed = 40;
                c.GroundOffset = 0.3f;
                c.HoverOffset = 0.7f;
                c.MaxSpeed = 6;
                // Nate at 6 × 17 ≈ 102 m/s still clears the 80 a drift needs. He charges 1.2 − 0.5
                // = 0.7 a step, about 58 steps to reach 40.
                c.DriftBoostRate = 1.2f;
            }),
        };
        // BuildPrefabs runs last because it reads weapons and characters to build their models and
        // fills their prefab fields.
        BuildPrefabs();
    }

    /// <summary>
    /// The length counts only on the first call for a name; later calls return the cached clip
    /// whatever seconds they pass. Samples are seconds × 44100 truncated, mono, so 0.5 s gives
    /// 22050 and 0.2 s gives 8820.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        if (!clips.TryGetValue(name, out AudioClip clip))
            clips[name] = clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        return clip;
    }

    /// <summary>
    /// Nothing is cached here, so two calls with one name give two distinct sprites.
    /// </summary>
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Like Sprite, each call makes a new Standard-shader material, so each caller gets its own.
    /// </summary>
    public static Material Material(string name) { return new Material(Shader.Find("Standard")) { name = name }; }

    /// <summary>
    /// Each call builds new Sound entries, but their clips come from the cache, so two calls share
    /// AudioClips. A name N gets the clip "sfx_" + N.
    /// </summary>
    public static Sound[] Sounds()
    {
        var sounds = new List<Sound>();
        foreach (string n in SoundNames)
            sounds.Add(new Sound { name = n, clip = Clip("sfx_" + n, System.Array.IndexOf(LoopNames, n) >= 0 ? 2f : 0.5f), volume = 1, pitch = 1, priority = 128, loop = System.Array.IndexOf(LoopNames, n) >= 0 });
        return sounds.ToArray();
    }

    static WeaponType Weapon(string name, int holdType, System.Action<WeaponType> set)
    {
        var w = ScriptableObject.CreateInstance<WeaponType>();
        w.name = "WeaponType_" + name;
        w.WeaponName = name;
        w.HoldType = holdType;
        w.WeaponIcon = Sprite("icon_" + name);
        w.weaponMaterial = Material("mat_" + name);
        w.Equip = Clip("equip_" + name);
        w.ShootSounds = new[] { Clip("shoot_" + name + "_1"), Clip("shoot_" + name + "_2"), Clip("shoot_" + name + "_3") };
        w.lineRendColor = new[] { Color.white, Color.yellow, Color.red };
        w.WeaponDescription = "The " + name + ".";
        // None of the weapon lambdas above set MaxValues, so every weapon keeps 30, 60, 90.
        w.MaxValues = new float[] { 30, 60, 90 };
        set(w);
        return w;
    }

    static CharacterInfo Character(string name, bool locked, System.Action<CharacterInfo> set)
    {
        var c = ScriptableObject.CreateInstance<CharacterInfo>();
        c.name = "CharacterInfo_" + name;
        c.CharacterName = name;
        c.startLocked = locked;
        c.MenuPotrait = Sprite("portrait_" + name);
        // Footsteps get 0.2 s clips (8820 samples). The other character clips keep the 0.5 s
        // default.
        c.footstep = Clip("footstep_" + name, 0.2f);
        c.thud = Clip("thud_" + name);
        c.jumpSFX = new[] { Clip("jump_" + name) };
        c.hurtSFX = new[] { Clip("hurt_" + name) };
        c.deathSFX = Clip("death_" + name);
        c.HoverInit = Clip("hoverInit_" + name);
        c.HoverDisable = Clip("hoverDisable_" + name);
        c.HoverSprint = Clip("hoverSprint_" + name);
        c.GroundOffset = 0.2f;
        c.HoverOffset = 0.5f;
        c.MaxSpeed = 7;
        // No character lambda overrides DriftBoostMax, so all three share 40.
        c.DriftBoostMax = 40;
        c.DriftBoostRate = 1.5f;
        set(c);
        return c;
    }

    /// <summary>A new object under the given parent (or the prefab root), at a local position.</summary>
    public static GameObject Make(string name, Transform parent = null, Vector3? local = null)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the local values given. A null parent
        // needs Build to have created prefabRoot already, while GameScenes.Ui passes scene parents
        // so its objects land in the scene.
        go.transform.SetParent(parent ?? prefabRoot.transform, false);
        go.transform.localPosition = local ?? Vector3.zero;
        return go;
    }

    /// <summary>Sets a serialized private field, as the inspector does.</summary>
    public static void SetField(object target, string field, object value)
    {
        // GetField finds public or non-public instance fields of the runtime type, but not private
        // fields declared on a base class. A name that matches nothing gives a null FieldInfo, and
        // SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static void BuildPrefabs()
    {
        GameObject audioPlayer = Make("AudioPlayerObject");
        audioPlayer.AddComponent<AudioSource>().playOnAwake = false;
        audioPlayer.AddComponent<AudioPlayerDestroy>();
        // The key is the exact path string the game's scripts load.
        Resources.Add("ObjectPooling/Internal/AudioPlayerObject", audioPlayer);

        GameObject pool = Make("ObjectPool");
        // PoolPrefabs runs before StagePrefabs, because StagePrefabs reads bulletPrefab,
        // missilePrefab and hitEffectPrefab, which PoolPrefabs sets.
        pool.AddComponent<ObjectPool>().objects = PoolPrefabs();
        Resources.Add("ObjectPooling/ObjectPool", pool);
        StagePrefabs();
    }
}
