/*
 * Plays hover and click clips for UI buttons as one-shots through an AudioSource found on the
 * object named AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonFX : MonoBehaviour
{
    [Header("Audio")]
    public AudioClip hoverFX;
    public AudioClip clickFX;
    AudioSource aSrc;

    private void Awake()
    {
        aSrc = GameObject.Find("AudioManager").GetComponent<AudioSource>();
    }
    public void HoverSound()
    {
        aSrc.PlayOneShot(hoverFX);
    }
    public void ClickSound()
    {
        aSrc.PlayOneShot(clickFX);
    }
}
