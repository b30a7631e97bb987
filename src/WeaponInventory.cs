/*
 * Runs a radial weapon wheel. While WeaponSwitch is held, time is paused and a stick angle or
 * smoothed mouse angle picks one of five 72-degree sectors, highlighting and enlarging that slot.
 * On release, time and color depth are restored, and weapons switch at once if the current weapon
 * is inactive. Otherwise isSwitching stays set and is mirrored into playerWep.switchBuffer each
 * frame until a later frame performs the switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponInventory : MonoBehaviour 
{
	public static WeaponInventory current;

	// References
	Player playerInf;
	Weapon playerWep;

	Scr_QualityCrush qCrush;

	[Header("Weapon Inventory")]
	public Image[] wepSlots = new Image[5];
	public Image[] wepRing = new Image[5];

	public GameObject wepInvCanvas;
	public Animator wepInvAnim;
	public Animator wepSwitchAnim;
	public Image wepSwitchIco;

	public Color unSelectedSlot;
	public Color selectedSlot;
	public Color overheatedSlot;
	public Image selectGFX;

	bool wepInvEnabled = false;

	public Image pointer;

    float m_angle;
    Vector2 m_angleSmoothing;
	/// <summary>
	/// Last wheel selection. When toSelect differs from it, a new pick is marked and the select
	/// sound plays.
	/// </summary>
	int m_wep = 4;

	int toSelect;
	bool isSwitching;

	void Awake() { current = this; }

	void Start () 
	{
		playerInf 	= Player.current;
		playerWep 	= playerInf.playerWep;

		qCrush = Camera.main.GetComponent<Scr_QualityCrush>();

		foreach (Image slot in wepSlots) { slot.color = unSelectedSlot; }
		wepInvCanvas.SetActive(false);
	}
	
	void Update() 
	{
		if (playerInf.isDead)
		{
			wepInvCanvas.SetActive(false);
			return;
		}

		// Assigns isSwitching into playerWep.switchBuffer and feeds the same value to the
		// animator.
		wepSwitchAnim.SetBool("isEnabled", playerWep.switchBuffer = isSwitching);

		WepInventory();
	}

	public void AddWep(int slotNum, Sprite wepIcon) { wepSlots[slotNum].sprite = wepIcon; }

	void WepInventory()
	{
		void SelectWeapon()
		{
			selectGFX.fillAmount = 0;
			AudioManager.instance.Play("wepSelect");
		}

		int weapon = playerWep.currentWeapon;

        if (GameManager.instance.UsingJoyPad)
        {
            // A centred stick keeps the current choice.
            if (Input.GetAxisRaw("Joy_LStick Vertical") != 0.0f || Input.GetAxisRaw("Joy_LStick Horizontal") != 0.0f)
                m_angle = Mathf.Atan2(Input.GetAxisRaw("Joy_LStick Vertical"), Input.GetAxisRaw("Joy_LStick Horizontal")) 
                * Mathf.Rad2Deg + 18.0f;
        }
        else
            m_angleSmoothing = m_angleSmoothing 
            + (new Vector2(Input.GetAxis("WepInv_MouseX"), Input.GetAxis("WepInv_MouseY")) - m_angleSmoothing) * 0.2f;

        // Each frame the mouse vector moves a fifth of the way toward the current input. The angle
        // follows only once that smoothed vector is longer than 2, so small jitters leave the
        // choice alone.
        if (m_angleSmoothing.magnitude > 2.0f)
            m_angle = Mathf.Atan2(m_angleSmoothing.y, m_angleSmoothing.x) * Mathf.Rad2Deg + 18.0f;

		if (toSelect == weapon) { isSwitching = false; }
		// Uses unscaled time because the wheel sets timeScale to 0. At 4.5 per second the fill
		// takes about 0.22 s.
		if (selectGFX.fillAmount < 1) { selectGFX.fillAmount += 4.5f * Time.unscaledDeltaTime; }

        selectGFX.transform.position = wepSlots[toSelect].transform.position;

        for (int i = 0; i < wepSlots.Length; i++)
        {
            Image slot = wepSlots[i];
			
			// The overheat tint takes priority over the selection tint. Slots beyond the equipped
			// weapon count are never marked overheated.
			if (i < playerWep.weapons.Count && playerWep.weapons[i].isOverheating) 	{ slot.color = overheatedSlot; }
			else if (i == toSelect) 													{ slot.color = selectedSlot; }
			else 																		{ slot.color = unSelectedSlot; }
        }

        if (Input.GetButton("WeaponSwitch"))
        {
            if (wepInvEnabled == false)
            {
                Time.timeScale = 0;
                wepInvAnim.SetTrigger("enableInv");
                AudioManager.instance.Play("wepMenu");
                toSelect = weapon;
                wepInvEnabled = true;
            }

            wepInvCanvas.SetActive(true);
            // While the button is held, colorResolution drops by 1 per frame until it reaches 5.
            // Release sets it back to 20.
            if (qCrush.colorResolution > 5) { qCrush.colorResolution -= 1; }

			// Atan2 gives -180 to 180 degrees plus the offset, so negative angles are folded into
			// the 0 to 360 range.
			if (m_angle < 0.0f) { m_angle = 360.0f + m_angle; }

            for (int i = 0; i < wepRing.Length; i++)
            {
                Image ringSlot = wepRing[i];

                // Scale
                ringSlot.transform.localScale += (
                    (i == toSelect ? Vector3.one * 2.2f : Vector3.one * 1.8f) 
					- ringSlot.transform.localScale) * 0.2f;
            }

			// Align equipped weapons with angles 
			if (playerWep.weapons.Count > ((Mathf.RoundToInt(m_angle / 72.0f) < 5) ? Mathf.RoundToInt(m_angle / 72.0f) : 0))
			if (playerWep.weapons[(Mathf.RoundToInt(m_angle / 72.0f) < 5) ? Mathf.RoundToInt(m_angle / 72.0f) : 0] != null) 
				toSelect = (Mathf.RoundToInt(m_angle / 72.0f) < 5) ? Mathf.RoundToInt(m_angle / 72.0f) : 0;

            // Rotartion
            pointer.transform.rotation = Quaternion.Slerp(pointer.transform.rotation, Quaternion.Euler(0, 0, m_angle - 18.0f), 0.2f);
            if (m_wep != toSelect)
            {
                isSwitching = true;
                SelectWeapon();
            }
            m_wep = toSelect;
            wepSwitchIco.sprite = wepSlots[toSelect].sprite;
        }
        else if (wepInvEnabled == true)
        {
            selectGFX.fillAmount = 0;
            wepInvAnim.SetTrigger("disableInv");
            wepInvCanvas.SetActive(false);
            Time.timeScale = 1;
            AudioManager.instance.Stop("wepMenu");
            qCrush.colorResolution = 20;

            // If the weapon is inactive, the switch happens immediately on release. Otherwise
            // isSwitching stays set for the deferred switch below.
            if (playerWep.isWeaponActive == false && toSelect != weapon)
            {
                playerWep.WeaponSwitch(toSelect);
                isSwitching = false;
            }
            wepInvEnabled = false;
        }

        // Deferred switch: once the weapon is inactive and the wheel is closed, SwitchBuffer is
        // started on playerWep before switching.
        if (playerWep.isWeaponActive == false && isSwitching == true && wepInvEnabled == false)
        {
            playerWep.StartCoroutine("SwitchBuffer");
            playerWep.WeaponSwitch(toSelect);
            isSwitching = false;
        }
    }
}
