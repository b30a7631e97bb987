using UnityEngine;

/// <summary>
/// Asset holding the syllable clips for one voice.
/// </summary>
[CreateAssetMenu(fileName = "VoiceType_Untitled", menuName = "ScriptableObjects/Voice", order = 1)]

public class VoiceType : ScriptableObject
{
	[Header("Clips")]
	public AudioClip[] Syllables;
}
