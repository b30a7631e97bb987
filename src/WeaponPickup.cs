/*
 * A pickup in the world that gives its WeaponSpecs to the player on contact. PickupInit can take
 * the specs from the matching WeaponPos among Info_weaponry's instantiated weapons. A summoned
 * pickup adds an ExpShard aimed at the player after 0.5 s. When the player touches it, it adds the
 * weapon, shows the weapon's name above the player and plays sounds, then destroys itself unless
 * Respawn is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponPickup : MonoBehaviour
{

    [Header("Weapon Info")]
    public WeaponSpecs setWeaponSpecs;
    public Rigidbody pickupRB;
    Transform playerTarget;
    public bool enableVac;

    public bool isSummoned;

    public GameObject spawnEffect;

    [Header("Visual Params")]
    public Vector3 RotAdjust = new Vector3(-90,0,0);

    public bool Respawn;

    public bool PlayMusicOnPickup;
    bool startMusic;

    // Start is called before the first frame update
    void Start()
    {
        playerTarget = Player.current.transform;

        if(isSummoned) {
            StartCoroutine("VacuumInit");
        }
    }

    public void PickupInit(WeaponType weaponSet) {
        for (int i = 0; i < Info_weaponry.current.InstantiatedWeapons.Count; i++) {
            GameObject weapon = Info_weaponry.current.InstantiatedWeapons[i];

            // If several match, the last one wins; if none match, setWeaponSpecs stays as it was.
            // The specs object is shared, not copied.
            if(weapon.GetComponent<WeaponPos>().weaponSpecs.weaponInf == weaponSet) {
                setWeaponSpecs = weapon.GetComponent<WeaponPos>().weaponSpecs;
            }
        }
    }

    IEnumerator VacuumInit() {
        yield return new WaitForSeconds(0.5f);
        VacuumToPlayer();
    }

    public void VacuumToPlayer() {
        gameObject.AddComponent<ExpShard>().baseTarget = playerTarget;
    }

    void OnTriggerEnter(Collider other) {
        // Gain new weapon
        if(other.gameObject.CompareTag("Player")) {
            // The spawn effect is detached and its particles made fast and heavy, so it can
            // outlive the pickup.
            var main = spawnEffect.GetComponent<ParticleSystem>().main;
            main.gravityModifier = 5f;
            main.startSpeed = 45;
            spawnEffect.transform.parent = null;

            // Weapon.GetWeapon ignores this when the player already has five slots.
            other.gameObject.GetComponent<Weapon>().GetWeapon(setWeaponSpecs);



            Vector3 disposition = new Vector3(0,3,0);
            GameObject WepPickupInfo = (GameObject)Instantiate(Resources.Load("resource_textMesh/3DtextDisp"), other.transform.position+disposition, Quaternion.identity, other.transform);

            WepPickupInfo.GetComponent<TextMesh>().text = "+" + setWeaponSpecs.weaponInf.WeaponName;
            Destroy(WepPickupInfo,1.5f);
            AudioManager.instance.Stop("wep_pickup");
            AudioManager.instance.Play("summonCollide");
            AudioManager.instance.Play("wep_pickup");

            if(!Respawn) {
                Destroy(gameObject);
            }
        }else {
            // Any other collider pops the pickup upward at 5 units per second.
            pickupRB.velocity = (new Vector3(0,5,0));
        }
    }

    private void OnDrawGizmos() {
        // Debugging Gizmo
        Gizmos.DrawWireCube(transform.position, new Vector3(10,10,10));
        Gizmos.DrawIcon(transform.position, "weaponspawner_ico.png");
    }

}
