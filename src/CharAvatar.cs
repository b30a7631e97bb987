/*
 * Animates the HUD portrait Image for the current character. Update tracks Player.current's
 * character index and, while idle and not hurt, counts down a random frame delay before starting a
 * blink. HurtFace and PissedFace are coroutines that callers start to show reaction frames. isHurt
 * suspends Update's blinking and Fire1 reset until the hurt sequence ends. Every sprite comes from
 * avElements indexed by avatarFlag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class CharAvatar : MonoBehaviour
{
    public static CharAvatar current;

    Player playerInf;

    public CharAvElements[] avElements;

    public int avatarFlag;

    Image CharAv;

    bool isAngry;

    bool isIdle = true;

    bool isHurt;

    int BlinkWait;

    

    // Use this for initialization

    void Start()

    {
        current = this;

        playerInf = Player.current;

        CharAv = GetComponent<Image>();

        avatarFlag = playerInf.currentCharacter;

    }

    // Update is called once per frame

    void Update()

    {

        if (Time.timeScale == 0)
        {
            return;
        }

        // Refreshed before the hurt check; the coroutines read avatarFlag at each step, so they
        // follow character changes.
        avatarFlag = playerInf.currentCharacter;

        

        if (isHurt == true)
        {
            return;
        }

        if (Input.GetButtonUp("Fire1"))
        {
            CharAv.sprite = avElements[avatarFlag].Idle;
        }

        if (BlinkWait == 0)

        {


            // The delay is counted in frames, not seconds: 50 to 149, since int Range excludes its
            // upper bound.
            BlinkWait = UnityEngine.Random.Range(50, 150);


            StartCoroutine("BlinkIt");

        }


        // Blink Wait is to randomize the blinking effect

        if (isIdle)
        {
            BlinkWait--;
        }

    }

    // Attribute decided it was angry, Here is my angry and now your angry

    public IEnumerator PissedFace()

    {
        CharAv.sprite = avElements[avatarFlag].angry[0];

        yield return new WaitForSeconds(0.5f);

        CharAv.sprite = avElements[avatarFlag].Idle;
    }

    public IEnumerator HurtFace()
    {

        isHurt = true;

        float time = 0.1f;

        CharAv.sprite = avElements[avatarFlag].hurt[0];

        yield return new WaitForSeconds(time);

        CharAv.sprite = avElements[avatarFlag].hurt[1];


        yield return new WaitForSeconds(time);

        CharAv.sprite = avElements[avatarFlag].hurt[0];


        yield return new WaitForSeconds(time);

        CharAv.sprite = avElements[avatarFlag].hurt[1];


        yield return new WaitForSeconds(time);

        CharAv.sprite = avElements[avatarFlag].Idle;
        isHurt = false;


    }

    IEnumerator BlinkIt()

    {
        // The blink lasts three waits of about two frames each. Afterwards, values 51–99 out of
        // 0–99 give idle about 49% of the time; otherwise the alternate idle shows.
        float altIdleNum = 50;

        // start this at the idle stance

        float time = 2.04f * Time.deltaTime;


        yield return new WaitForSeconds(time);

        CharAv.sprite = avElements[avatarFlag].blink[0];

        yield return new WaitForSeconds(time);

        CharAv.sprite = avElements[avatarFlag].blink[1];

        yield return new WaitForSeconds(time);

        if (UnityEngine.Random.Range(0, 100) > altIdleNum)
        {

            CharAv.sprite = avElements[avatarFlag].Idle;
        }

        else
        {
            CharAv.sprite = avElements[avatarFlag].altIdle;
        }

    }

}
