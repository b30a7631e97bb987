using UnityEngine;

/// <summary>
/// Keeps a rigidbody's velocity on its forward axis and turns it toward a point 2 units above
/// target; with no target the Bullet lifetime is set to 0.
/// </summary>
public class HomingMissile : MonoBehaviour
{
    public Transform target;

    private Rigidbody rb;
    private Bullet bullet;

    public float RocketVelocity;
    public float MaxVelocity;
    public float VelocityRate;
    public float turn;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        bullet = GetComponent<Bullet>();
    }

    private void OnEnable()
    {
        rb = GetComponent<Rigidbody>();
        bullet = GetComponent<Bullet>();

        // Every launch, also from the pool, starts at 5 and builds up again.
        RocketVelocity = 5f;
    }

    private void Update()
    {
        if (RocketVelocity < MaxVelocity)
        {
            // VelocityRate is the gain per sixtieth of a second, so the ramp takes the same time at
            // any frame rate.
            RocketVelocity += VelocityRate * 60f * Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        rb.velocity = transform.forward * RocketVelocity;

        if(target != null)
        {
            //Generate look rotation
            var look = Quaternion.LookRotation(new Vector3(target.position.x, target.position.y + 2, target.position.z) - transform.position);

            //Rotate towards target
            rb.MoveRotation(Quaternion.RotateTowards(transform.rotation, look, turn));
        }
        else
        {
            bullet.lifetime = 0;
        }
    }
}
