/*
 * Lets the Jump button skip the character-select intro camera once and shows the selection canvas
 * at once.
 */
using UnityEngine;

public class HubCameraSkip : MonoBehaviour
{
    public CharacterSelection target;
    private bool skipped;
    private void Update()
    {
        if (GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name == "CharSelectCam_Intro" && !skipped)
        {
            if (Input.GetButtonDown("Jump"))
            {
                GetComponent<Animator>().SetTrigger("skip");
                // Stops the InitCanvas coroutine on the target so it does not carry on after the
                // canvas is opened here.
                target.StopCoroutine("InitCanvas");
                target.charSelectCanvas.SetActive(true);
                target.charSelectActive = true;
                target.m_hQueue = false;
                skipped = true;
            }
        }
    }
}
