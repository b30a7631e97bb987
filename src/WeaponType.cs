/*
 * Describes one weapon as a shared asset: identity, visuals, audio and combat values. Most combat
 * values are held in three-entry arrays with one value per slot.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "WeaponType_Untitled", menuName = "ScriptableObjects/WeaponType", order = 1)]
public class WeaponType : ScriptableObject
{
    [Header("Weapon Info")]
    public string WeaponName;
    public Material weaponMaterial;
    public GameObject WeaponObject;
    public GameObject WorldModel;
    public bool isMeleeWeapon;
    public bool UniqueBehavior;
    public bool startLocked;
    [TextArea]
    public string WeaponDescription;
    [Header("Weapon Animations")]
    public bool gunCockAnim;
    [Header("Misc. Visuals")]
    public int povZoom;
    public bool screenShake;
    /// <summary>
    /// Field initializers only seed new assets, and values saved in an asset replace them.
    /// </summary>
    public float[] gunCockTime = new float[]{0f, 0f, 0f};
    [Header("0 - Unarmed // 1 - Gun // 2 - MeleeWeapon")]
    [Range(0, 2)]
    public int HoldType=1;
    [Header("UI")]
    public Sprite WeaponIcon;
    [Header("Audio")]
    public AudioClip Equip;
    /// <summary>
    /// Starts as three null entries until clips are assigned in the asset.
    /// </summary>
    public AudioClip[] ShootSounds = new AudioClip[]{null,null,null};
    [Header("Weapon Attributes")]
    public bool isAutomatic=true;
    [Tooltip("> 0 will apply overheating for the weapon.")]
    public float maxEnergy=100;
    [Tooltip("How much power does this weapon use to shoot? Will only work if the maxEnergy is > 0.")]
    public float[] energyPower = new float[]{0.5f, 1f, 1.5f};
    public float[] energyCooldown = new float[]{0.5f, 1f, 1.5f};
    public bool isRaycast;
    [Range(0f, 5000f)]
    public float SpreadRate;
    /// <summary>
    /// The defaults fall across the slots: 3, 2, then 1.
    /// </summary>
    public float[] FireRate = new float[]{3f, 2f, 1};
    [Header("Experience / Levels")]
    public float[] MaxValues = new float[]{99f, 199f, 299f};
    public Vector3[] Recoil = new Vector3[]{Vector3.zero,Vector3.zero,Vector3.zero};
    [Header("Projectile Attributes")]
    public float ProjectileForce=12000;
    public bool FollowMomentum=true;
    public GameObject[] Projectiles = new GameObject[]{null,null,null};
    public Vector3[] shootVelocity=new Vector3[]{Vector3.zero,Vector3.zero,Vector3.zero};
    [Header("RayCast Attributes")]
    public bool displayLineRenderer;
    /// <summary>
    /// new Color[3] starts as three black colours with alpha zero.
    /// </summary>
    public Color[] lineRendColor=new Color[3];
    public bool PiercingRayCast;
    public bool sendsForce;
     public float[] RayCastForce = new float[] {1000,2000,3000 };
     public float[] RayCastUpwardsForce = new float[] { 200,300,400 };
    /// <summary>
    /// Paired slot by slot with RayCastMaxDamage, giving default ranges of 5–10, 25–30 and 35–40.
    /// </summary>
    public int[] RayCastMinDamage = new int[]{5,25,35};
    public int[] RayCastMaxDamage = new int[]{10,30,40};
    public float[] RayCastWidth=new float[]{1f,2f,3f};
    /// <summary>
    /// Range, width and both force arrays rise with each slot, for example a range of 100, 200 and
    /// 300.
    /// </summary>
    public float[] RayCastRange = new float[]{100f,200f,300f};
}
