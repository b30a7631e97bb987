using UnityEngine;

public class WayPoint : MonoBehaviour
{
    //puts a small cube icon in scene as a waypoint
    //useful for level design
    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "WayPoint.png", true);
    }
}
