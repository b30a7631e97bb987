/*
 * Serializable dialog entry: the speaker's name, voice, linked objects, portrait and lines of
 * text.
 */
using UnityEngine;

[System.Serializable]
public class Dialog
{
    public string ActorName = "Unnamed Actor";
    public VoiceType voiceInf;
    public GameObject TriggerObject;
    public GameObject ActorObject;
    public Sprite facepic;

    /// <summary>
    /// Each sentence becomes an editable text box of one to four lines.
    /// </summary>
    [TextArea(1,4)]
    public string[] sentences;
}
