// The stage scenes: what every stage holds (StageBase: managers, camera rig, HUD, shop, player start,
// weaponry, music, ground) and the first stage's content in front of the spawn.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    /// <summary>The first stage: the shared part, then targets, enemies, a hazard and pickups ahead.</summary>
    static void Stage(StageInfo info)
    {
        StageBase(info);
        Arena();
        // Each call builds a fresh TargetInfo, so the two crates share settings but not the asset
        // instance.
        Destructible("Crate", new Vector3(0, 2, 40));
        Destructible("Crate (1)", new Vector3(12, 2, 55));
        Shooter(new Vector3(-30, 2, 110));
        Gotchem(new Vector3(30, 2, 115));
        Turret(new Vector3(45, 3, 60));
        Hazard(new Vector3(-20, 0.5f, 0));
        // The health pickup gives 25 health and no armor; the armor pickup below gives 100 armor
        // and no health.
        StatPickup("HealthPickup", new Vector3(-8, 2, 12), 25, 0);
        StatPickup("ArmorPickup", new Vector3(8, 2, 12), 0, 100);
        SeekerPickup(new Vector3(0, 2, -10));
        // The goal object is built inactive, so it has no presence in play until something
        // reactivates it.
        var goal = new GameObject("KarmaGoal");
        goal.transform.position = new Vector3(0, 1, 70);
        goal.AddComponent<MeshRenderer>().material = Assets.Material("mat_goal");
        goal.SetActive(false);
        // This replaces the empty ObjectsToEnable array that StageBase set, so the goal is the
        // only entry for this stage.
        GameObject.Find("StageManager").GetComponent<StageManager>().ObjectsToEnable = new[] { goal };
    }

    /// <summary>
    /// What every stage holds. The player start is made first so that it spawns the player before the
    /// other scripts' Start reads Player.current; the player stands at the origin facing +z.
    /// </summary>
    static void StageBase(StageInfo info)
    {
        // The player start comes right after Managers() and before everything else, as the summary
        // above requires.
        Managers();
        var start = new GameObject("Info_playerstart");
        // The ground's top face is at y = 0, so the start sits 2 units above the floor.
        start.transform.position = new Vector3(0, 2, 0);
        start.AddComponent<Info_playerstart>();
        // The "---Player" name matters: Platform finds it by name to use as the player's former
        // parent.
        new GameObject("---Player");
        new GameObject("---Instantiated");

        var ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0, -1, 0);
        // A 2-unit-thick box centred at y = -1 puts its top at y = 0 and covers x and z from -300
        // to 300.
        ground.AddComponent<BoxCollider>().size = new Vector3(600, 2, 600);

        CameraRig();
        Transform hud = Hud();

        var weaponry = new GameObject("Info_weaponry").AddComponent<Info_weaponry>();
        // The stage starts with no weapons listed.
        weaponry.Weapons = new WeaponType[0];
        // The "Weaponry" object is found by name in SeekerPickup, which parents the Seeker's model
        // under it.
        weaponry.Parent = new GameObject("Weaponry").transform;

        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.aSrc = Assets.Make("Music", music.transform).AddComponent<AudioSource>();
        // With playOnAwake off, the music source stays silent until a clip is played on it.
        music.aSrc.playOnAwake = false;
        music.deathASRC = Assets.Make("DeathMusic", music.transform).AddComponent<AudioSource>();
        // The death track loops, so it keeps repeating until the source is stopped.
        music.deathASRC.clip = Assets.Clip("music_death", 30);
        music.deathASRC.loop = true;
        music.IntroTrack = Assets.Clip("music_intro", 20);
        music.sessionTracks = new[] { Assets.Clip("music_session_1", 3), Assets.Clip("music_session_2", 3) };

        var manager = new GameObject("StageManager").AddComponent<StageManager>();
        manager.StageInf = info;
        // The path must match Hud: "GeneralFade" is an Image under the "Canvas_Fades" canvas, and
        // Anim added the Animator to it. If either is renamed, Find returns null and GetComponent
        // throws.
        manager.fadeAnim = hud.Find("Canvas_Fades/GeneralFade").GetComponent<Animator>();
        // The default is an empty array, and a stage body can replace it with its own list.
        manager.ObjectsToEnable = new GameObject[0];
    }

    /// <summary>The rig CameraFollowTELRILIN moves, its Main Camera (collision, shake, quality crush) and the reticle.</summary>
    static void CameraRig()
    {
        var rig = new GameObject("CameraRig");
        CameraFollowTELRILIN follow = rig.AddComponent<CameraFollowTELRILIN>();
        // The camera sits 15 units behind the rig. This matches normalDistance, focusDistance and
        // the collision's maxDistance, which are all 15.
        GameObject cam = Assets.Make("Main Camera", rig.transform, new Vector3(0, 0, -15));
        // The "MainCamera" tag lets Camera.main resolve to this camera.
        cam.tag = "MainCamera";
        follow.CameraObj = cam.AddComponent<Camera>();
        CameraCollision collision = cam.AddComponent<CameraCollision>();
        collision.maxDistance = 15;
        ObjectShake shake = cam.AddComponent<ObjectShake>();
        shake.isCamera = true;
        shake.shake_decay = 0.05f;
        cam.AddComponent<Scr_QualityCrush>().colorResolution = 20;
        // The reticle is a child of the camera, 10 units in front of it, so it moves with the
        // view.
        follow.UI_TargetReticle = Assets.Make("Reticle", cam.transform, new Vector3(0, 0, 10));
        // The reticle's sprite renderer starts disabled, so nothing is drawn until it is switched
        // on.
        follow.UI_TargetReticle.AddComponent<SpriteRenderer>().enabled = false;
        follow.UI_TargetReticle.AddComponent<Animator>();
        follow.normalDistance = 15;
        follow.focusDistance = 15;
        follow.unfocusedDistanceY = 4;
        follow.focusedDistanceX = 3;
        follow.focusedDistanceY = 3;
    }

    /// <summary>
    /// Img builds a UI object through Ui&lt;Image&gt; and returns the Image on it. Txt does the
    /// same for Text.
    /// </summary>
    static Image Img(string name, Transform parent) { return Ui<Image>(name, parent).GetComponent<Image>(); }

    static Text Txt(string name, Transform parent) { return Ui<Text>(name, parent).GetComponent<Text>(); }

    /// <summary>
    /// Anim adds an Animator to the component's game object and returns it, so callers can keep
    /// either the component or the animator.
    /// </summary>
    static Animator Anim(Component c) { return c.gameObject.AddComponent<Animator>(); }

    /// <summary>
    /// The HUD and its managers: CharacterUI on "EventSystem" (UIElement finds it there), the game
    /// interface, fades, weapon wheel, summon shop and glyph, pause menu and dialog box. Managers that
    /// hide a canvas sit outside it.
    /// </summary>
    static Transform Hud()
    {
        Transform root = new GameObject("UI").transform;
        Transform game = Ui<Canvas>("Canvas_GameInterface", root).transform;
        Transform fades = Ui<Canvas>("Canvas_Fades", root).transform;

        // CharacterUI lives on the "EventSystem" object under the UI root, not on a canvas.
        CharacterUI ui = Assets.Make("EventSystem", root).AddComponent<CharacterUI>();
        ui.StageLogo = Img("StageLogo", game);
        // GeneralFade gets the Animator that StageManager later fetches via
        // "Canvas_Fades/GeneralFade".
        ui.GeneralFade = Anim(Img("GeneralFade", fades));
        ui.PortalSwirl = Anim(Img("PortalSwirl", fades));
        ui.GameOverFade = Img("GameOverFade", fades).gameObject;
        // The game-over fade starts inactive.
        ui.GameOverFade.SetActive(false);
        Text timerText = Txt("Timer", game);
        // The timer component sits on the Text it writes to, and the animator is added to that
        // same object.
        ui.timer = timerText.gameObject.AddComponent<Timer>();
        ui.timer.timerText = timerText;
        ui.timerAnim = Anim(timerText);
        ui.SpeedBoostWind = Img("SpeedBoostWind", game);
        // The animator added here is not stored; CharacterUI keeps only the Image.
        Anim(ui.SpeedBoostWind);
        ui.gameStartAnim = Anim(Img("GameStart", game));
        ui.gameStartSFX = new[] { Assets.Clip("gameStart_1", 1), Assets.Clip("gameStart_2", 1) };
        ui.healthMeter = Img("HealthMeter", game);
        ui.armorMeter = Img("ArmorMeter", game);
        ui.SukiHead = Img("SukiHead", game);
        ui.KarmaPercent = Txt("KarmaPercent", game);
        ui.SukiPleasures = new[] { Assets.Sprite("karma_0"), Assets.Sprite("karma_1"), Assets.Sprite("karma_2"), Assets.Sprite("karma_3") };
        ui.SukiSounds = new[] { Assets.Clip("karma_yellow"), Assets.Clip("karma_orange"), Assets.Clip("karma_red") };
        // The loop writes karmaSwirls[0] to [3] by index, so that array must already hold at least
        // four slots. Each swirl is a child of SukiHead and rotates with RotZ 100.
        for (int i = 0; i < 4; i++)
        {
            Image swirl = Img("KarmaSwirl" + i, ui.SukiHead.transform);
            swirl.gameObject.AddComponent<RotateImage>().RotZ = 100;
            ui.karmaSwirls[i] = swirl.rectTransform;
        }
        ui.notoStarAnim = Anim(Img("NotorietyStars", game));
        // The loop runs to notoStars.Length, so it fills however many slots the array has. Each
        // star is parented under the notoriety animator's object.
        for (int i = 0; i < ui.notoStars.Length; i++) ui.notoStars[i] = Img("NotoStar" + i, ui.notoStarAnim.transform);
        ui.emptyStar = Assets.Sprite("star_empty");
        ui.filledStar = Assets.Sprite("star_filled");
        // Index 0 holds the bar and index 1 its fill, so overHeatBars needs at least two slots.
        ui.overHeatBars[0] = Img("OverheatBar", game);
        ui.overHeatBars[1] = Img("OverheatFill", game);
        ui.WeaponIcon = Img("WeaponIcon", game);
        Anim(ui.WeaponIcon).AddEvent("WepSwitch", "ShakeEffect");
        // The shake strength on the weapon icon is 3.
        ui.WeaponIcon.gameObject.AddComponent<UIElement>().ShakeVelocity = 3;
        ui.expFillMeter = Img("ExpMeter", game);
        ui.LvDisplay = Img("LvDisplay", game);
        ui.LvlDispSprites = new[] { Assets.Sprite("lv1"), Assets.Sprite("lv2"), Assets.Sprite("lv3") };
        ui.TargetDisplay = Anim(Img("TargetDisplay", game));
        ui.TargetName = Txt("TargetName", ui.TargetDisplay.transform);
        ui.FreecamDisp = Img("FreecamDisp", game);
        ui.VelocityDisp = Txt("VelocityDisp", game);

        CharAvatar avatar = Img("CharAvatar", game).gameObject.AddComponent<CharAvatar>();
        // There is one avatar entry per character, in Assets.characters order. Sprite names end in
        // CharacterName: a character named "X" gets "av_idle_X", "av_blink1_X", "av_blink2_X" and
        // so on.
        avatar.avElements = new CharAvElements[Assets.characters.Length];
        for (int i = 0; i < avatar.avElements.Length; i++)
        {
            string n = Assets.characters[i].CharacterName;
            avatar.avElements[i] = new CharAvElements
            {
                Idle = Assets.Sprite("av_idle_" + n), altIdle = Assets.Sprite("av_altIdle_" + n),
                blink = new[] { Assets.Sprite("av_blink1_" + n), Assets.Sprite("av_blink2_" + n) },
                angry = new[] { Assets.Sprite("av_angry_" + n) },
                hurt = new[] { Assets.Sprite("av_hurt1_" + n), Assets.Sprite("av_hurt2_" + n) },
            };
        }

        // ScoreManager's object sits on the game canvas. Its combo texts are children of the combo
        // display, so they move with that display's animator.
        ScoreManager score = Assets.Make("ScoreManager", game).AddComponent<ScoreManager>();
        score.scoreText = Txt("Score", game);
        score.aSrc = score.gameObject.AddComponent<AudioSource>();
        // The score audio source does not play on load.
        score.aSrc.playOnAwake = false;
        score.comboDisplayAnim = Anim(Img("ComboDisplay", game));
        score.comboNameText = Txt("ComboName", score.comboDisplayAnim.transform);
        score.comboPointText = Txt("ComboPoints", score.comboDisplayAnim.transform);
        // Chains show in yellow and normal scores in white.
        score.chainColor = Color.yellow;
        score.normalColor = Color.white;
        score.chainMeter = Img("ChainMeter", game);

        // The wheel and the shop need both the root, to hold their managers, and the game canvas,
        // to hold their switch icon or canvas reference.
        WeaponWheel(root, game);
        SummonShop(root, game);

        PauseMenu pause = Assets.Make("PauseMenu", root).AddComponent<PauseMenu>();
        // The pause canvas is a child of the PauseMenu object, so the manager stays outside the
        // canvas it hides.
        pause.PMenu = Ui<Canvas>("Canvas_Pause", pause.transform).transform;
        pause.PMenu.gameObject.AddComponent<Animator>();
        pause.JoypadCtrlDisplay = Img("Ctrl_Joypad", pause.PMenu).transform;
        pause.KeyboardCtrlDisplay = Img("Ctrl_Keyboard", pause.PMenu).transform;

        DialogManager dialog = Assets.Make("DialogManager", root).AddComponent<DialogManager>();
        // The dialog canvas also sits under its manager. Every dialog widget below is a child of
        // DialogBox.
        Transform box = Ui<Canvas>("Canvas_Dialog", dialog.transform).transform;
        // The dialog manager holds a reference to the whole game interface canvas object.
        dialog.gameInterface = game.gameObject;
        dialog.dialogBox = Img("DialogBox", box).gameObject;
        dialog.dialogBox.AddComponent<Animator>();
        dialog.dialogPrompt = Img("DialogPrompt", dialog.dialogBox.transform).gameObject;
        dialog.dialogtext = Txt("DialogText", dialog.dialogBox.transform);
        dialog.ActorName = Txt("ActorName", dialog.dialogBox.transform);
        dialog.Facepic = Img("Facepic", dialog.dialogBox.transform);
        return root;
    }

    /// <summary>The weapon wheel (five slots and rings, selector, pointer) and the switch icon.</summary>
    static void WeaponWheel(Transform root, Transform game)
    {
        WeaponInventory inv = Assets.Make("WeaponInventory", root).AddComponent<WeaponInventory>();
        inv.wepInvAnim = inv.gameObject.AddComponent<Animator>();
        inv.wepInvCanvas = Ui<Canvas>("Canvas_WeaponInventory", inv.transform);
        // Writes wepRing and wepSlots at indices 0 to 4, so both arrays must hold five entries.
        for (int i = 0; i < 5; i++)
        {
            // The five rings are 72 degrees apart, starting at -18 degrees: i = 0 gives -18, i = 1
            // gives 54, and i = 4 gives 270, straight down.
            double a = (72 * i - 18) * System.Math.PI / 180;
            inv.wepRing[i] = Img("Ring" + i, inv.wepInvCanvas.transform);
            inv.wepSlots[i] = Img("Slot" + i, inv.wepRing[i].transform);
            // Radius 100: i = 4 lands at (0, -100) and i = 1 at about (58.8, 80.9).
            inv.wepRing[i].transform.localPosition = new Vector3((float)System.Math.Cos(a), (float)System.Math.Sin(a), 0) * 100;
        }
        // Only slot 0 gets an icon here, from Assets.weapons[0]; the other slots keep no sprite.
        inv.wepSlots[0].sprite = Assets.weapons[0].WeaponIcon;
        inv.selectGFX = Img("SelectGFX", inv.wepInvCanvas.transform);
        inv.pointer = Img("Pointer", inv.wepInvCanvas.transform);
        // Unselected slots are drawn at half grey with full alpha.
        inv.unSelectedSlot = new Color(0.5f, 0.5f, 0.5f, 1);
        inv.selectedSlot = Color.white;
        inv.overheatedSlot = Color.red;
        inv.wepSwitchIco = Img("WeaponSwitchIcon", game);
        inv.wepSwitchAnim = Anim(inv.wepSwitchIco);
    }

    /// <summary>The summon shop (four slots, names, the weapon's preview mesh) and the glyph that drops the choice.</summary>
    static void SummonShop(Transform root, Transform game)
    {
        SummonStoreManager shop = Assets.Make("SummonStore", root).AddComponent<SummonStoreManager>();
        // Ui<Canvas> returns an object, and the Canvas on it is fetched explicitly.
        shop.summonShopCanvas = Ui<Canvas>("Canvas_SummonShop", shop.transform).GetComponent<Canvas>();
        shop.wepDisplayCanvas = Ui<Canvas>("Canvas_WeaponDisplay", shop.transform).GetComponent<Canvas>();
        // The game canvas transform passed in is the "Canvas_GameInterface" object, so it carries
        // a Canvas component.
        shop.gameInterfaceCanvas = game.GetComponent<Canvas>();
        Transform s = shop.summonShopCanvas.transform;
        for (int i = 0; i < 4; i++)
        {
            shop.weaponSlots[i] = Img("SummonSlot" + i, s);
            // The four slots stack down 60 units apart, at y = 0, -60, -120 and -180.
            shop.weaponSlots[i].rectTransform.anchoredPosition = new Vector2(0, -60 * i);
        }
        shop.selectGFX = Img("SelectGFX", s);
        shop.emptySlot = Assets.Sprite("slot_empty");
        shop.selectedSlot = Color.white;
        shop.unSelectedSlot = new Color(0.5f, 0.5f, 0.5f, 1);
        shop.weaponName = Txt("WeaponName", s);
        shop.weaponDescription = Txt("WeaponDescription", s);
        // The mesh list starts empty.
        shop.weaponMeshes = new System.Collections.Generic.List<Mesh>();
        GameObject preview = Assets.Make("WeaponPreview", shop.wepDisplayCanvas.transform);
        shop.weaponMeshFilter = preview.AddComponent<MeshFilter>();
        shop.weaponMeshRend = preview.AddComponent<MeshRenderer>();

        var glyphObj = new GameObject("SummonGlyph");
        // The glyph stands 15 units ahead of the player start.
        glyphObj.transform.position = new Vector3(0, 0, 15);
        SummonGlyph glyph = glyphObj.AddComponent<SummonGlyph>();
        glyph.glyphAnim = glyphObj.AddComponent<Animator>();
        glyph.weaponPickupEntity = Assets.weaponPickupPrefab;
        // The four summon spots are local to the glyph, at x = -6, -2, 2 and 6, 4 units apart.
        for (int i = 0; i < 4; i++) glyph.summonSpots[i] = Assets.Make("SummonSpot" + i, glyphObj.transform, new Vector3(-6 + 4 * i, 0, 0)).transform;
    }

    // ---- The first stage's content ----

    /// <summary>Walls round the play area, so that nothing pushed hard leaves it.</summary>
    static void Arena()
    {
        // North and south walls sit at z = 160 and z = -40. East and west walls sit at x = ±100,
        // centred on z = 60.
        Vector3[] at = { new Vector3(0, 10, 160), new Vector3(0, 10, -40), new Vector3(100, 10, 60), new Vector3(-100, 10, 60) };
        // Each wall is 220 long and 20 tall (y from 0 to 20). Together they enclose x from -95 to
        // 95 and z from -35 to 155, which includes the spawn and all content placed by Stage.
        Vector3[] size = { new Vector3(220, 20, 10), new Vector3(220, 20, 10), new Vector3(10, 20, 220), new Vector3(10, 20, 220) };
        for (int i = 0; i < 4; i++)
        {
            var wall = new GameObject("Wall" + i);
            wall.transform.position = at[i];
            wall.AddComponent<BoxCollider>().size = size[i];
        }
    }

    /// <summary>
    /// Builds a runtime TargetInfo with defaults, then runs set on it. A null set throws. Sound
    /// names come from name: "Shooter" gives "hurt_Shooter", "death_Shooter" and "sighted_Shooter".
    /// </summary>
    internal static TargetInfo TargetInfo(string name, System.Action<TargetInfo> set)
    {
        var t = ScriptableObject.CreateInstance<TargetInfo>();
        t.name = "TargetInfo_" + name;
        t.TargetName = name;
        t.HurtSound = new[] { Assets.Clip("hurt_" + name, 0.3f) };
        t.DeathSound = Assets.Clip("death_" + name, 1f);
        t.sighted = Assets.Clip("sighted_" + name);
        // The defaults are set before set(t) runs, so a caller's values for experience or karma
        // win.
        t.onHurtExperience = 3;
        t.onDeathExperience = 10;
        t.Karma = 5;
        set(t);
        return t;
    }

    /// <summary>A target object tagged "target" with its box, model and animator; a body when it moves.</summary>
    static Target TargetObject(string name, Vector3 pos, Vector3 size, TargetInfo info, bool body)
    {
        // Every target is tagged "target" here; Hazard resets the tag afterwards.
        var go = new GameObject(name) { tag = "target" };
        go.transform.position = pos;
        Target t = go.AddComponent<Target>();
        t.targetInf = info;
        t.targetCollider = go.AddComponent<BoxCollider>();
        ((BoxCollider)t.targetCollider).size = size;
        // The material name follows the object name, so "Crate (1)" asks for "mat_Crate (1)".
        go.AddComponent<MeshRenderer>().material = Assets.Material("mat_" + name);
        t.TargetModel = Assets.Make("Model", go.transform);
        // The animator goes on the Model child, not on the root.
        t.targetAnim = t.TargetModel.AddComponent<Animator>();
        if (body)
        {
            t.targetRB = go.AddComponent<Rigidbody>();
            t.targetRB.mass = 1;
            // With drag 50 and no gravity, a moving target's rigidbody loses its speed almost at
            // once. Track's dropped crate undoes this with drag 0.
            t.targetRB.drag = 50;
            t.targetRB.useGravity = false;
        }
        return t;
    }

    /// <summary>A destructible that cracks, crumbles, sinks and bursts (DurabilityVisual, clouds, death explosion).</summary>
    static void Destructible(string name, Vector3 pos)
    {
        // The info is always named "Crate", so every destructible uses the Crate sounds whatever
        // its object name.
        TargetInfo info = TargetInfo("Crate", t =>
        {
            t.Health = 40;
            t.SinkOnDeath = true;
            t.DeathExplosion = Assets.deathExplosionPrefab;
            t.DestroyDelay = 1;
            t.recievesForce = false;
            t.hasGravity = false;
        });
        GameObject go = TargetObject(name, pos, new Vector3(4, 4, 4), info, false).gameObject;
        DurabilityVisual dur = go.AddComponent<DurabilityVisual>();
        // The two durability numbers fall in order, 25 then 10, both under the 40 health set
        // above.
        dur.numForDamaged = 25;
        dur.numForRubble = 10;
        dur.Damaged = Assets.Material("mat_crate_damaged");
        dur.Rubble = Assets.Material("mat_crate_rubble");
    }

    static void Shooter(Vector3 pos)
    {
        // body is true, so the shooter gets the damped, gravity-free rigidbody.
        Target t = TargetObject("Shooter", pos, new Vector3(3, 4, 3), TargetInfo("Shooter", i =>
        {
            i.Health = 60;
            i.Notoriety = 2;
            i.FacePlayerOnHurt = true;
            i.bloodSprite = Assets.Material("mat_blood");
            i.DeathExplosion = Assets.deathExplosionPrefab;
        }), true);
        ShooterBehavior s = t.gameObject.AddComponent<ShooterBehavior>();
        s.Torso = Assets.Make("Torso", t.transform, new Vector3(0, 1, 0)).transform;
        // The gun end is a child of the torso, 3 units along its local z, so it follows the
        // torso's turning.
        s.gunEnd = Assets.Make("gunEnd", s.Torso, new Vector3(0, 0, 3)).transform;
        s.muzzleFlash = Assets.Make("MuzzleFlash", s.gunEnd).AddComponent<ParticleSystem>();
        s.aSrc = t.gameObject.AddComponent<AudioSource>();
        s.aSrc.playOnAwake = false;
        s.shootSFX = Assets.Clip("shooter_fire", 0.3f);
        s.projectile = Assets.enemyBoltPrefab;
        // The shooter's mover has stopping radius 30.
        s.targetMov = new TargetMover { stoppingPointRadius = 30 };
        s.strafeVelocity = 4;
    }

    static void Gotchem(Vector3 pos)
    {
        Target t = TargetObject("Gotchem", pos, new Vector3(3, 3, 3), TargetInfo("Gotchem", i =>
        {
            i.Health = 40;
            i.damage = 10;
            i.knockbackFlag = Player.KnockbackTypes.Knockback;
            i.Notoriety = 1;
        }), true);
        GotchemBehavior g = t.gameObject.AddComponent<GotchemBehavior>();
        // The Gotchem's mover uses a much smaller stopping radius, 8, plus a jump velocity of 10.
        g.targetMov = new TargetMover { stoppingPointRadius = 8, jumpVelocity = 10 };
        g.timeBeforeLunge = 0.6f;
        // The behaviour shares the Target's own animator on the Model child; it does not get one
        // of its own.
        g.targetAnim = t.targetAnim;
        g.gotchemSparks = Assets.Make("Sparks", t.transform).AddComponent<ParticleSystem>();
        g.lungeSFX = Assets.Clip("gotchem_lunge");
        g.chargeSFX = Assets.Clip("gotchem_charge");
        g.sparkSFX = g.gotchemSparks.gameObject.AddComponent<AudioSource>();
        g.sparkSFX.clip = Assets.Clip("gotchem_sparks", 1f);
        // The spark loop is set up but not started, since playOnAwake is off.
        g.sparkSFX.loop = true;
        g.sparkSFX.playOnAwake = false;
    }

    static void Turret(Vector3 pos)
    {
        // body is false, so the turret gets no rigidbody. Its info also turns off gravity and
        // force.
        Target t = TargetObject("Turret", pos, new Vector3(5, 6, 5), TargetInfo("Turret", i =>
        {
            i.Health = 80;
            i.hasGravity = false;
            i.recievesForce = false;
            i.DeathExplosion = Assets.deathExplosionPrefab;
        }), false);
        t.targetSpin = t.TargetModel.AddComponent<RotateObject>();
        t.targetSpin.rotY = 2;
        TurretBehavior b = t.gameObject.AddComponent<TurretBehavior>();
        // The barrel is a child of the spinning model, so it turns with RotateObject's rotY. The
        // gun end is offset -3.5 along the barrel's local x.
        b.turretBarrel = Assets.Make("Barrel", t.TargetModel.transform, new Vector3(0, 2, 0)).transform;
        b.gunEnd = Assets.Make("gunEnd", b.turretBarrel, new Vector3(-3.5f, 0, 0)).transform;
        b.projectile = Assets.enemyBoltPrefab;
        b.lockonReticle = Assets.Make("LockonReticle", t.transform);
        b.turretAnim = t.targetAnim;
        b.Radius = 45;
        b.timeBetweenShots = 0.8f;
        b.maxProjectiles = 5;
        b.chargeTime = 1;
        b.notorietyNeeded = 2;
        b.muzzleFlash = Assets.Make("MuzzleFlash", b.gunEnd).AddComponent<ParticleSystem>();
        // This audio source is on the model, unlike the shooter's, which is on the target root.
        b.aSrc = t.TargetModel.AddComponent<AudioSource>();
        b.aSrc.playOnAwake = false;
        b.shootSFX = Assets.Clip("turret_fire", 0.3f);
        b.searchSFX = Assets.Clip("turret_search", 1f);
    }

    /// <summary>A spike plate: an untagged Target whose info marks it a hazard, hurting while the player stands on it.</summary>
    static void Hazard(Vector3 pos)
    {
        // The 8 × 1 × 8 box centred at y = 0.5 spans y from 0 to 1, flush with the ground top.
        Target t = TargetObject("Spikes", pos, new Vector3(8, 1, 8), TargetInfo("Spikes", i =>
        {
            i.isHazard = true;
            i.damage = 5;
            i.knockbackFlag = Player.KnockbackTypes.None;
            i.hasGravity = false;
            i.recievesForce = false;
            i.shakeIntensity = 0;
        }), false);
        // The tag is reset after TargetObject set "target".
        t.tag = "Untagged";
        // As a trigger, the plate lets the player walk through it.
        t.targetCollider.isTrigger = true;
    }

    static void StatPickup(string name, Vector3 pos, int health, int armor)
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        // GetComponent on the next line returns this same collider, which is sized 3 × 3 × 3.
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(3, 3, 3);
        PlayerStatPickup p = go.AddComponent<PlayerStatPickup>();
        p.pickUpVisual = Assets.Make("Visual", go.transform);
        p.pickUpVisual.AddComponent<MeshRenderer>().material = Assets.Material("mat_" + name);
        p.pickupAnim = go.AddComponent<Animator>();
        p.pickupSFX = Assets.Clip("pickup_" + name);
        p.health = health;
        p.armor = armor;
        // The pickup can respawn, with a respawn time of 10.
        p.canRespawn = true;
        p.respawnTime = 10;
    }

    /// <summary>
    /// The locked Seeker, placed in the stage as a pickup: its model sits (inactive) under the weaponry
    /// parent that Info_weaponry moves onto the player, and the pickup's specs point at it.
    /// </summary>
    static void SeekerPickup(Vector3 pos)
    {
        // Indexing Assets.weapons[4] needs at least five weapons.
        WeaponType seeker = Assets.weapons[4];
        // Finds the parent created in StageBase; without StageBase, Find returns null and
        // .transform throws.
        Transform parent = GameObject.Find("Weaponry").transform;
        GameObject model = Object.Instantiate(seeker.WeaponObject, parent);
        // Instantiate appends "(Clone)" to the name, and this line restores the prefab's name.
        model.name = seeker.WeaponObject.name;
        model.SetActive(false);
        // The model must have a direct child named "gunEnd" with at least three children carrying
        // particle systems, or Find/GetChild fail.
        Transform gunEnd = model.transform.Find("gunEnd");
        var specs = new WeaponSpecs { weaponInf = seeker, weaponObject = model, weaponMaterial = seeker.weaponMaterial, GunEnd = gunEnd };
        for (int i = 0; i < 3; i++) specs.muzzleFlashes[i] = gunEnd.GetChild(i).GetComponent<ParticleSystem>();

        var go = new GameObject("SeekerPickup");
        go.transform.position = pos;
        // The specs point at the inactive model under Weaponry. The pickup itself shows a separate
        // copy of WorldModel.
        Assets.WeaponPickupParts(go).setWeaponSpecs = specs;
        Object.Instantiate(seeker.WorldModel, go.transform);
    }
}
