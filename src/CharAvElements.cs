/*
 * Sprite set for one character's HUD avatar: idle poses plus blink, angry and hurt frames.
 */
using UnityEngine;

[System.Serializable]
public class CharAvElements
{
    public Sprite Idle;

    public Sprite altIdle;


    public Sprite[] blink = new Sprite[3];

    public Sprite[] angry = new Sprite[2];

    public Sprite[] hurt = new Sprite[2];

}
