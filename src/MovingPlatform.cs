/*
 * Carries the player by parenting them to this platform while they are inside its trigger. On
 * exit, the player's parent is set to playerFormerParent, which is assigned in the inspector.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Transform playerFormerParent;
    GameObject PlayerObj;

    void Start()
    {
        PlayerObj = Player.current.gameObject;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == PlayerObj)
        {
            //Parent the player
            PlayerObj.transform.parent = transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == PlayerObj)
        {
            //Restore the player's former parent
            PlayerObj.transform.parent = playerFormerParent;
        }
    }
}
