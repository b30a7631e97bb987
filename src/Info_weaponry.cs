/*
 * Builds the player's weapon models at start. It copies the weapon list from GameManager's weapon
 * bank and instantiates each type's model under Parent. It then fills that model's
 * WeaponPos.weaponSpecs with the type, object, material, gun end and muzzle flashes. The instances
 * are kept in InstantiatedWeapons, all left inactive, and Parent is first moved under the player
 * so they travel with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Info_weaponry : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake.
    /// </summary>
    public static Info_weaponry current;

    [Header("Loaded Weapons")]

    public WeaponType[] Weapons;
    private WeaponType CurrentWepInf;
    public Transform Parent;

    public List<GameObject> InstantiatedWeapons = new List<GameObject>();

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        Parent.SetParent(Player.current.transform);
        Weapons = GameManager.instance.weaponPrefs.WeaponsBank.ToArray();
        InitWeaponryInfo();
    }

    void InitWeaponryInfo()
    {
        if(Weapons.Length > -1)
        {
            foreach(WeaponType Wep in Weapons)
            {
                CurrentWepInf = Wep;

                //Move every instantiated object inside a list for later public scope access.
                if(CurrentWepInf.WeaponObject)
                {
                   
                    GameObject weaponObjInitia = Instantiate(CurrentWepInf.WeaponObject, transform.position, Quaternion.identity, Parent);
                    var weaponComponent = weaponObjInitia.GetComponent<WeaponPos>();

                    weaponComponent.weaponSpecs.weaponInf = CurrentWepInf;
                    weaponComponent.weaponSpecs.weaponObject = weaponComponent.gameObject;
                    weaponComponent.weaponSpecs.weaponMaterial = weaponComponent.GetComponent<MeshRenderer>().material;
                    weaponComponent.weaponSpecs.GunEnd = weaponObjInitia.gameObject.transform.Find("gunEnd");
                    // The model needs children at gunEnd/muzzle_lv1 to lv3, each with a
                    // ParticleSystem, and muzzleFlashes needs at least three slots.
                    weaponComponent.weaponSpecs.muzzleFlashes[0] = weaponObjInitia.gameObject.transform.Find("gunEnd/muzzle_lv1").GetComponent<ParticleSystem>();
                    weaponComponent.weaponSpecs.muzzleFlashes[1] = weaponObjInitia.gameObject.transform.Find("gunEnd/muzzle_lv2").GetComponent<ParticleSystem>();
                    weaponComponent.weaponSpecs.muzzleFlashes[2] = weaponObjInitia.gameObject.transform.Find("gunEnd/muzzle_lv3").GetComponent<ParticleSystem>();

                    // Renaming to the prefab's name drops the suffix Unity adds to clones.
                    weaponObjInitia.name = CurrentWepInf.WeaponObject.name;
                    InstantiatedWeapons.Add(weaponObjInitia);
                }
            }
        }

        foreach (GameObject wepObj in InstantiatedWeapons)
        {
            wepObj.SetActive(false);
        }
    }
}
