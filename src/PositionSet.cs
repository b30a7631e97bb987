/*
 * Each frame moves this object to the target's position plus positionAdjust, then optionally faces
 * LookDirection or copies the target's rotation. It destroys itself once the target is gone.
 */
using UnityEngine;

public class PositionSet : MonoBehaviour
{
    [Header("Transform Key")]
    public Transform target;
    public Transform LookDirection;
    public Vector3 positionAdjust;

    public bool SetRotation;
    public bool SetToPlayer;

    private void Start()
    {
        if (SetToPlayer)
        {
            target = Player.current.transform;
        }
    }

    private void Update()
    {
        if (target != null)
        {
            transform.position = target.position + positionAdjust;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        if (LookDirection)
        {
            Vector3 rot = (LookDirection.position - transform.position);
            transform.rotation = Quaternion.LookRotation((rot.normalized));
        }

        // Runs after the LookDirection turn, so when both are set the target's rotation wins.
        if(SetRotation)
        {
            transform.rotation = target.rotation;
        }

    }
}
