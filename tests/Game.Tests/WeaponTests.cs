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
        Enter("tap Horizontal");
        Wheel(1);
        WeaponSpecs blaster = P.playerWep.weapons[1];
        Play.Run("hold Fire1", "frames 80", "release Fire1");
        Assert.True(T("Crate").Health < 40 && blaster.WeaponExp > 0);
        Assert.NotEqual(0, Camera.main.transform.localPosition.x);
        Assert.InRange(Camera.main.transform.localPosition.x, -1.25f, 1.25f);
        Assert.True(blaster.isOverheating && Played("sfx_wepOverheat"));
        Assert.Equal(new Color(1, 0, 0, 1), blaster.weaponMaterial.GetColor("_EmissionColor"));
        Wheel(0);
        Play.Run("frames 240");
        Assert.False(blaster.isOverheating);
        Assert.NotEqual(WeaponInventory.current.overheatedSlot, WeaponInventory.current.wepSlots[1].color);
        Wheel(1);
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
        Assert.Equal(37, P.playerWep.lineRend.GetPosition(1).z, 0);
    }

    [Fact]
    public void WheelStopsTimeAndSwitchesModelIconAndHoldOnRelease()
    {
        Enter();
        Play.Run("hold WeaponSwitch", "axis WepInv_MouseX 1", "axis WepInv_MouseY 3", "frames 20");
        Assert.Equal(0, Time.timeScale);
        Assert.True(WeaponInventory.current.wepInvCanvas.activeSelf);
        Assert.Equal(5, Camera.main.GetComponent<Scr_QualityCrush>().colorResolution);
        Play.Run("release WeaponSwitch", "frames 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, P.playerWep.currentWeapon);
        Assert.True(GameObject.Find("Weapon_Bat").activeSelf && P.playerMeleeWep.enabled);
        Assert.Equal("icon_Bat", CharacterUI.current.WeaponIcoSprite.name);
        Assert.Equal(2, P.playerVis.playerAnim.GetInteger("ArmHold"));
        Assert.Single(AudioSource.log, c => c.clip == "equip_Bat");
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
        Assert.Contains(T("Crate"), GameObject.Find("Weapon_Bat").GetComponent<WickWeapon>().targets);
        Play.Run("hold Fire1", "frames 100", "release Fire1", "frames 2");
        Assert.True(Played("sfx_bat_fullCharge"));
        Play.Run("tap Fire1");
        Assert.True(Played("sfx_homerun") && Played("curseHit_1"));
    }

    [Fact]
    public void FistsComboPunchPunchKickWithinTheWindow()
    {
        Enter();
        Place(0, 31);
        Play.Run("tap Fire1", "frames 3");
        Assert.Equal(0, P.playerFists.currentAttack);
        Assert.Single(AudioSource.log, c => c.clip == "sfx_punchSFX");
        Play.Run("tap Fire1", "frames 3");
        Assert.Equal(1, P.playerFists.currentAttack);
        Play.Run("tap Fire1");
        Assert.True(Played("sfx_kickSFX") && Played("sfx_punchSFX"));
        Assert.True(T("Crate").Health < 40);
        Play.Run("frames 60", "tap Fire1");
        Assert.Equal(0, P.playerFists.currentAttack);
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
        Assert.Single(seeker.targets);
        Assert.Equal(T("Crate").transform.position, seeker.lockons[0].transform.position);
        Play.Run("release Fire1", "frames 90");
        Assert.True(T("Crate").Health <= 30);
        Assert.Empty(seeker.lockons);
    }

    [Fact]
    public void PooledBulletDamagesATargetOnceGivesKarmaAndBlasterShotsFallAndBounce()
    {
        Enter();
        GameObject bullet = ObjectPool.Spawn("Bullet_Blaster", new Vector3(0, 2, 30), Quaternion.identity);
        bullet.GetComponent<Rigidbody>().AddForce(0, 0, 100, ForceMode.VelocityChange);
        Rigidbody ball = ObjectPool.Spawn("Bullet_Blaster", new Vector3(20, 5, 0), Quaternion.identity).GetComponent<Rigidbody>();
        Play.Run("frames 30");
        Assert.InRange(T("Crate").Health, 31, 35);
        Assert.Equal(5, P.currentKarma);
        Assert.False(bullet.activeSelf);
        Assert.True(ball.velocity.y > 5);
    }

    [Fact]
    public void EnemyBoltHitsThePlayerAndExplosionsPushTargets()
    {
        Enter();
        GameObject bolt = ObjectPool.Spawn("EnemyBolt", new Vector3(0, 3, 15), Quaternion.identity);
        Play.Run("frames 30");
        Assert.True(P.Armor < 15 && !bolt.activeSelf);
        GameObject effect = ObjectPool.current.objectLists[5].Single(g => g.activeSelf);
        Play.Run("frames 30");
        Assert.False(effect.activeSelf);
        Target gotchem = T("Gotchem");
        ObjectPool.Spawn("Explosion", gotchem.transform.position + new Vector3(0, -1, -3), Quaternion.identity);
        Play.Run("frames 3");
        Assert.True(gotchem.transform.position.z > 115.2f && gotchem.transform.position.y > 2.5f);
    }
}
