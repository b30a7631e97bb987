/*
 * Asset listing a voice's syllable clips; DialogManager plays a random one for each voice blip.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "VoiceType_Untitled", menuName = "ScriptableObjects/VoiceType", order = 4)]
public class VoiceType : ScriptableObject
{
    public string VoiceType_Name;

    [Header("Syllables")]
    public AudioClip[] Syllables;
}
