/*
 * Runs the character-select screen. After a fade-in and timeBeforeEnable seconds, LateUpdate lets
 * horizontal input step CurrentSelection between 0 and maxCharacters and lets Jump confirm it.
 * Each step disables input until SwitchBuffer's 0.8 s switch finishes. Confirming sets m_lock so
 * input stays off, plays a voice clip and loads the stage after 3.5 real seconds. SetChar pushes
 * the chosen index's stats to the bars and to GameManager.selectedCharacter.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour
{
    public float timeBeforeEnable = 2.8f;

    [HideInInspector]
    public bool charSelectActive;

    /// <summary>
    /// Index into charLogos, charStats, charAnim and charSelectedSFX. It runs from 0 through
    /// maxCharacters inclusive, so each array needs maxCharacters + 1 entries.
    /// </summary>
    public int CurrentSelection = 1;

    [HideInInspector]
    public bool m_hQueue = true;

    /// <summary>
    /// Set once a character is confirmed, which keeps SwitchBuffer from re-enabling input.
    /// </summary>
    bool m_lock;

    [Header("UI")]

    public GameObject charSelectCanvas;

    public GameObject leftSelectArrow;

    public GameObject rightSelectArrow;

    public Animator fadeAnim;

    public Image charLogo;

    public Animator charLogoAnim;

    public Image movementStatBar;

    public Image enduranceStatBar;

    public Image hoverskillStatBar;

    public Animator statAnim;

    public Animator camAnim;

    [Header("Character Data")]

    [Tooltip("Note that it starts at 0...")]
    public int maxCharacters = 2;

    [Header("Audio")]

    public AudioClip[] charSelectedSFX;

    public AudioClip dontTellNate;

    public Sprite[] charLogos;

    public CharSelectStats[] charStats;

    public Animator[] charAnim;

    // Use this for initialization
    void Start()
    {

        m_hQueue = true;

        // Ensures the scene runs unpaused so the scaled waits in InitCanvas and SwitchBuffer can
        // elapse.
        Time.timeScale = 1;

        charSelectCanvas.SetActive(false);

        StartCoroutine("InitCanvas");

        fadeAnim.SetTrigger("OpenFade");

    }

    IEnumerator InitCanvas()
    {

        SetChar();

        yield return new WaitForSeconds(timeBeforeEnable);

        charSelectCanvas.SetActive(true);

        charSelectActive = true;

    }

    private void LateUpdate()
    {
        if (charSelectActive)
        {

            // CharSelectControl may clear charSelectActive, but Jump is still checked this frame,
            // so a step and a confirm can happen together.
            CharSelectControl();

            if (Input.GetButtonDown("Jump"))
            {

                if (!m_lock && m_hQueue)
                {

                    StartCoroutine("SelectCharacter");

                    rightSelectArrow.SetActive(false);

                    leftSelectArrow.SetActive(false);

                    charSelectActive = false;

                    m_lock = true;

                    return;

                }

            }


        }
        else
        {
            return;
        }

        //Limit Current Selection to Number of Characters

        if (CurrentSelection >= maxCharacters)
        {

            // The arrows hide at either end of the range: right at maxCharacters, left at 0.
            rightSelectArrow.SetActive(false);

        }

        else
        {
            rightSelectArrow.SetActive(true);

        }

        if (CurrentSelection <= 0)
        {

            leftSelectArrow.SetActive(false);

        }

        else
        {

            leftSelectArrow.SetActive(true);

        }
        m_hQueue = true;

    }


    void CharSelectControl()
    {

        float hInput = Input.GetAxisRaw("Horizontal");

        // The raw axis fires on any held direction, and repeats are throttled only by the 0.8 s
        // buffer. For example, holding right from 0 with a maximum of 2 reaches 2 after two
        // buffers.
        if (hInput > 0 && CurrentSelection < maxCharacters)
        {

            CurrentSelection += 1;


            StartCoroutine("SwitchBuffer");

            charSelectActive = false;

        }

        if (hInput < 0 && CurrentSelection > 0)
        {

            CurrentSelection -= 1;



            StartCoroutine("SwitchBuffer");

            charSelectActive = false;

        }

    }




    IEnumerator SelectCharacter()
    {

        // Character 0 has a 10-in-1000 (1%) chance of an alternate clip instead of its usual one.
        if (CurrentSelection == 0)
        {
            var rnd = Random.Range(0, 1000);

            if (rnd < 10)
            {
                ObjectPool.PlaySound(dontTellNate);
            }
            else
            {
                ObjectPool.PlaySound(charSelectedSFX[CurrentSelection]);
            }
        }
        else
        {
            ObjectPool.PlaySound(charSelectedSFX[CurrentSelection]);
        }


        AudioManager.instance.Play("charSelect");

        charAnim[CurrentSelection].SetTrigger("charSelected");

        // Realtime waits keep the sequence going regardless of timeScale.
        yield return new WaitForSecondsRealtime(2);

        fadeAnim.SetTrigger("CloseFade");

        yield return new WaitForSecondsRealtime(1.5f);

        GameManager.instance.LoadStage();

    }


    IEnumerator SwitchBuffer()

    {

        // The switch animations start at once, while the logo sprite and stat bars change 0.8 s
        // later.
        camAnim.SetInteger("setChar", CurrentSelection);

        statAnim.SetTrigger("switchStats");

        charLogoAnim.SetTrigger("logoSwitch");

        AudioManager.instance.Play("charSelectSwitch");


        yield return new WaitForSeconds(0.8f);

        charLogo.sprite = charLogos[CurrentSelection];

        SetChar();

        charSelectActive = !m_lock;
    }

    void SetChar()
    {

        movementStatBar.fillAmount = charStats[CurrentSelection].movementStat;

        enduranceStatBar.fillAmount = charStats[CurrentSelection].enduranceStat;

        hoverskillStatBar.fillAmount = charStats[CurrentSelection].hoverskillStat;

        GameManager.instance.selectedCharacter = CurrentSelection;

    }
}
