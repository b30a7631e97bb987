/*
 * Serializable lists of locked, unlocked and banked weapon types. Only WeaponsBank starts
 * initialised.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WeaponPrefs {
	public List<WeaponType> lockedWeapons;
	public List<WeaponType> unlockedWeapons;
	public List<WeaponType> WeaponsBank = new List<WeaponType>();
}
