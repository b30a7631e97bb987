/*
 * Pooled projectile that damages each tagged target once, rewards the player's weapon and stats,
 * and leaves play by exploding or going back to ObjectPool. Its behaviour comes from the
 * BulletType asset in bulletInf. OnEnable rereads the player references and the lifetime on each
 * activation. Collision and trigger hits share the same Targets check and SendDamage, and
 * FixedUpdate applies custom gravity and bouncing. Every exit passes through Remove, which empties
 * Targets so a reused bullet can hit the same objects again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Shared by all bullets. With GravityScale 1, a falling bullet gains 13.81 units/s of downward
    /// speed each second.
    /// </summary>
    public static float globalGravity = -13.81f;

    public BulletType bulletInf;
    public Player playerInf;
    public Weapon playerWep;
    public AudioSource aSrc;
    /// <summary>
    /// Targets already hit during this activation, so one bullet never damages the same object
    /// twice. Remove empties it.
    /// </summary>
    public List<GameObject> Targets = new List<GameObject>();

    private Rigidbody bulletRB;
    private Animator bulletAnim;
    public float lifetime;
    private int bulletLvl;
    private float nextDmg;
    private bool IsGrounded;

    private void Awake()
    {
        bulletRB = GetComponent<Rigidbody>();
        bulletAnim = GetComponent<Animator>();

        // Deactivated right after creation so it stays idle until something activates it.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Read again on every activation because a pooled bullet is reused.
        playerInf = Player.current;
        playerWep = playerInf.playerWep;
        bulletLvl = bulletInf.Level;
        lifetime = bulletInf.ProjectileLife;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("target"))
        {
            if (!Targets.Contains(collision.gameObject))
            {
                Targets.Add(collision.gameObject);
                SendDamage(collision.gameObject);
            }
        }

        // Hits on the player's own colliders are ignored for destroy-on-any-impact, as are hits
        // after SendDamage has already removed the bullet.
        if (bulletInf.DestroyOnAnyImpact && gameObject.activeSelf && !collision.gameObject.CompareTag("Player"))
        {
            if (bulletInf.ExplodeOnImpact)
            {
                Explode();
            }
            else
            {
                Remove();
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("target"))
        {
            if (!Targets.Contains(other.gameObject))
            {
                Targets.Add(other.gameObject);
                SendDamage(other.gameObject);
            }
        }

        if (bulletInf.DestroyOnAnyImpact && gameObject.activeSelf && !other.gameObject.CompareTag("Player"))
        {
            if (bulletInf.ExplodeOnImpact)
            {
                Explode();
            }
            else
            {
                Remove();
            }
        }
    }

    /// <summary>
    /// Hits the target just added to Targets. Experience is chosen by health before this hit is
    /// applied: hurt experience at 1 or more, death experience otherwise.
    /// </summary>
    private void SendDamage(GameObject target)
    {
        if(target != null)
        {
            var enemy = target.GetComponentInParent<Target>();
            if(enemy.Health >= 1)
            {
                playerWep.GainExp(enemy.hurtExperience);
            } else
            {
                playerWep.GainExp(enemy.deathExperience);
            }
            playerInf.GainKarma(enemy.Karma);
            playerInf.GainNotoriety(enemy.Notoriety);

            if (bulletInf.sendsForce)
            {
                enemy.RecieveForce(bulletInf.Force);
                enemy.RecieveUpwardsForce(bulletInf.UpwardsForce);
            }
            // Integer Random.Range leaves out the maximum. MinDamage 2 and MaxDamage 5 give 2, 3
            // or 4, and equal values give that value.
            enemy.RecieveDamage(Random.Range(bulletInf.MinDamage, bulletInf.MaxDamage), true);
        }

        // Explode removes the bullet only when an Explosion prefab is set. Otherwise the bullet
        // stays active unless DestroyOnImpact removes it below.
        if (bulletInf.ExplodeOnImpact)
        {
            Explode();
        }

        // Explode may already have removed the bullet.
        if (bulletInf.DestroyOnImpact && gameObject.activeSelf)
        {
            Remove();
        }
    }

    private void Update()
    {
        if (aSrc != null)
        {
            if (Time.timeScale == 0)
            {
                aSrc.Pause();
            }
            else
            {
                aSrc.UnPause();
            }
        }

        if (!bulletInf.NeverDies)
        {
            // Unless NeverDies is set, each frame starts a Lifetime coroutine by name, which ends
            // the bullet lifetime seconds later.
            StartCoroutine("Lifetime");
        }
    }

    private void FixedUpdate()
    {
        if (bulletInf.hasGravity)
        {
            // The ray is cast from the centre and is half the collider's height plus 1.5 long, so
            // the bullet counts as grounded within 1.5 units of ground below its bottom.
            float groundDist = GetComponent<Collider>().bounds.extents.y;
            IsGrounded = Physics.Raycast(transform.position, Vector3.down, groundDist + 1.5f);

            Vector3 gravityForce = globalGravity * bulletInf.GravityScale * Vector3.up;

            if (IsGrounded == false)
            {
                bulletRB.AddForce(gravityForce, ForceMode.Acceleration);
            }
            else
            {
                if(bulletInf.BounceRate > 0f && bulletRB.velocity.y < 0f)
                {
                    // While grounded and falling, vertical velocity is flipped and scaled by
                    // BounceRate. For example, -10 with 0.5 becomes +5.
                    bulletRB.velocity = new Vector3(bulletRB.velocity.x, bulletRB.velocity.y * -bulletInf.BounceRate, bulletRB.velocity.z);
                }
            }
        }
    }

    private System.Collections.IEnumerator Lifetime()
    {
        yield return new WaitForSeconds(lifetime);

        if (bulletInf.ExplodeAfterDeath)
        {
            Explode();
        } else
        {
            Remove();
        }
    }

    private void Explode()
    {
        if (bulletInf.Explosion != null)
        {
            // The explosion is requested from ObjectPool by the prefab's name, so the pool must
            // hold objects under that name.
            ObjectPool.Spawn(bulletInf.Explosion.name, transform.position, Quaternion.identity);
            Remove();
        }
    }

    private void Remove()
    {
        // Both branches empty Targets and return the object to the pool. Having an Animator only
        // adds a destroy trigger first.
        if (bulletAnim)
        {
            bulletAnim.SetTrigger("destroy");
            Targets.Clear();
            ObjectPool.Remove(gameObject);
        }
        else
        {
            Targets.Clear();
            ObjectPool.Remove(gameObject);
        }
    }
}
