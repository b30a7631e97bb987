/*
 * Ends a stage when the player stays in the trigger. ResetStage asks GameManager to reset the
 * stage. StopTimeScale plays the portal sound and swirl, freezes time, and loads the results scene
 * after one real-time second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour
{
    [Header("Portal Settings")]
    public Transform Spawnpoint;
    public Vector3 SetRot;
    public bool useSetRot;
    public bool StopTimeScale;
    public bool ResetStage;
    /// <summary>
    /// Once set, later trigger stays do nothing, so each ending runs once per portal.
    /// </summary>
    bool endStage;

    [Header("Sound Effects")]
    public AudioClip PortalSFX;

    private void OnTriggerStay(Collider other)
    {
        // Only the player starts either ending, and endStage makes it start once.
        if (!endStage)
        {
            if (ResetStage && other.CompareTag("Player"))
            {
                GameManager.instance.ResetStage();
                endStage = true;
            }
            if (StopTimeScale)
            {
                if (other.CompareTag("Player"))
                {
                    if (PortalSFX)
                    {
                        ObjectPool.PlaySound(PortalSFX);
                    }
                    CharacterUI.current.PortalSwirl.SetTrigger("enable");
                    StartCoroutine("PortEm", other.transform);
                    // Set in the player branch, so the stage-end sequence starts once.
                    endStage = true;

                }
            }
        }
    }

    IEnumerator PortEm(Transform target)
    {
        // Time is frozen here, so the wait below uses real time; a scaled WaitForSeconds would not
        // advance at timeScale 0.
        Time.timeScale = 0;
        // Clears the player's momentum, which requires a Rigidbody on the target.
        target.GetComponent<Rigidbody>().velocity = Vector3.zero;
        AudioManager.instance.StopAllLoops();
        yield return new WaitForSecondsRealtime(1f);
        // Time scale is restored before the load, so the results scene doesn't start frozen.
        Time.timeScale = 1;
        ObjectPool.LoadScene("Scene_ResultsScreen");
    }
}
