/*
 * Moves a projectile straight along its forward axis each frame. It aims 1.2 units above the
 * player when facePlayer is set, or along a gun's forward through SetLookRotation. On any trigger
 * contact it spawns an optional effect and returns itself to ObjectPool with a sound. It damages
 * the player only if the player is what it hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    public float Speed;
    public int damage;
    public Player.KnockbackTypes knockbackType;
    public bool pierceArmor;

    public GameObject collideEffect;
    public AudioClip explode;

    Player playerInf;
    Transform playerTarget;

    public bool facePlayer;

    void Awake()
    {
        // Deactivated on creation, so it runs only once something activates it, and activation
        // re-aims it through OnEnable.
        gameObject.SetActive(false);
    }

    private void Start()
    {
        //Generate look rotation to player
        if (facePlayer)
        {
            playerInf = Player.current;
            playerTarget = playerInf.transform;
            // Aims 1.2 units above the player's pivot rather than at it.
            Vector3 look = new Vector3(playerTarget.position.x, playerTarget.position.y + 1.2f, playerTarget.position.z);
            transform.LookAt(look);
        }
    }

    private void OnEnable()
    {
        //Generate look rotation to player
        if (facePlayer)
        {
            playerInf = Player.current;
            playerTarget = playerInf.transform;
            Vector3 look = new Vector3(playerTarget.position.x, playerTarget.position.y + 1.2f, playerTarget.position.z);
            transform.LookAt(look);
        }
    }

    public void SetLookRotation(Transform gunEnd)
    {
        transform.forward = gunEnd.forward;
    }

    private void Update()
    {
        transform.position += transform.forward * Speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (collideEffect)
        {
            // The effect is spawned by prefab name, so the pool must know that name.
            ObjectPool.Spawn(collideEffect.name, transform.position, Quaternion.identity);
        }

        ObjectPool.Remove(gameObject);
        ObjectPool.PlaySound(explode, 0.3f);

        if (other.CompareTag("Player"))
        {
            // playerInf is set earlier only when facePlayer is true, so otherwise it is fetched
            // here.
            if (playerInf == null)
            {
                playerInf = Player.current;
            }

            playerInf.RecieveDamage(damage, knockbackType, pierceArmor);
        }

    }
}
