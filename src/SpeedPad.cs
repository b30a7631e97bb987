/*
 * Any collider that enters spawns BurstTrigger parented to it, destroyed after six seconds. A
 * Player-tagged collider that stays inside gets SpeedBoost(BoostPower) on every physics step.
 */
using UnityEngine;

public class SpeedPad : MonoBehaviour
{
    [Header("Effects")]
    public GameObject BurstTrigger;
    public AudioClip TriggerClip;
    public AudioClip TriggerExit;

    [Range(1, 200)]
    public int BoostPower = 50;

    private void OnTriggerEnter(Collider other)
    {
        if (BurstTrigger)
        {
            Destroy(Instantiate(BurstTrigger, other.transform.position, Quaternion.identity, other.transform), 6f);
        }

    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Player>().SpeedBoost(BoostPower);
        }
    }
}
