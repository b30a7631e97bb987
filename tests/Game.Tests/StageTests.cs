/*
 * Plays the first stage through typed commands and checks spawn, shop, movement, damage, pickups,
 * score, HUD, pause, camera and sound. Load boots the game and enters the stage from the stage
 * select with the shop open; Enter also confirms a shop choice and waits for it. Wheel turns a
 * slot number into mouse axis values for the weapon wheel, and ShootAt fires at a crate until its
 * health drops. Tests change Player, Timer and ScoreManager fields directly to skip play that
 * isn't under test.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The first stage (build index 1): spawn, shop, movement, damage, pickups, score, HUD, pause,
/// camera and sound, played with typed input.</summary>
public class StageTests
{
    /// <summary>The first stage, loaded from the stage select; the summon shop is open.</summary>
    internal static void Load(params string[] shop)
    {
        Play.Boot();
        Play.Run("click Canvas_StageSelect StageSelection.Initialize", "frames 2");
        Play.Run(shop);
    }

    /// <summary>The stage with the shop's choice (by default the bat, one step left) confirmed and picked up.</summary>
    internal static void Enter(params string[] shop)
    {
        // An empty shop array falls back to one step left on the horizontal axis; any commands
        // given replace that step entirely.
        Load(shop.Length > 0 ? shop : new[] { "axis Horizontal -1", "frames 1", "axis Horizontal 0" });
        // Interact confirms the shop, and 60 frames let the dropped pickups reach the player.
        Play.Run("tap Interact", "frames 60");
    }

    internal static Player P { get { return Player.current; } }

    internal static Target T(string name) { return GameObject.Find(name).GetComponent<Target>(); }

    internal static bool Played(string clip) { return AudioSource.log.Any(c => c.clip == clip); }

    /// <summary>The weapon wheel: held, the mouse pointing at the slot, released.</summary>
    internal static void Wheel(int slot)
    {
        // Slots lie 72 degrees apart, a fifth of a turn, starting at -18 degrees. On a radius of
        // 3, slot 1 gives 54 degrees, so x ≈ 1.763 and y ≈ 2.427; slot 0 gives -18 degrees, so x ≈
        // 2.853 and y ≈ -0.927.
        double a = (72 * slot - 18) * System.Math.PI / 180;
        // InvariantCulture writes a dot as the decimal separator whatever the machine's locale, so
        // the command text holds a single number.
        string x = (3 * System.Math.Cos(a)).ToString(CultureInfo.InvariantCulture), y = (3 * System.Math.Sin(a)).ToString(CultureInfo.InvariantCulture);
        Play.Run("hold WeaponSwitch", "axis WepInv_MouseX " + x, "axis WepInv_MouseY " + y, "frames 20");
        // The axes are zeroed on release so the pointer values don't carry into later input.
        Play.Run("release WeaponSwitch", "axis WepInv_MouseX 0", "axis WepInv_MouseY 0", "frames 2");
    }

    internal static void Place(float x, float z) { P.transform.position = new Vector3(x, 2, z); }

    [Fact]
    public void CountdownStartsAtTheFirstHitFinishesAtZeroAndKarmaRevealsTheGoal()
    {
        // The horizontal tap picks the Blaster for the first shop slot, and Wheel(1) then equips
        // it.
        Enter("tap Horizontal");
        Wheel(1);
        Assert.Equal(100, P.maxKarma);
        Assert.False(Timer.current.enabled);
        // With karma at 95 of 100, the hits are expected to cap it at exactly 100, and reaching
        // the maximum reveals KarmaGoal.
        P.currentKarma = 95;
        Play.Run("hold Fire1", "frames 30", "release Fire1", "frames 60");
        Assert.True(GameManager.instance.gameSessionStarted);
        // 90 frames after the first hit, the countdown is expected to read between 50 and 60
        // seconds.
        Assert.True(Timer.current.isCountingDown && Timer.current.t < 60 && Timer.current.t > 50);
        Assert.Equal(100, P.currentKarma);
        Assert.True(GameObject.Find("KarmaGoal").activeSelf);
        // 3600 frames, 60 seconds at a 1/60 s step, run the countdown out. It stops at 0 and its
        // text turns red.
        Play.Run("frames 3600");
        Assert.Equal(0, Timer.current.t);
        Assert.Equal("0:00", Timer.current.timerText.text);
        Assert.Equal(Color.red, Timer.current.timerText.color);
        Assert.True(Played("sfx_countdown"));
    }

    [Fact]
    public void HubCharacterSpawnsAtThePlayerStartWithItsModelWeaponryAndTheShopOpen()
    {
        Play.Boot();
        // Going through the menu and hub covers the spawn from a hub choice. Jump skips the intro,
        // left and Jump confirm Suki, and 220 frames reach the stage.
        Play.Run("click MainMenuManager MainMenuManager.BeginDemo 1", "frames 60", "tap Jump", "frames 10");
        Play.Run("axis Horizontal -1", "frames 1", "axis Horizontal 0", "frames 60", "tap Jump", "frames 220");
        Assert.Equal("---Player", P.transform.parent.name);
        Assert.Equal("Suki", P.charInf.CharacterName);
        // Suki starts with 80 health, 10 armor and a maximum health of 80.
        Assert.Equal((80, 10, 80), (P.Health, P.Armor, P.maxHealth));
        Assert.Equal("Model_Suki(Clone)", P.playerModel.name);
        Assert.Equal(P.transform, P.playerModel.transform.parent);
        Assert.Null(GameObject.Find("Info_playerstart"));
        Assert.Same(P.transform.Find("CameraFollow").gameObject, CameraFollowTELRILIN.current.CameraFollowObj);
        // All five weapons are built when the player spawns and stay inactive until chosen.
        Assert.Equal(5, Info_weaponry.current.InstantiatedWeapons.Count);
        Assert.All(Info_weaponry.current.InstantiatedWeapons, w => Assert.False(w.activeSelf));
        Assert.True(SummonStoreManager.current.isEnabled && !P.playerMov.enabled);
    }

    [Fact]
    public void ShopChoicesDropAsPickupsThatFlyToThePlayerAndFillTheWheel()
    {
        Load();
        SummonStoreManager shop = SummonStoreManager.current;
        // -1 marks a shop slot with nothing chosen.
        Assert.Equal(-1, shop.setSelections[0]);
        Play.Run("tap Horizontal", "axis Vertical -1", "frames 1", "axis Vertical 0", "tap Horizontal", "frames 60");
        Assert.Equal(new[] { "Blaster", "Railgun" }, shop.selectedWeapons.Where(w => w).Select(w => w.WeaponName));
        Assert.Equal("Railgun", shop.weaponName.text);
        Play.Run("tap Interact", "frames 90");
        // Fists stay first and the two picks follow in order, so Railgun fills wheel slot 2.
        Assert.Equal(new[] { "Fists", "Blaster", "Railgun" }, P.playerWep.weapons.Select(w => w.weaponInf.WeaponName));
        Assert.Equal("icon_Railgun", WeaponInventory.current.wepSlots[2].sprite.name);
        Assert.True(P.playerMov.enabled && !shop.isEnabled);
    }

    [Fact]
    public void ShopWithFewerWeaponsThanSlotsShowsEachMeshAndLeavesASlotEmptyWhenNoneIsFree()
    {
        Play.Boot();
        Play.Run("frames 2");
        var unlocked = GameManager.instance.weaponPrefs.unlockedWeapons;
        // Removing these weapons and clearing the first remaining WeaponObject leaves the shop
        // with fewer usable weapons than slots.
        unlocked.RemoveAll(w => w.WeaponName == "Fists" || w.WeaponName == "Bat");
        unlocked[0].WeaponObject = null;
        Play.Run("click Canvas_StageSelect StageSelection.Initialize", "frames 2", "tap Horizontal");
        SummonStoreManager shop = SummonStoreManager.current;
        Assert.Equal("mesh_Railgun", shop.weaponMeshFilter.mesh.name);
        Play.Run("axis Vertical -1", "frames 1", "axis Vertical 0", "tap Horizontal");
        // The first slot takes index 1 and the second stays at -1.
        Assert.Equal(new[] { 1, -1 }, shop.setSelections.Take(2));
    }

    [Fact]
    public void PlayerRunsSprintsJumpsLandsAndStrafeJumps()
    {
        Enter();
        // 40 frames of forward input must pass 15 along z. Fire3 then sprints faster while stamina
        // stays above zero.
        Play.Run("hold Vertical", "frames 40");
        float run = P.playerRB.velocity.z;
        Assert.True(run > 15);
        Play.Run("hold Fire3", "frames 40");
        Assert.True(P.playerRB.velocity.z > run && P.playerMov.currentStamina > 0);
        Play.Run("release Fire3", "release Vertical", "frames 60", "hold Jump", "frames 10");
        Assert.True(P.transform.position.y > 2.5f);
        // Lifting the player 10 units makes the next step a real fall, not the end of the short
        // jump.
        P.transform.position += Vector3.up * 10;
        Play.Run("release Jump", "frames 90");
        Assert.True(P.IsGrounded);
        // Height 2, the value Place uses, is where the player stands after landing.
        Assert.Equal(2, P.transform.position.y, 1);
        // Single taps around a jump keep x within 5 units; the double tap below carries the player
        // 20 to 95 units.
        Play.Run("tap Horizontal", "tap Jump", "frames 90", "tap Horizontal", "frames 30");
        Assert.InRange(P.transform.position.x, 0, 5);
        Play.Run("tap Horizontal", "tap Horizontal", "frames 60");
        Assert.InRange(P.transform.position.x, 20, 95);
    }

    [Fact]
    public void HazardHurtsThroughArmorThenBlinksInvincibleAndDeathEndsTheRun()
    {
        Enter();
        // (-20, 0) is the hazard spot. Five frames in, health reads 97 and armor 12.
        Place(-20, 0);
        Play.Run("frames 5");
        Assert.Equal((97, 12), (P.Health, P.Armor));
        Assert.True(P.isInvincible);
        Assert.Equal("av_hurt1_Telrilin", GameObject.Find("CharAvatar").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // 30 more frames in the hazard cost no health, so the invincible window blocks repeat
        // hits.
        Play.Run("frames 30");
        Assert.Equal(97, P.Health);
        P.Health = 2;
        Play.Run("frames 90");
        Assert.True(P.isDead);
        Assert.True(CharacterUI.current.GameOverFade.activeSelf && CameraFollowTELRILIN.current.loopAroundPlayer);
        Assert.False(P.playerModel.activeSelf);
        Assert.True(MusicManager.current.aSrc.volume < 1);
        Assert.True(Played("music_death") && MusicManager.current.deathASRC.isPlaying && MusicManager.current.deathASRC.volume > 0);
    }

    [Fact]
    public void KnockbackThrowsThePlayerUpAndBackPierceSkipsArmorAndInvincibilityBlocksTheNext()
    {
        Enter();
        // The two hits come in the same frame. Only one is expected to count, which leaves 89
        // health and 15 armor.
        P.RecieveDamage(10, Player.KnockbackTypes.Knockback, true);
        P.RecieveDamage(10, Player.KnockbackTypes.None, false);
        Assert.Equal((89, 15), (P.Health, P.Armor));
        Play.Run("frames 2");
        // Two frames later the knockback has thrown the player up and back along negative z.
        Assert.True(P.playerRB.velocity.y > 0 && P.playerRB.velocity.z < 0);
    }

    [Fact]
    public void PickupsRaiseHealthAndArmorThenArmorDrainsAndPickupsRespawn()
    {
        Enter();
        P.Health = 50;
        Place(-8, 5);
        Play.Run("hold Vertical", "frames 30", "release Vertical");
        // 50 plus the pickup's 25 gives 75, and the pickup's visual is hidden until it respawns.
        Assert.Equal(75, P.Health);
        Assert.False(GameObject.Find("HealthPickup/Visual"));
        Place(8, 5);
        Play.Run("hold Vertical", "frames 30", "release Vertical", "frames 2");
        Assert.Equal(114, P.Armor);
        // Armor drains from 114 to 112 over the next 240 frames, and within 400 frames more the
        // health pickup is back.
        Play.Run("frames 240");
        Assert.Equal(112, P.Armor);
        Play.Run("frames 400");
        Assert.True(GameObject.Find("HealthPickup/Visual"));
    }

    /// <summary>Fire1 held at the named crate, facing it from the spawn, until its health is at most the given.</summary>
    internal static void ShootAt(string name, int health)
    {
        Target t = T(name);
        // Aims from the player at a point one unit below the crate.
        P.transform.rotation = Quaternion.LookRotation(t.transform.position - P.transform.position - Vector3.up);
        Play.Run("hold Fire1");
        while (t && t.Health > health) Play.Run("frames 1");
        Play.Run("release Fire1", "frames 1");
    }

    [Fact]
    public void ChainedKillsBankIntoTheScoreOnceTheChainEnds()
    {
        Enter("tap Horizontal");
        // Forming a chain with no kills banks nothing.
        ScoreManager.current.FormChain();
        Assert.Equal(0, ScoreManager.current.scoreBank);
        Wheel(1);
        // Crate (1) is left at 25 health, and 200 frames pass before the two kills that form the
        // chain.
        ShootAt("Crate (1)", 25);
        Play.Run("frames 200");
        ShootAt("Crate", 0);
        ShootAt("Crate (1)", 0);
        Assert.Equal("2 Chain!! (+20)", ScoreManager.current.comboNameText.text);
        Assert.Equal(25, ScoreManager.current.scoreBank);
        // 900 frames end the chain. The bank of 25 moves into the score, and the text drops to
        // Ok!.
        Play.Run("frames 900");
        Assert.Equal((25, 0), (ScoreManager.current.currentScore, ScoreManager.current.scoreBank));
        Assert.Equal("Ok!", ScoreManager.current.comboNameText.text);
        ScoreManager.current.FormTrick("Cyclone", 1, 0.05f);
        ScoreManager.current.FormTrick("LazerSprint", 2, 0.08f);
        // The trick values 1 and 2 add up to a bank of 3.
        Assert.Equal(3, ScoreManager.current.scoreBank);
    }

    [Fact]
    public void HudShowsMetersKarmaNotorietyAndFacesAndShakesTheWeaponIcon()
    {
        Enter("tap Horizontal");
        Wheel(1);
        CharacterUI ui = CharacterUI.current;
        // The shake strength is 3, and the icon's rest position is saved so the test can check the
        // shake ends there.
        Assert.Equal(3, ui.m_UIShake);
        Vector2 iconPlace = ui.m_UIOrigin;
        Assert.Equal("icon_Blaster", ui.WeaponIcon.sprite.name);
        Play.Run("hold Fire1", "frames 60");
        Assert.Equal("mat_face_angry_Telrilin", P.playerModel.transform.Find("Base/Torso/Face").GetComponent<Renderer>().material.name);
        Play.Run("release Fire1", "frames 20");
        Assert.Equal("karma_1", ui.SukiHead.sprite.name);
        Assert.True(ui.expFillMeter.fillAmount > 0);
        Assert.NotEqual(0, ui.karmaSwirls[0].localEulerAngles.z);
        // Notoriety 10 fills the first star, and the hazard visit lowers the health meter below
        // full.
        P.Notoriety = 10;
        Place(-20, 0);
        Play.Run("frames 20");
        Assert.Equal("star_filled", ui.notoStars[0].sprite.name);
        Assert.True(ui.healthMeter.fillAmount < 1);
        // Switching to slot 0 and back shakes the weapon icon, which is at rest again 30 frames
        // later.
        Wheel(0);
        Wheel(1);
        Play.Run("frames 30");
        Assert.Equal(iconPlace, ui.WeaponIcon.rectTransform.anchoredPosition);
    }

    [Fact]
    public void CancelPausesAndResumes()
    {
        Enter();
        Play.Run("tap Cancel");
        Assert.Equal(0, Time.timeScale);
        // The keyboard control sheet shows rather than the joypad one, because joypad mode is off
        // after boot.
        Assert.True(Cursor.visible && GameObject.Find("Ctrl_Keyboard") && !GameObject.Find("Ctrl_Joypad"));
        Play.Run("tap Cancel");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void CameraFollowsOrbitsFocusesAndIsPulledInFrontOfAWall()
    {
        Enter();
        CameraFollowTELRILIN rig = CameraFollowTELRILIN.current;
        // 30 frames of Mouse Y at 5 are expected to stop rotX at 80, while Mouse X at 1 turns rotY
        // past 50.
        Play.Run("axis \"Mouse X\" 1", "axis \"Mouse Y\" 5", "frames 30", "axis \"Mouse X\" 0", "axis \"Mouse Y\" 0");
        Assert.True(rig.rotY > 50);
        Assert.Equal(80, rig.rotX);
        Play.Run("hold Fire2", "frames 2");
        Assert.True(rig.isFocused && rig.UI_TargetReticle.GetComponent<Renderer>().enabled);
        Play.Run("release Fire2", "axis \"Mouse X\" -1", "axis \"Mouse Y\" -5", "frames 30", "axis \"Mouse X\" 0", "axis \"Mouse Y\" 0");
        // Zeroing the angles puts the camera straight behind the player before the wall checks.
        rig.rotX = rig.rotY = 0;
        // At z -28 the camera is pulled in to a local z above -10; back at the origin it returns
        // beyond -14.
        Place(0, -28);
        Play.Run("frames 90");
        Assert.Equal(P.transform.position.z, rig.transform.position.z, 1);
        Assert.True(rig.CameraObj.transform.localPosition.z > -10);
        Place(0, 0);
        Play.Run("frames 90");
        Assert.True(rig.CameraObj.transform.localPosition.z < -14);
    }

    [Fact]
    public void SessionTracksPlayInTurnAndFootstepsSoundAtTheRunClipsRate()
    {
        Enter();
        // 90 frames of running are 1.5 s, so steps 0.4 s apart give three or four; the 3 to 6
        // range leaves slack.
        Play.Run("hold Vertical", "frames 90", "release Vertical", "frames 90");
        float[] steps = AudioSource.log.Where(c => c.clip == "footstep_Telrilin").Select(c => c.time).ToArray();
        Assert.InRange(steps.Length, 3, 6);
        Assert.All(steps.Zip(steps.Skip(1)), s => Assert.Equal(0.4f, s.Second - s.First, 2));
        Assert.True(Played("sfx_hoverboardRustle"));
        // The rustle clip is logged, but no AudioManager source is still playing it.
        Assert.DoesNotContain(GameObject.Find("AudioManager").GetComponentsInChildren<AudioSource>(), s => s.clip && s.clip.name == "sfx_hoverboardRustle" && s.isPlaying);
        // Setting the flag directly starts session music, and music_session_2 follows within 185
        // more frames.
        GameManager.instance.gameSessionStarted = true;
        Play.Run("frames 2");
        Assert.True(Played("music_session_1") && !Played("music_session_2"));
        Play.Run("frames 185");
        Assert.True(Played("music_session_2"));
    }
}
