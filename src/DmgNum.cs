/*
 * Moves a damage number once when it spawns by a random local offset of up to RandomizeIntensity
 * on each axis, scattering numbers that spawn at the same point.
 */
using UnityEngine;

//Handles Damage Text on enemies that have gotten damaged
public class DmgNum : MonoBehaviour
{
    Vector3 Offset = new Vector3(0,6.5f,0);
    public Vector3 RandomizeIntensity = new Vector3(2.25f,2.25f,2.25f);

    void Start()
    {
        // With the default 2.25, each axis shifts by a value between -2.25 and 2.25.
        transform.localPosition += new Vector3(Random.Range(-RandomizeIntensity.x, RandomizeIntensity.x), 
                                                Random.Range(-RandomizeIntensity.y, RandomizeIntensity.y), 
                                                Random.Range(-RandomizeIntensity.z, RandomizeIntensity.z));
    }

}
