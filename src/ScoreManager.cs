/*
 * Turns tricks and hit chains into points. FormTrick and FormChain add to scoreBank and set the
 * combo text. Update shows the bank and total and, when the bank is positive and not already
 * banking, starts AccumulateScore. AccumulateScore drains the bank into currentScore and rates the
 * amount. ChainBuild empties a meter that, once drained, ends the chain. Every entry point returns
 * early until the game session has started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager current;

    private Player playerInf;
    private PlayerHoverBoard playerHov;

    public int currentScore = 0;
    /// <summary>
    /// Points earned but not yet moved into currentScore.
    /// </summary>
    public int scoreBank = 0;


    public Text scoreText;
    public AudioSource aSrc;

    [Header("Hierarchy Logos")]
    public Text comboNameText;
    public Text comboPointText;
    public Animator comboDisplayAnim;
    public Color chainColor;
    public Color normalColor;
    

    public Image chainMeter;


    // Start is called before the first frame update
    void Start()
    {
        current = this;
        playerInf = Player.current;
        playerHov = playerInf.playerHov;
        chainMeter.fillAmount = 0;
    }

    public float chainRate = 0.1f;
    public float displayLength = 1.2f;
    public bool isBankingScore;

    public enum ScoreSet {
        low = 0,
        midrange = 100,
        decent = 300,
        high = 500,
        insane = 800
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.gameSessionStarted == false)
            return;

        comboPointText.text = "+" + scoreBank.ToString();
        scoreText.text = currentScore.ToString();
        

        if (isBankingScore == false && scoreBank > 0)
        {
            StartCoroutine("AccumulateScore");
        }
    }

    public bool applyScore;

    public int currentChain;
    public bool isChaining;

    public void FormChain()
    {
        if (GameManager.instance.gameSessionStarted == false)
            return;


        incomingScore = 0;
        // If accumulation was running, isBankingScore stays true after this stop. Update will not
        // restart it until ChainBuild clears the flag.
        StopCoroutine("AccumulateScore");
        StopCoroutine("ChainBuild");
        isChaining = false;

        currentChain++;

        // The first hit adds 5; hit n from the second on adds n * 10, so a third hit adds 30.
        if (currentChain < 2)
        {
            comboNameText.text = "1 Hit! (+5)";

            scoreBank += 5;

        } else
        {
            if (currentChain > 2)
            {
                AudioManager.instance.Play("exppickup");
            }           
            comboNameText.color = chainColor;
            comboNameText.text = currentChain.ToString() + " Chain!! (+" + (currentChain * 10).ToString() + ")";

            scoreBank += currentChain * 10;
        }

        if (isChaining == false)
        {
            // Each chain hit restarts the meter from full.
            StartCoroutine("ChainBuild");
        }
    }

    IEnumerator ChainBuild()
    {
        isChaining = true;
        chainMeter.fillAmount = 1;

        // 1 / 0.008 gives 125 steps, so with chainRate 0.1 the meter empties after at least 12.5
        // s.
        while (chainMeter.fillAmount > 0)
        {
            chainMeter.fillAmount -= 0.008f;
            yield return new WaitForSeconds(chainRate);
        }

        currentChain = 0;
        isChaining = false;
        isBankingScore = false;
        chainMeter.fillAmount = 0;
        comboNameText.color = normalColor;
    }

    private float rateHold;
    private int incomingScore;
    private bool isBuildingScore;

    /// <summary>
    /// With a rate of 0, the score is banked at once. Otherwise BuildScore banks it and then blocks
    /// further same-rate tricks from banking for one rate interval. Those tricks still update the
    /// text. A trick with a different rate clears the block first.
    /// </summary>
    public void FormTrick(string trickName, int score, float scoreRate)
    {

        if (GameManager.instance.gameSessionStarted == false)
            return;

        incomingScore = 0;
        StopCoroutine("AccumulateScore");
        comboNameText.text = trickName + " (+" + score.ToString() + ")";
        // Compared with the rate of the trick before, then kept for the next one.
        if (scoreRate != rateHold)
        {
            isBuildingScore = false;
            StopCoroutine("BuildScore");
        }
        rateHold = scoreRate;
        if (scoreRate == 0)
        {
            scoreBank += score;
        }
        else
        {
          
            if (isBuildingScore == false)
                StartCoroutine(BuildScore(score, scoreRate));
        }

        isBankingScore = false;
    }

    IEnumerator BuildScore(int score, float rate)
    {
        isBuildingScore = true;
        incomingScore = score;
        scoreBank += incomingScore;

        // The loop body runs once, so this only holds isBuildingScore true for one wait.
        while (incomingScore > 0)
        {
            yield return new WaitForSeconds(rate);
            incomingScore = 0;
        }

        isBuildingScore = false;
    }

    IEnumerator AccumulateScore()
    {
        // The bank's amount at the start picks the rating below, even if more is added while
        // draining.
        int scoreCheck = scoreBank;
        comboDisplayAnim.SetBool("isOn", true);
        isBankingScore = true;
        yield return new WaitForSeconds(displayLength);

        // Drains one point per wait, each at least a frame. With 350 banked, one point moves,
        // leaving 349, and the remainder moves at once.
        while (scoreBank > 0)
        {
            currentScore++;
            scoreBank--;

            //If the score bank goes beyond 300 points, let's just end the accumulation once there.
            if (scoreBank > 300)
            {
                currentScore += scoreBank;
                scoreBank = 0;
            }

            yield return new WaitForSeconds(0.0001f);
        }

        // Later checks override earlier ones. For example, 450 passes the midrange and decent
        // checks and ends on "Nice!".
        if (scoreCheck < (int)ScoreSet.midrange)
            comboNameText.text = "Ok!";

        if (scoreCheck >= (int)ScoreSet.midrange)
            comboNameText.text = "Good!";

        if (scoreCheck > (int)ScoreSet.decent)
            comboNameText.text = "Nice!";

        if (scoreCheck > (int)ScoreSet.high)
            comboNameText.text = "Awesome!!";

        if (scoreCheck > (int)ScoreSet.insane)
            comboNameText.text = "Holy crap...";



        yield return new WaitForSeconds(0.6f);
        comboDisplayAnim.SetBool("isOn", false);

        isBankingScore = false;
    }
}
