/*
 * Holds a rail's nodes and gives the position and rotation at a fraction along one segment. A
 * player entering the trigger is handed this rail and has its hover board disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Rail : MonoBehaviour
{
    public Transform[] nodes;
    // Start is called before the first frame update
    void Start()
    {
        // GetComponentsInChildren includes this transform itself, so nodes[0] is the rail root.
        nodes = GetComponentsInChildren<Transform>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Mover>().rail = GetComponent<Rail>();
            other.GetComponent<PlayerHoverBoard>().enabled = false;
        }
    }
    /// <summary>
    /// seg must be below nodes.Length - 1. For example, seg 0 with ratio 0.5 gives the midpoint of
    /// nodes 0 and 1.
    /// </summary>
    public Vector3 LinearPosition(int seg, float ratio)
    {
        Vector3 a = nodes[seg].position;
        Vector3 b = nodes[seg + 1].position;
        return Vector3.Lerp(a, b, ratio);
    }
    public Quaternion Orientation(int seg, float ratio)
    {
        Quaternion a = nodes[seg].rotation;
        Quaternion b = nodes[seg + 1].rotation;
        return Quaternion.Lerp(a, b, ratio);
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < nodes.Length - 1; i++)
        {
        }
    }
}
