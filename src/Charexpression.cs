/*
 * Swaps the renderer's material to show a face. It shows hurt while the player is invincible,
 * angry while a fire button is held or the board spins, and idle otherwise, with random blinks
 * while idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Charexpression : MonoBehaviour
{
    [Header("General Data")]
    public bool isPlayer;
    private Player playerInf;

    private bool isIdle = true;
    [Header("Expression Materials")]
    public Material idle;
    public Material blink;
    public Material happy;
    public Material angry;
    public Material hurt;
    private Renderer rend;
    float blinkhit;
    void Start()
    {
        rend = GetComponent<Renderer>();
        // Takes the first Player found, so an isPlayer face needs a Player in the scene.
        playerInf = FindObjectOfType<Player>();
    }

    void Update()
    {
        if (Time.timeScale > 0)
            Expression();
    }

    void Expression()
    {

        // Player
        if (isPlayer)
        {
            if (playerInf.isInvincible)
            {
                rend.material = hurt;
                isIdle = false;
            }
            else if (Input.GetButton("Fire2") || Input.GetButton("Fire1") || playerInf.isSpinning)
            {
                rend.material = angry;
                isIdle = false;
            } 
            else if (Input.GetButtonUp("Fire2") || Input.GetButtonUp("Fire1"))
            {
                rend.material = idle;
                isIdle = true;
            }
            else            
                isIdle = true;           
        }

        // Random.Range with int bounds excludes the upper value, so this hits about once in 149
        // frames, and only while idle.
        if (Random.Range(1, 150) == 50 && isIdle)
        {
            rend.material = blink;
            StartCoroutine("RefreshMe");
        }
    }

    private IEnumerator RefreshMe()
    {
        // The blink lasts 0.09 seconds before the idle material comes back.
        yield return new WaitForSeconds(0.09f);
        rend.material = idle;
    }
}
