/*
 * Asset of per-projectile settings read by Bullet: impact and lifetime behaviour, custom gravity,
 * push forces, bounce and the damage range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BulletType", menuName = "ScriptableObjects/BulletType", order = 1)]
public class BulletType : ScriptableObject
{
    [Header("Objects")] //Put any objects that should be spawned.

    public GameObject Explosion;
    [Header("Audio")]

    public AudioClip Impact;
    public AudioClip Destroyed;
    [Header("Attributes")]

    public bool DestroyOnImpact = true;
    public bool DestroyOnAnyImpact;
    public bool ExplodeOnImpact;
    public bool ExplodeAfterDeath;
    public bool DisableColliderOnHit;
    public bool NeverDies;

    [Header("Gravity")]

    public bool hasGravity = true;
    public float GravityScale = 1f;

    [Header("Force")]

    public bool sendsForce;
    public float Force = 15f;
    public float UpwardsForce = 20f;
    /// <summary>
    /// Values above 1 add speed on a bounce, so 2 turns a downward -10 into +20.
    /// </summary>
    [Range(0f, 2.5f)]
    public float BounceRate;

    [Header("Stats")]

    [Range(1, 3)]
    public int Level = 1;
    [Range(1, 999)]
    public int MinDamage = 2;
    [Range(1, 999)]
    public int MaxDamage = 5;
    /// <summary>
    /// Seconds a bullet lives unless NeverDies is set. Copied into Bullet.lifetime on each
    /// activation.
    /// </summary>
    [Range(0.1f, 100f)]
    public float ProjectileLife = 1f;
}
