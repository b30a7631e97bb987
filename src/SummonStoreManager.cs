/*
 * Runs the weapon summon menu. SummonShopInit loads the unlocked weapons, builds a mesh list
 * aligned with them, shows the shop canvases and selects slot 0. From then on, Update calls
 * SummonShop each frame, which keeps player control off, moves between slots on vertical input and
 * between weapons on horizontal input, and types out the chosen weapon's name and description.
 * setSelections holds each slot's index into availableWeapons (-1 for empty), and selectedWeapons
 * holds the matching WeaponType. Pressing Interact closes the menu and hands selectedWeapons to
 * SummonGlyph.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SummonStoreManager : MonoBehaviour
{
	public static SummonStoreManager current;

	// ***** REFERENCES *****
	[Header("Player Info")]
	Player playerInf;
	CameraFollowTELRILIN camInf;

	public int currentSlot = 0;
	public int currentWeapon = -1;
	public Image selectGFX;

	public Sprite emptySlot;
	public Color selectedSlot, unSelectedSlot;

	[Header("Weapon Data")]
	public WeaponType[]         availableWeapons;
	public List<Mesh>           weaponMeshes;
	public MeshFilter           weaponMeshFilter;
	public MeshRenderer         weaponMeshRend;

	[Header("UI Info")]
	public Canvas summonShopCanvas;
	public Canvas wepDisplayCanvas;
	public Canvas gameInterfaceCanvas;

	// Summon UI
	public Text weaponName;
	public Text weaponDescription;

	[Header("Selection Data")]
	public bool enableUnnecessaryShakeFeature = true;
	/// <summary>
	/// Per-slot shake strength and resting position. WeaponChoice sets the strength, and Update
	/// decays it around the stored origin.
	/// </summary>
	private float[] m_unnecessaryShakeFeature = new float[4];
	private Vector2[] m_unnecessaryOriginFeature = new Vector2[4] {Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero};
	public int[] setSelections = new int[4];
	public WeaponType[] selectedWeapons = new WeaponType[4];
	public Image[] weaponSlots = new Image[4];
	public bool isEnabled = false;

	// Text Sliding
	private string m_nameTextGoal;
	private string m_nameTextScroll;
	private string m_descTextGoal;
	private string m_descTextScroll;

	[Header("Text Scrolling")]
	public float textSpeed = 0.2f;
	private float m_nameTextPos, m_descTextPos;

	private void Awake()
	{
		current = this;
		summonShopCanvas.gameObject.SetActive(false);
		wepDisplayCanvas.gameObject.SetActive(false);

		// Origins are captured once here, so every later shake offsets from the positions the
		// slots had at Awake.
		if (enableUnnecessaryShakeFeature) {
			for (int i = 0; i < weaponSlots.Length; i++) { 
				m_unnecessaryOriginFeature[i] = weaponSlots[i].rectTransform.anchoredPosition; 
			}
		}
	}

	private void Start()
	{
		playerInf = Player.current;
		camInf = CameraFollowTELRILIN.current;
	}

	private void OnEnable()
	{
		wepDisplayCanvas.worldCamera = Camera.main;
	}

	private void Update()
	{
		if (enableUnnecessaryShakeFeature) {
			for (int i = 0; i < m_unnecessaryShakeFeature.Length; i++) {
				// Strength falls by a fifth each frame (3.0, then 2.4, then 1.92), and the slot
				// jitters by a random offset of up to that amount on each axis.
				m_unnecessaryShakeFeature[i] -= m_unnecessaryShakeFeature[i] * 0.2f;   
				weaponSlots[i].rectTransform.anchoredPosition = m_unnecessaryOriginFeature[i] 
					+ new Vector2(
						Random.Range(-m_unnecessaryShakeFeature[i], m_unnecessaryShakeFeature[i]), 
						Random.Range(-m_unnecessaryShakeFeature[i], m_unnecessaryShakeFeature[i]));
			}
		}

		if (isEnabled == true) { SummonShop(); }
	}
	
	public void SummonShopInit() {
		// weaponMeshes is only appended to, so its indices match availableWeapons only if it
		// starts empty.
		availableWeapons = GameManager.instance.weaponPrefs.unlockedWeapons.ToArray();

		foreach (WeaponType wep in availableWeapons) {
			// Weapons without a WeaponObject add no mesh (null), so weaponMeshes keeps the indices of
			// availableWeapons.
			weaponMeshes.Add(wep.WeaponObject ? wep.WeaponObject.GetComponent<MeshFilter>().sharedMesh : null);
		}

		for (int i = 0; i < weaponSlots.Length; i++) {
			// Each slot's icon comes from the weapon index it already holds in setSelections.
			weaponSlots[i].sprite = availableWeapons[setSelections[i]].WeaponIcon;
		}

		isEnabled = true;
		gameInterfaceCanvas.gameObject.SetActive(false);
		wepDisplayCanvas.gameObject.SetActive(true);
		summonShopCanvas.gameObject.SetActive(true);
		CameraFollowTELRILIN.current.loopAroundPlayer = true;
		// A choice of 0 only refreshes the current weapon and slot without stepping; SlotChoice
		// also applies the slot highlight.
		WeaponChoice(0);
		SlotChoice(0);
	}

	void SummonShop() { 
		// Control is disabled every frame while the shop is open. It is re-enabled only on the
		// close path when no dialog takes over.
		playerInf.DisableCtrl();

		if (Input.GetButtonDown("Interact"))
		{
			gameInterfaceCanvas.gameObject.SetActive(true);
			wepDisplayCanvas.gameObject.SetActive(false);
			summonShopCanvas.gameObject.SetActive(false);

			// Empty slots are passed as null entries, which SummonGlyph skips.
			SummonGlyph.current.InitSummonSpots(selectedWeapons);
			isEnabled = false;
			
			if (DialogTrigger.current) { DialogTrigger.current.BeginDialog(); }
			else
			{
				camInf.isDialog = false;
				CameraFollowTELRILIN.current.loopAroundPlayer = false;
				playerInf.EnableCtrl();
			}
		}

		// The highlight refills in steps of 0.15 per frame, so it is full seven frames after a
		// selection resets it.
		if (selectGFX.fillAmount < 1) { selectGFX.fillAmount += 0.15f; }

		float xAxis = Input.GetAxis("Horizontal");
		if (Input.GetButtonDown("Horizontal")) { WeaponChoice(xAxis); }

		float yAxis = Input.GetAxis("Vertical");
		if (Input.GetButtonDown("Vertical")) { SlotChoice(yAxis); }

		// Text Sliding

		if (m_nameTextPos < m_nameTextGoal.Length) m_nameTextPos += textSpeed;
		// Each frame the position grows by textSpeed, and the rounded position sets how many
		// characters are shown. At 0.2, the first character appears at 0.6 and a new one every
		// five frames after that.
		if (m_descTextPos < m_descTextGoal.Length) m_descTextPos += textSpeed;

		m_nameTextScroll = string.Empty;
		for (int i = 0; i < Mathf.RoundToInt(m_nameTextPos); i++) {
			m_nameTextScroll += m_nameTextGoal[i];
		} weaponName.text = m_nameTextScroll;

		m_descTextScroll = string.Empty;
		for (int i = 0; i < Mathf.RoundToInt(m_descTextPos); i++) {
			m_descTextScroll += m_descTextGoal[i];
		} weaponDescription.text = m_descTextScroll;
	}

    void SlotChoice(float select)
    {
		AudioManager.instance.Play("summonSelect");

		// A negative value moves to the next slot and a positive one to the previous, clamped to
		// the slot range with no wraparound.
		if (select < 0 && currentSlot < weaponSlots.Length - 1) { currentSlot++; }
		if (select > 0 && currentSlot > 0) { currentSlot--; }

		selectGFX.fillAmount = 0;
		selectGFX.transform.position = weaponSlots[currentSlot].transform.position;

        // The slot's stored index becomes currentWeapon, and WeaponChoice(0) redraws it without
        // stepping.
        currentWeapon = setSelections[currentSlot];
        WeaponChoice(0);

        for (int i = 0; i < weaponSlots.Length; i++)
        {
            Image thisSlot = weaponSlots[i];
            if (i != currentSlot) { thisSlot.color = unSelectedSlot; }
            else { thisSlot.color = selectedSlot; }
        }
    }

    void WeaponChoice(float select)
    {
		// Every call, including a refresh with 0, starts the current slot shaking.
		if (enableUnnecessaryShakeFeature) { m_unnecessaryShakeFeature[currentSlot] = 3.0f; }
        bool isUnique = false;
        int steps = 0;

        if (select > 0)
        {
            // Steps forward with wraparound until no other slot holds the same index; after one full
            // round with none free the slot is left empty (-1).
            while (!isUnique && steps++ < availableWeapons.Length)
            {
				AudioManager.instance.Play("summonSelect02");
			
                currentWeapon += 1;
                if (currentWeapon >= availableWeapons.Length) { currentWeapon = 0;}

                isUnique = true;
                for (int i = 0; i < setSelections.Length; i++)
                {
                    if (i != currentSlot)
                    {
                        if (setSelections[i] == currentWeapon) { isUnique = false; }
                    }
                }
            }
        }

        if (select < 0)
        {
            // Mirrors the forward search but steps down, wrapping below 0 to the last index. A
            // slot at -1 starts from the last weapon.
            while (!isUnique && steps++ < availableWeapons.Length)
            {
				AudioManager.instance.Play("summonSelect02");
				
				currentWeapon -= 1;
                if (currentWeapon <= -1) { currentWeapon = availableWeapons.Length - 1; }

                isUnique = true;
                for (int i = setSelections.Length - 1; i > -1; i--)
                {
                    if (i != currentSlot)
                    {
                        if (setSelections[i] == currentWeapon) { isUnique = false; }
                    }
                }
            }
        }

        // With three available weapons and the other slots holding 0, 1 and 2, every step
        // collides, steps reaches 3 and the slot becomes empty. With a select of 0 no search runs
        // and currentWeapon is kept.
        if (select != 0 && !isUnique) { currentWeapon = -1; }
        setSelections[currentSlot] = currentWeapon;
		if (currentWeapon == -1) { selectedWeapons[currentSlot] = null; }

        if (currentWeapon > -1) {
			selectedWeapons[currentSlot] = availableWeapons[currentWeapon];
			// Indexes weaponMeshes by the same value, which relies on it staying aligned with
			// availableWeapons.
			weaponMeshFilter.mesh = weaponMeshes[currentWeapon];
			weaponMeshRend.material = availableWeapons[currentWeapon].weaponMaterial;

			weaponSlots[currentSlot].sprite = availableWeapons[currentWeapon].WeaponIcon;

            // Text Sliding
       
			m_nameTextGoal = availableWeapons[currentWeapon].WeaponName;
			m_descTextGoal = availableWeapons[currentWeapon].WeaponDescription;

			// Clearing the texts and positions restarts the reveal for the new weapon.
			weaponName.text = string.Empty;
			weaponDescription.text = string.Empty;
			m_nameTextPos = 0;
			m_descTextPos = 0;
        }
        else
        {
            // An empty slot shows the empty sprite, hides the preview mesh and types out
            // placeholder text.
            weaponSlots[currentSlot].sprite = emptySlot;
			weaponMeshFilter.mesh = null;
			weaponMeshRend.material = null;

			m_nameTextGoal = "Empty Slot";
			m_descTextGoal = "Select a weapon to summon.";
			
			m_nameTextPos = 0;
			m_descTextPos = 0;
        }
    }
}
