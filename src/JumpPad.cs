/*
 * Launches the player upward with a sound when they enter the trigger; holding Fire2 at that
 * moment also calls the player visual's RandomRot.
 */
using UnityEngine;

public class JumpPad : MonoBehaviour
{
    public float Velocity = 2000;
    public AudioClip JumpPadSfx;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            ObjectPool.PlaySound(JumpPadSfx, 1f);
            // Force is applied along the player's local up: the default Velocity of 2000 gives
            // 10,000,000 with the default force mode.
            other.gameObject.GetComponent<Rigidbody>().AddRelativeForce(0, Velocity * 5000, 0);

            if (Input.GetButton("Fire2"))
            {
                other.gameObject.GetComponentInChildren<PlayerVisual>().RandomRot();
            }
        }
    }
}
