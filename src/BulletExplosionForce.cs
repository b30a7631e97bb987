/*
 * Pooled explosion that pushes tagged targets inside radius away from its centre each time it is
 * activated. It starts inactive from Awake. OnEnable finds colliders with Physics.OverlapSphere,
 * and for each Target with a targetRB it turns off targetAgent, calls RecieveUpwardsForce and
 * applies AddExplosionForce.
 */
using UnityEngine;

public class BulletExplosionForce : MonoBehaviour
{
    public bool useBulletPosition = true;

    public float force;
    public Vector3 explosionPos;
    public float radius;
    public float upwardsModifier;
    public ForceMode mode;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (useBulletPosition)
        {
            // When useBulletPosition is off, the serialized explosionPos is the centre instead of
            // this object's position.
            explosionPos = transform.position;
        }

        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (hit.CompareTag("target"))
            {
                Target ene = hit.GetComponent<Target>();

                if (ene != null)
                {
                    if (ene.targetAgent != null)
                    {
                        ene.targetAgent.enabled = false;
                    }

                    if(ene.targetRB != null)
                    {
                        ene.RecieveUpwardsForce(100f);
                        ene.targetRB.AddExplosionForce(force, explosionPos, radius, upwardsModifier, mode);
                    }
                }
            }
        }
    }
}
