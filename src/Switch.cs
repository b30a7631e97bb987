/*
 * Keeps the Animator's isPressed true while a Player-tagged body touches the switch, and clears it
 * when any body stops touching.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    Animator SwitchAnim;

    private void Awake()
    {
        SwitchAnim = GetComponent<Animator>();
    }


    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {

            SwitchAnim.SetBool("isPressed", true);
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        SwitchAnim.SetBool("isPressed", false);
    }
}
