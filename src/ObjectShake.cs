using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jitters position (and, unless isCamera, rotation) around the pose captured when Shake is called;
/// AlwaysShake restarts the shake every frame around the pose captured when it began.
/// </summary>
public class ObjectShake : MonoBehaviour
{
    public float shake_decay = 0.002f;
    public float shake_intensity = .3f;

    private Vector3 originPosition;
    private Quaternion originRotation;
    public bool isCamera;
    public bool AlwaysShake;

    private float temp_shake_intensity = 0;
    private float originalShakeIntensity;
    private bool originalAlwaysShake;

    private void Awake()
    {
        originalShakeIntensity = shake_intensity;
        originalAlwaysShake = AlwaysShake;
    }
    void OnCollisionEnter(Collision collision)
    {
    }

    void Update()
    {
        if (temp_shake_intensity > 0)
        {
            if (!isCamera)
            {
                transform.localPosition = originPosition + Random.insideUnitSphere * temp_shake_intensity;
                transform.rotation = new Quaternion(
                    originRotation.x + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
                    originRotation.y + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
                    originRotation.z + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
                    originRotation.w + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f);
            }
            transform.localPosition = originPosition + Random.insideUnitSphere * temp_shake_intensity;
            // Falls linearly by shake_decay per frame, so 0.3 at 0.002 lasts about 150 frames
            // whatever the frame rate.
            temp_shake_intensity -= shake_decay;
        }
        if(AlwaysShake)
        {
            // Calling Shake each frame restarts the shake; the origin stays the pose captured
            // before AlwaysShake kept it running.
            Shake(0,shake_intensity);
        }
    }

    public void Shake(float time, float intensity)
    {
        // Also skips capturing the origin, so a shake requested while paused is dropped entirely.
        if (Time.timeScale == 0) //so this doesnt run when the game is paused
            return;
        // While AlwaysShake keeps a shake running, the pose is a shaken one, so the origin stays.
        if (!AlwaysShake || temp_shake_intensity <= 0)
        {
            if (!isCamera)
            {
                originRotation = transform.rotation;
            }
            originPosition = transform.localPosition;
        }

        shake_intensity = intensity;
        temp_shake_intensity = shake_intensity;
        if(time > 0)
        {
            // Only the latest timed shake decides when the shake ends.
            StopCoroutine("EndShake");
            StartCoroutine("EndShake", time);
        }
    }

    IEnumerator EndShake(float time)
    {
        // Keeps the shake alive every frame until the timer restores the starting intensity and
        // AlwaysShake.
        AlwaysShake = true;
        yield return new WaitForSeconds(time);
        shake_intensity = originalShakeIntensity;
        AlwaysShake = originalAlwaysShake;
    }
}
