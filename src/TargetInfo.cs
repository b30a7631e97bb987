/*
 * Holds one target type's settings as a shared asset created from the Assets menu. Target reads it
 * in Awake and copies its stats into its own fields in Start. Other fields, such as sounds, blood
 * and death options, are read live during play.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Target", menuName = "ScriptableObjects/Target", order = 1)]
public class TargetInfo : ScriptableObject
{
    [Header("Target Info")]
    public string TargetName;
    [TextArea]
    public string TargetDescription;
    public bool ignoreCamCollision;
    [Header("Audio")]
    public AudioClip sighted;
    public AudioClip footStep;
    public AudioClip thud;
    public AudioClip DeathSound;
    /// <summary>
    /// One clip is picked at random for each hurt sound, and an empty array plays none.
    /// </summary>
    public AudioClip[] HurtSound;
    [Header("Blood FX")]
    public Material bloodSprite;
    [Tooltip("Generally used for destructibles.")]
    public bool SinkOnDeath;
    public GameObject DeathExplosion;
    [Tooltip("If left null, use the target's material if the target model is tied to the parent component.")]
    public Material deathMaterial;
    public float bloodDuration=0.9f;
    public float bloodSpriteSize=1.5f;
    /// <summary>
    /// Used as the uniform scale of the blood emission sphere.
    /// </summary>
    public float bloodRadiusScale=15.5f;
    public float bloodStartSpeed=6f;
    public float bloodSimulationSpeed=2.3f;
    public float bloodGravity=2.4f;
    public float bloodEmissionRate=60;
    public bool applyNavMeshObstacle = true;
    [Header("Shake FX")]
    [Tooltip("If > 0, the object shake component will be applied to the NPC.")]
    public float shakeIntensity=0.05f;
    [Tooltip("How hard will the NPC shake while dying? Typical use for destructibles.")]
    public float deathIntensity = 0.08f;
    [Header("Attributes")]
    public bool isInvulnerable;
    public bool FacePlayerOnHurt;
    [Range(0,5)]
    public int Notoriety;
    [Header("Death Visuals")]
    public bool disableColliderOnDeath =true;
    /// <summary>
    /// Seconds from the first death frame until the object is destroyed.
    /// </summary>
    public float DestroyDelay=0.1f;
    [Header("Hazard/Damage Attributes")]
    public int damage=0;
    [Tooltip("Hurt player on touch no matter what. Typical for spikes or lava, for example.")]
    public bool isHazard;
    public Player.KnockbackTypes knockbackFlag;
    public bool piercesArmor;
    [Header("Gravity")]
    public bool hasGravity=true;
    public bool recievesForce=true;
    /// <summary>
    /// Multiplies Target.globalGravity, so the default gives -357.15 units per second squared.
    /// </summary>
    public float GravityScale=15f;
    [Header("Stats")]
    [Tooltip("How strong is this target?")]
    [Range(1, 3)]
    public int level = 1;
    /// <summary>
    /// Copied into Target.Health at Start, so damage never lowers this value.
    /// </summary>
    public int Health=50;
    public float onHurtExperience=1;
    public float onDeathExperience=5f;
    public float Karma=0.5f;
}
