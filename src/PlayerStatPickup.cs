using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grants health and armor while the player stays inside the trigger; the visible model doubles as
/// the "available" flag.
/// </summary>
public class PlayerStatPickup : MonoBehaviour
{

    [Header("Player Info")]
    Player playerInf;

    [Header("Pickup Visuals")]
    public GameObject pickUpVisual;
    public Animator pickupAnim;

    [Header("Pickup Audio")]
    public AudioClip pickupSFX;

    [Header("Pickup Attributes")]
    public int health;
    public int armor;

    public bool canRespawn;
    public float respawnTime;
    bool isRespawning;

    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (pickUpVisual.activeInHierarchy)
            {
                ObjectPool.PlaySound(pickupSFX,2.5f);
                
                // Health is only added while below max, and the addition is capped, so 90/100 plus
                // 25 gives 100.
                if (playerInf.Health < playerInf.maxHealth)
                {
                    playerInf.Health = Mathf.Min(playerInf.Health + health, playerInf.maxHealth);
                }
                playerInf.Armor += armor;

                // Hiding the visual stops this branch from running again on the next OnTriggerStay
                // frame.
                pickUpVisual.SetActive(false);
                pickupAnim.SetTrigger("onPickup");
                GameObject go = Instantiate(Resources.Load<GameObject>("resource_textMesh/3DtextDisp"), transform.position, Quaternion.identity);

                if (armor != 0)
                    go.GetComponent<TextMesh>().text = "ARMOR + " + armor.ToString();
                // Runs after the armor text, so a pickup granting both shows the health line under it.
                if (health != 0)
                    go.GetComponent<TextMesh>().text = (armor != 0 ? go.GetComponent<TextMesh>().text + "\n" : "") + "HEALTH + " + health.ToString();

                Destroy(go, 2);
                // isRespawning stops a second timer from being queued while one is pending.
                if (canRespawn && !isRespawning)
                {
                    StartCoroutine("RespawnArmor", respawnTime);
                    isRespawning = true;
                }
            }
        }
    }

    //respawns pickup after time set
    IEnumerator RespawnArmor(float time)
    {
        yield return new WaitForSeconds(time);
        pickUpVisual.SetActive(true);
        pickupAnim.SetTrigger("onRespawn");
        isRespawning = false;
    }
}
