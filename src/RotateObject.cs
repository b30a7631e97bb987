/*
 * Spins the object each frame; each axis turns at its value times 25.5 degrees per second, so rotY
 * 10 gives 255.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [Range(-360, 360)]
    public float rotX = 0;
    [Range(-360, 360)]
    public float rotY = 0;
    [Range(-360, 360)]
    public float rotZ = 0;

    void Update()
    {
        transform.Rotate(rotX*25.5f * Time.deltaTime, rotY * 25.5f * Time.deltaTime, rotZ * 25.5f * Time.deltaTime);


    }
}
