/*
 * Each frame sets the skybox material's _Rotation to elapsed time times RotationSpeed.
 */
using UnityEngine;

public class RotateSky : MonoBehaviour
{
    public float RotationSpeed = 1.2f;
    void Update()
    {
        
           RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationSpeed);
           
    }
}
