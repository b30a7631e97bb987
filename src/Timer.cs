/*
 * Shows a minutes:seconds clock in timerText, counting either up from the moment Start ran or down
 * from startTime seconds. The countdown coroutine lowers currCountdownValue once per second and,
 * below six, keeps a flash coroutine running. Update reads whichever value applies each frame and
 * calls Finnish when a countdown reaches zero, after which the display stops changing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static Timer current;
    
    public Text timerText;
    public float startTime;
    bool finnished = false;

    public bool isCountingDown = false;
    public float t;
    float currCountdownValue;
    bool cdSFX;

    void Awake() { current = this;}

    void Start()
    {
        //If we need to count down
        if (isCountingDown) { StartCoroutine("StartCountdown", startTime); }
        else { startTime = Time.time; }
    }
    IEnumerator StartCountdown(float countdownValue)
    {
        //Set the counter and run the loop
        currCountdownValue = countdownValue;   
        while (currCountdownValue > 0)
        {
            yield return new WaitForSeconds(1.0f);
            currCountdownValue--;

            // cdSFX is cleared when a flash ends 0.4 s later, so each following tick below six
            // starts another yellow flash and sound.
            if (currCountdownValue < 6 && cdSFX == false)
            {
                StartCoroutine("CountDownSFX");
                cdSFX = true;
            }

            // At zero any running flash is stopped, and Finnish in Update then sets the red color.
            if (currCountdownValue <= 0) { StopCoroutine("CountDownSFX");  }
        }
    }

    IEnumerator CountDownSFX()
    {
        timerText.color = Color.yellow;
        AudioManager.instance.Play("countdown");
        yield return new WaitForSeconds(0.2f);
        timerText.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        cdSFX = false;
    }

    void Update()
    {
        if (finnished == true) { return; } else
        {
            // This last frame still draws the zero value before finnished blocks further updates.
            if (currCountdownValue <= 0 && isCountingDown == true) { Finnish(); }

            if (isCountingDown == true) { t = currCountdownValue; }
            else { t = Time.time - startTime; }

            // Minutes are whole t/60 and seconds the whole remainder in two digits, joined by a
            // colon: 125 s gives "2:05".
            string mins = ((int)t / 60).ToString();
            string secs = ((int)t % 60).ToString("00");

            timerText.text = mins + ":" + secs;
        }
    }

    public void Finnish()
    {
        timerText.color = Color.red;
        finnished = true;
    }
}
