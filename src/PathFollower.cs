/*
 * Moves an object along a path curve at a fixed speed and can turn a separate view model to match
 * the path's direction plus an Euler offset.
 */
using UnityEngine;
using PathCreation;

public class PathFollower : MonoBehaviour
{
    public PathCreator pathCreator;
    public EndOfPathInstruction endInstruction;
    public Rigidbody rb;
    public float speed=55;
    public Transform ViewModel;
    public Vector3 ViewModelAdjust;
    public bool RotateFollower;
    float distanceTravelled;
    void Start()
    {
        // The body is made kinematic so physics does not fight the position set each frame.
        if(rb)
        rb.isKinematic = true;
    }

    void Update()
    {
        
        if (pathCreator != null)
        {
            transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endInstruction);
            if(RotateFollower)
            ViewModel.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endInstruction) * Quaternion.Euler(ViewModelAdjust);
            // Distance grows after sampling, so the first frame sits at the path start. At speed
            // 55 and 60 frames per second it advances about 0.92 units a frame.
            distanceTravelled += speed * Time.deltaTime;
        }
    }
}
