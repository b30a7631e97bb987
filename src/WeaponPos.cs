/*
 * Makes its GameObject the visible model of its WeaponSpecs slot. Each frame it keeps the model on
 * the player's gun transform, rotated by RotAdjust, and hides it once the player dies.
 */
using UnityEngine;

public class WeaponPos : MonoBehaviour
{

    [Header("WeaponType")]
    public WeaponSpecs weaponSpecs;

    [Header("Transform Position")]
    public Vector3 RotAdjust;

    Transform Gun;

    Player playerInf;
    PlayerVisual playerVis;

    void Awake()
    {
        // Registers this object so Weapon.WeaponSwitch can show and hide it.
        weaponSpecs.weaponObject = gameObject;
    }

    void Start()
    {
        playerInf = Player.current;
        playerVis = playerInf.playerVis;
        Gun = playerVis.Gun;
    }
    // Update is called once per frame
    void Update()
    {
        if(playerInf.isDead) {
            gameObject.SetActive(false);
        }
        transform.position = Gun.position;
        transform.rotation = Gun.rotation*Quaternion.Euler(RotAdjust);
    }
}
