/*
 * Four xUnit facts each enter the first stage through the StageTests helpers and drive it with
 * Play.Run scripts of held or released inputs and frame counts. Each then asserts on the enemies'
 * fields, materials and animator flags, on the clips counted in AudioSource.log, and on the
 * player's values.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static StageTests;

/// <summary>Targets and enemies in the first stage: the crate's death, shooter, gotchem and turret.</summary>
public class EnemyTests
{
    [Fact]
    public void CrateCracksCrumblesThenDiesWithChainKarmaSinkingAndRemoval()
    {
        Enter("tap Horizontal");
        Wheel(1);
        Target crate = T("Crate");
        Renderer rend = crate.GetComponent<Renderer>();
        Play.Run("hold Fire1");
        while (crate.Health > 25) Play.Run("frames 1");
        // The damaged material is checked one frame after the health has fallen to 25 or less.
        Play.Run("frames 1");
        Assert.Equal("mat_crate_damaged", rend.material.name);
        while (crate.Health > 0) Play.Run("frames 1");
        Play.Run("release Fire1", "frames 1");
        Assert.Equal("mat_crate_rubble", rend.material.name);
        Assert.Equal("1 Hit! (+5)", ScoreManager.current.comboNameText.text);
        Assert.True(Played("death_Crate") && Played("sfx_destructible_dmg"));
        Assert.False(crate.targetCollider.enabled);
        Assert.True(crate.transform.position.y < 2);
        Assert.Contains(ObjectPool.current.objectLists[6], g => g.activeSelf);
        Play.Run("frames 60");
        // Unity's Object bool conversion gives false once the crate is destroyed, so 60 frames
        // after its death it must be gone.
        Assert.False(crate);
    }

    [Fact]
    public void ShooterSpotsThePlayerAndFiresBurstsAgainAfterLosingSight()
    {
        Enter();
        Place(-30, 75);
        Play.Run("frames 150");
        ShooterBehavior shooter = GameObject.Find("Shooter").GetComponent<ShooterBehavior>();
        Assert.True(shooter.targetMov.detectedPlayer);
        Assert.True(Played("sighted_Shooter") && Played("shooter_fire"));
        Assert.True(P.Armor < 15);
        Place(-30, -60);
        Play.Run("frames 60");
        Assert.False(shooter.targetMov.detectedPlayer);
        // The shots counted before the player comes back into view give the baseline that the
        // count after the next 180 frames must exceed.
        int shots = AudioSource.log.Count(c => c.clip == "shooter_fire");
        Place(-30, 75);
        Play.Run("frames 180");
        Assert.True(AudioSource.log.Count(c => c.clip == "shooter_fire") > shots);
        Target bare = Object.Instantiate(T("Shooter"), new Vector3(-30, 2, 200), Quaternion.identity);
        // A copy at z 200 whose targetAnim is null must still not detect the player within 30
        // frames.
        bare.targetAnim = null;
        Play.Run("frames 30");
        Assert.False(bare.GetComponent<ShooterBehavior>().targetMov.detectedPlayer);
    }

    [Fact]
    public void GotchemChasesLungesWithSparksAndHurtsOnContactThrowingThePlayerUpAndBack()
    {
        Enter();
        Place(30, 100);
        Play.Run("frames 120");
        Assert.True(T("Gotchem").transform.position.z < 113);
        Assert.True(Played("gotchem_charge") && Played("gotchem_lunge"));
        Assert.True(P.Health < 99);
        Assert.True(P.transform.position.y > 50 && P.playerRB.velocity.z < 0);
    }

    [Fact]
    public void TurretWakesWithNotorietyChargesFiresThenResetsAndSleeps()
    {
        Enter();
        TurretBehavior turret = GameObject.Find("Turret").GetComponent<TurretBehavior>();
        Place(20, 50);
        Play.Run("frames 10");
        Assert.False(turret.isLockedOn);
        Assert.NotEqual(0, turret.GetComponent<Target>().TargetModel.transform.eulerAngles.y);
        // The turret stayed unlocked for 10 frames at this same spot, so the lock-on that follows
        // can only come from raising Notoriety.
        P.Notoriety = 2;
        Play.Run("frames 10");
        Assert.True(turret.isLockedOn && turret.turretAnim.GetBool("isCharging"));
        Play.Run("frames 90");
        Assert.True(Played("turret_fire"));
        Place(-90, -30);
        Play.Run("frames 10");
        Assert.False(turret.isLockedOn);
        Play.Run("frames 320");
        Assert.True(turret.isDisabled);
    }
}
