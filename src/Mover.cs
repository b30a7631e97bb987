/*
 * Moves this object node by node along a Rail, accelerating up to speed. At the end it re-enables
 * Player control with a speed boost and drops the rail.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    public Rail rail;

    public float speed = 15.5f;
    public float accelRate = 0.8f;
    float accel = 2f;

    public float endBoost = 2000f;

    int currentSeg = 0;
    float transition = 0;
    bool isCompleted;

    void Update()
    {
        if (!rail) { return; }

        if (!isCompleted)
        {
            Play();
        }
        else
        {
            // Resets the acceleration for the next rail.
            isCompleted = false;
            accel = 2;
        }
    }

    void Play()
    {
        //Accelerate Up
        if(accel < speed)
        {
            // Starting at 2 with accelRate 0.8, accel first reaches or passes 15.5 at 2 + 0.8 × 17
            // = 15.6 and stops growing there.
            accel += accelRate;
        }

        // Adds deltaTime × accel / 2.5. At accel 15.6 and 60 fps that is about 0.104 per frame, so
        // about 10 frames per segment.
        transition += (Time.deltaTime * 1 / 2.5f) * accel;

        if (transition > 1)
        {
            transition = 0;
            currentSeg++;
        }
        else if (transition < 0)
        {
            transition = 1;
            currentSeg--;
        }

        //End of Rail
        if (currentSeg == rail.nodes.Length - 1 || currentSeg == rail.nodes.Length + 1)
        {
            Player playerScript = GetComponent<Player>(); //Reference to player controller

            playerScript.enabled = true; //Re-enable player control
            playerScript.SpeedBoost(endBoost);
            isCompleted = true;

            currentSeg = 0;
            rail = null;
        }

        if (rail != null)
        {
            transform.position = rail.LinearPosition(currentSeg, transition);
            transform.rotation = rail.Orientation(currentSeg, transition);
        }
    }
}
