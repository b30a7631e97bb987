/*
 * Spawns summoned weapon pickups one after another above fixed spots. InitSummonSpots stores the
 * weapon list, fires the glyph exit animation and starts the InitSummon coroutine. That coroutine
 * walks weaponQueue up to the list length and places weapon i at summonSpots[i]. weaponQueue
 * carries over between calls, so a later run resumes from its current value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonGlyph : MonoBehaviour
{
	public static SummonGlyph current;

	public Transform[] 			summonSpots = new Transform[4];
	public WeaponType[]			setWeapons = new WeaponType[4];
	public WeaponSpecs[] 		setWepSpecs = new WeaponSpecs[4];
	public GameObject 			weaponPickupEntity;

	[Header("Visuals")]
	public Animator 			glyphAnim;

	public int weaponQueue;
	public int maxQueue;

	void Awake() { current = this; }

	public void InitSummonSpots(WeaponType[] weapons)
	{
		setWeapons 		= weapons;

		maxQueue 		= weapons.Length;

		glyphAnim.SetTrigger("exitGlyph");
		if (weaponQueue < maxQueue)
			StartCoroutine("InitSummon");
	}

	private IEnumerator InitSummon()
	{
		while (weaponQueue < maxQueue)
		{
			// Null entries spawn nothing but still advance the queue and wait 0.25 s, so their
			// spot stays unused.
			if (setWeapons[weaponQueue] != null)
			{
				GameObject wep = Instantiate(
					weaponPickupEntity, 
					summonSpots[weaponQueue].transform.position + new Vector3(0, 4, 0), 
					Quaternion.identity);
				
				WeaponPickup wepPick = wep.GetComponent<WeaponPickup>();
				wepPick.PickupInit(setWeapons[weaponQueue]);
				// The pickup appears 4 units above its spot and is launched upward at 15 units per
				// second. The weapon's world model is then parented under it, using the pickup's
				// rotation adjustment.
				wepPick.pickupRB.velocity = new Vector3(0, 15, 0);
				wepPick.isSummoned = true;
				
				Instantiate(setWeapons[weaponQueue].WorldModel, wep.transform.position, Quaternion.Euler(wepPick.RotAdjust), wep.transform);

				yield return new WaitForSeconds(0.05f);
			}
			weaponQueue++;
			// Filled slots therefore appear 0.3 s apart (0.05 + 0.25), and empty ones cost 0.25 s.
			yield return new WaitForSeconds(0.25f);
		}
	}
}
