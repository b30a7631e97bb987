/*
 * Removes any object tagged "target" that touches this object, through a collision or a trigger,
 * by calling RemoveObj on the Target found on it or a parent. RemoveObj is called again on every
 * frame the contact lasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillTrigger : MonoBehaviour
{
    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("target"))
        {
            collision.gameObject.GetComponentInParent<Target>().RemoveObj();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("target"))
        {
            other.gameObject.GetComponentInParent<Target>().RemoveObj();
        }
    }

    private void OnDrawGizmos()
    {
        // Draws an editor-only 15-unit cube that is not tied to the collider's size.
        Gizmos.DrawWireCube(transform.position, new Vector3(15, 15, 15));
    }
}
