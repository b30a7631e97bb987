/*
 * Damages the player on every physics step they stay in this trigger, passing true as the third
 * RecieveDamage argument.
 */
using UnityEngine;

public class DamageField : MonoBehaviour
{
    public Player playerInf;

    public int damage;
    public Player.KnockbackTypes knockbackFlag;
    public float snare;

    private void Start()
    {
        playerInf = Player.current;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInf.RecieveDamage(damage, knockbackFlag, true);
        }
    }
}
