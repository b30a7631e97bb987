/*
 * Drives the first stage through scripted input to check each weapon end to end: the blaster, the
 * railgun, the weapon wheel, the bat, fists, the seeker, pooled bullets, an enemy bolt and
 * explosions. Each test starts with Enter and then passes Play.Run steps such as "hold Fire1",
 * "frames 80" and "release Fire1". The steps run in the given order, so an assert between two
 * calls sees the state after exactly those frames. Enter, Wheel, Place, T and Played come in
 * through the static using of StageTests. Between runs, tests edit live objects such as weapon
 * experience, bullet settings, target positions and player rotation to set up the next case.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static StageTests;

/// <summary>Weapons in the first stage: guns, the wheel, the bat, fists, the seeker and projectiles.</summary>
public class WeaponTests
{
    [Fact]
    public void BlasterShotsHurtTheCrateHeatUpOverheatRecoverAndLevelUp()
    {
        // One Horizontal tap is what separates this setup from the railgun test, which taps twice
        // and then finds the Railgun in slot 1.
        Enter("tap Horizontal");
        Wheel(1);
        WeaponSpecs blaster = P.playerWep.weapons[1];
        Play.Run("hold Fire1", "frames 80", "release Fire1");
        Assert.True(T("Crate").Health < 40 && blaster.WeaponExp > 0);
        Assert.NotEqual(0, Camera.main.transform.localPosition.x);
        // The camera offset must be non-zero yet stay within 1.25 units either way, so firing
        // shakes it without flinging it away.
        Assert.InRange(Camera.main.transform.localPosition.x, -1.25f, 1.25f);
        Assert.True(blaster.isOverheating && Played("sfx_wepOverheat"));
        Assert.Equal(new Color(1, 0, 0, 1), blaster.weaponMaterial.GetColor("_EmissionColor"));
        Wheel(0);
        Play.Run("frames 240");
        Assert.False(blaster.isOverheating);
        // Firing slot 0 after the 240 frames checks that the wheel switch took effect, and that
        // the recovered blaster's slot no longer shows the overheated color.
        Play.Run("hold Fire1", "frames 2", "release Fire1", "frames 30");
        Assert.True(Played("shoot_Fists_1"));
        Assert.NotEqual(WeaponInventory.current.overheatedSlot, WeaponInventory.current.wepSlots[1].color);
        Wheel(1);
        // Setting experience to 30 and firing for 80 frames must reach level 2, show a LEVEL UP!
        // text under the player and still overheat.
        blaster.WeaponExp = 30;
        Play.Run("hold Fire1", "frames 80");
        Assert.Equal(2, blaster.WeaponLvl);
        Assert.Contains(P.GetComponentsInChildren<TextMesh>(), t => t.text == "LEVEL UP!");
        Assert.True(blaster.isOverheating);
        Play.Run("release Fire1", "frames 240");
        Assert.False(blaster.isOverheating);
        Assert.True(Played("sfx_wepRecover"));
    }

    [Fact]
    public void RailgunRayPiercesToTheCrateAndDrawsItsBeam()
    {
        Enter("tap Horizontal", "tap Horizontal");
        Wheel(1);
        Assert.Equal("Railgun", P.playerWep.weapons[1].weaponInf.WeaponName);
        Play.Run("tap Fire1");
        Assert.True(T("Crate").Health <= 35);
        // With precision 0, the beam's end point only has to round to z = 37.
        Assert.Equal(37, P.playerWep.lineRend.GetPosition(1).z, 0);
        Play.Run("hold Fire1", "frames 10");
        // The tap and the 10-frame hold together must log the railgun clip exactly once, so
        // holding straight after a shot does not fire again.
        Assert.Single(AudioSource.log, c => c.clip == "shoot_Railgun_1");
    }

    [Fact]
    public void WheelStopsTimeAndSwitchesModelIconAndHoldOnRelease()
    {
        Enter();
        // Mouse axes (1, 3) held for 20 frames point the wheel at slot 1, which the release below
        // equips as the bat.
        Play.Run("hold WeaponSwitch", "axis WepInv_MouseX 1", "axis WepInv_MouseY 3", "frames 20");
        Assert.Equal(0, Time.timeScale);
        Assert.True(WeaponInventory.current.wepInvCanvas.activeSelf);
        // While the wheel is open, time is frozen, the canvas is shown and the camera's color
        // resolution drops to 5.
        Assert.Equal(5, Camera.main.GetComponent<Scr_QualityCrush>().colorResolution);
        Play.Run("release WeaponSwitch", "frames 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, P.playerWep.currentWeapon);
        Assert.True(GameObject.Find("Weapon_Bat").activeSelf && P.playerMeleeWep.enabled);
        Assert.Equal("icon_Bat", CharacterUI.current.WeaponIcoSprite.name);
        Assert.Equal(2, P.playerVis.playerAnim.GetInteger("ArmHold"));
        Assert.Single(AudioSource.log, c => c.clip == "equip_Bat");
        // A full right push on the left stick selects slot 0.
        Play.Run("axis WepInv_MouseX 0", "axis WepInv_MouseY 0", "frames 10", "tap F1", "hold WeaponSwitch", "axis \"Joy_LStick Horizontal\" 1", "frames 20", "release WeaponSwitch", "frames 10");
        Assert.Equal(0, P.playerWep.currentWeapon);
        // Stick (0.31, 0.95) has length near 1 (0.0961 + 0.9025 ≈ 1.0). Zeroing the stick five
        // frames before release checks that the last aimed slot is kept.
        Play.Run("hold WeaponSwitch", "axis \"Joy_LStick Horizontal\" 0.31", "axis \"Joy_LStick Vertical\" 0.95", "frames 20", "axis \"Joy_LStick Horizontal\" 0", "axis \"Joy_LStick Vertical\" 0", "frames 5", "release WeaponSwitch", "frames 10");
        Assert.Equal(1, P.playerWep.currentWeapon);
    }

    [Fact]
    public void BatSwingHitsInFrontCursesAndAFullChargeHitsAHomerun()
    {
        Enter();
        Wheel(1);
        Place(0, 30);
        Play.Run("frames 2");
        Play.Run("tap Fire1");
        Assert.True(T("Crate").Health < 40);
        // The struck crate must end up in the bat's WickWeapon target list as well as lose health.
        Assert.Contains(T("Crate"), GameObject.Find("Weapon_Bat").GetComponent<WickWeapon>().targets);
        // Holding for 100 frames reaches full charge, and the next tap must play both the homerun
        // and the curse-hit sounds.
        Play.Run("hold Fire1", "frames 100", "release Fire1", "frames 2");
        Assert.True(Played("sfx_bat_fullCharge"));
        Play.Run("tap Fire1");
        Assert.True(Played("sfx_homerun") && Played("curseHit_1"));
        Place(12, 65);
        // Turning the player 180 degrees at the second crate checks that the swing hits whichever
        // way the player faces.
        P.transform.rotation = Quaternion.Euler(0, 180, 0);
        Play.Run("frames 2", "tap Fire1");
        Assert.True(T("Crate (1)").Health < 40);
    }

    [Fact]
    public void FistsComboPunchPunchKickWithinTheWindow()
    {
        Enter();
        Place(0, 31);
        Play.Run("tap Fire1", "frames 3");
        // Three frames after a tap the combo index is 0, and one more tap inside the window moves
        // it to 1.
        Assert.Equal(0, P.playerFists.currentAttack);
        Assert.Single(AudioSource.log, c => c.clip == "sfx_punchSFX");
        Play.Run("tap Fire1", "frames 3");
        Assert.Equal(1, P.playerFists.currentAttack);
        Play.Run("tap Fire1");
        Assert.True(Played("sfx_kickSFX") && Played("sfx_punchSFX"));
        Assert.True(T("Crate").Health < 40);
        // After a 60-frame pause the combo has lapsed, so the next tap starts again at attack 0.
        Play.Run("frames 60", "tap Fire1");
        Assert.Equal(0, P.playerFists.currentAttack);
        Place(12, 63);
        P.transform.rotation = Quaternion.Euler(0, 180, 0);
        Play.Run("frames 60", "tap Fire1", "frames 3");
        Assert.True(T("Crate (1)").Health < 40);
    }

    [Fact]
    public void SeekerLocksOnWhileHeldAndFiresHomingMissilesOnRelease()
    {
        Enter();
        Place(0, -10);
        Play.Run("frames 2");
        Wheel(2);
        Assert.Equal("Seeker", P.playerWep.weapons[2].weaponInf.WeaponName);
        Place(0, 0);
        Play.Run("hold Fire1", "frames 20");
        HomingSeeker seeker = GameObject.Find("Weapon_Seeker").GetComponent<HomingSeeker>();
        // Twenty frames of holding lock exactly one target, with its lock-on marker placed on the
        // crate.
        Assert.Single(seeker.targets);
        Assert.Equal(T("Crate").transform.position, seeker.lockons[0].transform.position);
        Play.Run("release Fire1", "frames 90");
        Assert.True(T("Crate").Health <= 30);
        // After release and 90 frames, the missiles have hit the crate and every lock-on marker is
        // cleared.
        Assert.Empty(seeker.lockons);
    }

    [Fact]
    public void PooledBulletDamagesATargetOnceGivesKarmaAndBlasterShotsFallAndBounce()
    {
        Enter();
        GameObject bullet = ObjectPool.Spawn("Bullet_Blaster", new Vector3(0, 2, 30), Quaternion.identity);
        bullet.GetComponent<Rigidbody>().AddForce(0, 0, 100, ForceMode.VelocityChange);
        // This shot gets no force and falls from height 5. An upward speed above 5 after 30 frames
        // means it has bounced.
        Rigidbody ball = ObjectPool.Spawn("Bullet_Blaster", new Vector3(20, 5, 0), Quaternion.identity).GetComponent<Rigidbody>();
        Play.Run("frames 30");
        // One bullet fired at 100 units per second along +z from z = 30 should take 5 to 9 health
        // and give 5 karma, then leave the scene.
        Assert.InRange(T("Crate").Health, 31, 35);
        Assert.Equal(5, P.currentKarma);
        Assert.False(bullet.activeSelf);
        Assert.True(ball.velocity.y > 5);
        Rigidbody low = ObjectPool.Spawn("Bullet_Blaster", new Vector3(25, 2, 0), Quaternion.identity).GetComponent<Rigidbody>();
        low.AddForce(0, -2, 0, ForceMode.VelocityChange);
        Rigidbody tilted = ObjectPool.Spawn("Bullet_Blaster", new Vector3(-40, 20, 0), Quaternion.Euler(-45, 0, 0)).GetComponent<Rigidbody>();
        BulletType info = tilted.GetComponent<Bullet>().bulletInf;
        info.DestroyOnImpact = false;
        // With Crate (1) moved behind the crate at z = 50, the next shot is expected to raise
        // karma by 10, from 5 to 15.
        T("Crate (1)").transform.position = new Vector3(0, 2, 50);
        ObjectPool.Spawn("Bullet_Blaster", new Vector3(0, 2, 30), Quaternion.identity).GetComponent<Rigidbody>().AddForce(0, 0, 100, ForceMode.VelocityChange);
        Play.Run("frames 30");
        Assert.Equal(15, P.currentKarma);
        // The shot pitched by -45 degrees must by now be falling fast with almost no z speed.
        Assert.True(tilted.velocity.y < -5 && System.Math.Abs(tilted.velocity.z) < 0.1f);
        Assert.True(low.transform.position.y > 2.4f);
        info.ExplodeOnImpact = info.DestroyOnImpact = info.DestroyOnAnyImpact = true;
        info.Explosion = Assets.explosionPrefab;
        ObjectPool.Spawn("Bullet_Blaster", new Vector3(0, 2, 30), Quaternion.identity).GetComponent<Rigidbody>().AddForce(0, 0, 100, ForceMode.VelocityChange);
        Play.Run("frames 10");
        // With explosion settings on, one impact must leave exactly one active object in pool list
        // 3.
        Assert.Single(ObjectPool.current.objectLists[3], g => g.activeSelf);
    }

    [Fact]
    public void EnemyBoltHitsThePlayerAndExplosionsPushTargets()
    {
        Enter();
        GameObject bolt = ObjectPool.Spawn("EnemyBolt", new Vector3(0, 3, 15), Quaternion.identity);
        Play.Run("frames 30");
        Assert.True(P.Armor < 15 && !bolt.activeSelf);
        // The bolt's impact leaves exactly one active object in pool list 5, which must be
        // inactive again 30 frames later.
        GameObject effect = ObjectPool.current.objectLists[5].Single(g => g.activeSelf);
        Play.Run("frames 30");
        Assert.False(effect.activeSelf);
        Target gotchem = T("Gotchem");
        // The explosion is placed one unit below the target and three units toward -z, so the
        // asserts expect the target to be pushed up and toward +z.
        ObjectPool.Spawn("Explosion", gotchem.transform.position + new Vector3(0, -1, -3), Quaternion.identity);
        Play.Run("frames 3");
        Assert.True(gotchem.transform.position.z > 115.2f && gotchem.transform.position.y > 2.5f);
    }
}
