/*
 * Serializable container of three CharacterInfo lists: a bank, locked and unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterPrefs 
{
	public List<CharacterInfo> CharacterBank = new List<CharacterInfo>();
	public List<CharacterInfo> lockedCharacters;
	public List<CharacterInfo> unlockedCharacters;
}
