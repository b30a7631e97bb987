/*
 * Pulls a child camera in along its starting local direction when a linecast from the parent pivot
 * to the farthest allowed camera spot hits something, and lets it ease back out when the line is
 * clear. Awake records the direction; each Update eases the camera toward the current distance,
 * then casts to pick the next frame's distance.
 */
using UnityEngine;

public class CameraCollision : MonoBehaviour
{
    public float minDistance = 1.0f;
    public float maxDistance = 4.0f;
    public float smooth = 10.0f;

    Vector3 dollyDir;
    public Vector3 dollyDirAdjusted;
    public float distance;

    void Awake()
    {
        dollyDir = transform.localPosition.normalized;

        distance = transform.localPosition.magnitude;

    }

    void Update()
    {
        Vector3 desiredCameraPos = transform.parent.TransformPoint(dollyDir * maxDistance);

        transform.localPosition = Vector3.Lerp(transform.localPosition, dollyDir * distance, Time.deltaTime * smooth);

        RaycastHit hit;

        if (Physics.Linecast(transform.parent.position, desiredCameraPos, out hit))
        {
            if (hit.collider.CompareTag("target"))
            {
                if (hit.collider.GetComponentInParent<Target>().targetInf.ignoreCamCollision)
                {
                    return;
                }

            }

            if (hit.collider.CompareTag("Player"))
            {
                return;
            }
            // Keeps the camera short of the hit surface: a hit at 5 units gives 4.0, which is then
            // clamped to 1–4.
            distance = Mathf.Clamp((hit.distance * 0.8f), minDistance, maxDistance);
        }
        else
        {
            distance = maxDistance;
        }

    }
}
