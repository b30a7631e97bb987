/*
 * Makes this object's own collider ignore collisions with every other collider in its children.
 */
using UnityEngine;

public class IgnoreChildsCollision : MonoBehaviour
{
    public Collider[] childrenColliders;

    void Start()
    {
        childrenColliders = GetComponentsInChildren<Collider>();

        foreach (Collider col in childrenColliders)
        {
            // GetComponentsInChildren also returns this object's own collider, which is skipped
            // here.
            if (col != GetComponent<Collider>())
            {
                Physics.IgnoreCollision(col, GetComponent<Collider>());
            }
        }
    }
}
