/*
 * Drives the in-game HUD from Player.current and its Weapon. Each Update eases the health, armor
 * and weapon-experience meters toward their ratios, and refreshes the karma swirls and face, the
 * notoriety stars and any active shake. Other scripts call the public methods to start the game,
 * shake an element, show target names and update the drift and heat bars and the weapon icon.
 * UpdateKarmaSwirls grows swirl scale and KarmaDisp shrinks it every frame; currentKarm is the
 * shared growth rate, reset whenever a karma tier is first reached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// This script acts as the runner with the code, but all assets are placed in sub-assigned categories
// i.e. Character health is under the category of "Character Attributes/Status"


public class CharacterUI : MonoBehaviour
{

    public static CharacterUI current;

    public RectTransform[] karmaSwirls = new RectTransform[4];

    [Header("Player Information")]

    public Player playerInf;

    public CharacterInfo charInf;

    Rigidbody playerRB;

    [Header("UI Elements")]

    public Vector2 m_UIOrigin;
    /// <summary>
    /// Shake radius in UI units. It is nonzero while a shake runs and cleared 0.3 s after UIShake
    /// starts one.
    /// </summary>
    public float m_UIShake;
    GameObject Interface;

    [Header("Stage Elements")]

    public Image StageLogo;

    StageInfo stageInf;

    [Header("Fades")]

    public Animator GeneralFade;

    public Animator PortalSwirl;

    public GameObject GameOverFade;

    [Header("Timer")]

    public Timer timer;

    public Animator timerAnim;

    [Header("UI Effects")]

    public Image SpeedBoostWind;

    public Animator gameStartAnim;

    public AudioClip[] gameStartSFX;

    [Header("Character Attributes/Status")]

    public Image healthMeter;
    /// <summary>
    /// Starts at 1, so the health bar eases from full on the first frames.
    /// </summary>
    private float m_UIHealthLerp = 1f;
    public Image armorMeter;

    [Header("Karma Stats")]

    public Image SukiHead;

    public Text KarmaPercent;

    public Sprite[] SukiPleasures;

    public AudioClip[] SukiSounds;

    bool yellowSound;

    bool orangeSound;

    bool redSound;

    [Header("Notoriety Stats")]

    public Image[] notoStars = new Image[6];

    public Animator notoStarAnim;

    public Sprite emptyStar;

    public Sprite filledStar;

    public Image[] overHeatBars = new Image[2];

    [Header("Weapon Information")]

    public Sprite WeaponIcoSprite;

    public Image WeaponIcon;

    public Image expFillMeter;

    public Image LvDisplay;

    public Sprite[] LvlDispSprites;

    Weapon playerWep;

    private float m_UIExpLerp;

    private float m_UIShieldLerp;

    [Header("Hoverboard Status Display")]

    public Transform driftMeter;

    public Animator driftMeterAnim;

    [Header("Target Name Display")]

    public Animator TargetDisplay;

    public Text TargetName;

    [Header("Camera Information")]

    public Image FreecamDisp;

    [Header("Debug")]

    public Text VelocityDisp;

    public Scr_QualityCrush qCrush;

    /// <summary>
    /// Growth added to every swirl's scale on each UpdateKarmaSwirls call. It accumulates across
    /// calls and is zeroed on each new karma tier.
    /// </summary>
    private float currentKarm;

    private float alphaEmission;



    void Awake()
    {
        current = this;
    }

    // Use this for initialization

    void Start()

    {

        playerInf = Player.current;

        playerRB = playerInf.playerRB;

        playerWep = playerInf.playerWep;

        driftMeter = playerInf.driftMeter;

        driftMeterAnim = playerInf.driftMeterAnim;


        stageInf = StageManager.current.StageInf;

        StageLogo.sprite = stageInf.StageLogo;

        qCrush = Camera.main.GetComponent<Scr_QualityCrush>();
        if (!stageInf.isCountDown)
        {
            timerAnim.SetTrigger("enableTimer");

        }
        else
        {
            timer.enabled = false;

        }

    }
    // Update is called once per frame
    void Update()

    {

        // Each frame closes 20% of the gap: health 50 of 100, starting from a full bar, gives 0.9
        // and then 0.82. The casts keep the ratio fractional.
        m_UIHealthLerp += ((((float)playerInf.Health / (float)playerInf.maxHealth) - m_UIHealthLerp) * 0.2f);

        healthMeter.fillAmount = m_UIHealthLerp;

        m_UIShieldLerp += ((((float)playerInf.Armor / (float)playerInf.maxArmor) - m_UIShieldLerp) * 0.2f);

        armorMeter.fillAmount = m_UIShieldLerp;

        VelocityDisp.text = playerRB.velocity.magnitude.ToString();

        WeaponIcon.sprite = WeaponIcoSprite;

        // Weapon levels are 1-based: level n picks sprite n-1 and MaxValues entry n-1 for the
        // experience ratio.
        LvDisplay.sprite = LvlDispSprites[playerWep.currentWeaponLvl - 1];

        m_UIExpLerp += (((playerWep.expDisplay / playerWep.weapons[playerWep.currentWeapon].weaponInf.MaxValues[playerWep.currentWeaponLvl - 1]) - m_UIExpLerp) * 0.2f);

        expFillMeter.fillAmount = m_UIExpLerp;


        KarmaDisp();



        NotorietyDisp();

        if (Interface != null)
        {
            // Jitters the last shaken element by up to m_UIShake on each axis around its stored
            // origin. Once m_UIShake is 0, Range(0, 0) leaves it at m_UIOrigin.
            Interface.GetComponent<RectTransform>().anchoredPosition = m_UIOrigin + new Vector2(Random.Range(-m_UIShake, m_UIShake),
            Random.Range(-m_UIShake, m_UIShake));
        }

            

    }

    public void ResetStage()
    {

        GameManager.instance.ResetStage();

    }
    public void ResetApplication()
    {

        GameManager.instance.ResetApplication();

    }

    /// <summary>
    /// On countdown stages the timer stays disabled from Start until this call, which also marks
    /// the session started.
    /// </summary>
    public void GameStartEffect()

    {
        if (stageInf.isCountDown)
        {
            timer.enabled = true;

            timerAnim.SetTrigger("enableTimer");
        }

        gameStartAnim.SetTrigger("gameStart");

        // Int Range excludes the upper bound, so every gameStartSFX clip can be picked.
        ObjectPool.PlaySound(gameStartSFX[Random.Range(0, gameStartSFX.Length)]);

        GameManager.instance.gameSessionStarted = true;

    }

    public void UpdateKarmaSwirls(float input)
    {
        // Growth compounds: each call raises currentKarm, and currentKarm is added to every
        // swirl's scale, so repeated gains swell the swirls faster until a tier change resets it.
        currentKarm += input * 0.15f * Time.deltaTime;

        for (int i = 0; i < karmaSwirls.Length; i++)
        {
            var swirl = karmaSwirls[i];
            var swirlScript = karmaSwirls[i].GetComponent<RotateImage>();

            // Spin speeds up by 4000 per second while RotZ is under 2000; KarmaDisp winds it down.
            if(swirlScript.RotZ < 2000)
                swirlScript.RotZ += 4000 * Time.deltaTime;
            // Swirl i is capped at maxScales[i], so karmaSwirls can hold at most four entries. At
            // the top face every swirl snaps to its cap.
            float[] maxScales = { .5f, 1, 1.5f, 2 };
            if(SukiHead.sprite != SukiPleasures[3])
            {
                float x = Mathf.Clamp(swirl.localScale.x + currentKarm, 0f, maxScales[i]);
                float y = Mathf.Clamp(swirl.localScale.y + currentKarm, 0f, maxScales[i]);
                float z = Mathf.Clamp(swirl.localScale.z + currentKarm, 0f, maxScales[i]);

                Vector3 newScale = new Vector3(x, y, z);

                swirl.localScale = newScale;
            }
            else
            {
                swirl.localScale = new Vector3(maxScales[i], maxScales[i], maxScales[i]);
            }
        }
    }

    /// <summary>
    /// Below the top face, swirls slow by 500 per second while above 100 and shrink 0.18 per
    /// second; at the top face they spin at a fixed 3000. The face sprite then follows karma: 20%,
    /// 50% and 100% of maxKarma select faces 1–3.
    /// </summary>
    private void KarmaDisp()
    {
        foreach(RectTransform swirl in karmaSwirls)
        {
            var swirlScript = swirl.GetComponent<RotateImage>();

            if (SukiHead.sprite != SukiPleasures[3])
            {
                if (swirlScript.RotZ > 100)
                    swirlScript.RotZ -= 500 * Time.deltaTime;

                var x = Mathf.Clamp(swirl.localScale.x, 0f, 2f);
                var y = Mathf.Clamp(swirl.localScale.y, 0f, 2f);
                var z = Mathf.Clamp(swirl.localScale.z, 0f, 2f);

                Vector3 newScale = new Vector3(x, y, z);

                newScale -= new Vector3(.18f, .18f, .18f) * (Time.deltaTime);

                swirl.localScale = newScale;
            }
            else
            {
                swirlScript.RotZ = 3000;
            }
        }

        // The highest tier is tested first, so only one face applies; for example, karma 60 of 100
        // gives face 2. No line here clears the sound flags, so each tier's sound plays once.
        if (playerInf.currentKarma >= playerInf.maxKarma)
        {
            SukiHead.sprite = SukiPleasures[3];

            if (!redSound)
            {
                ObjectPool.PlaySound(SukiSounds[2], 0.5f);
                currentKarm = 0;

                redSound = true;

            }
        }
        else if (playerInf.currentKarma >= (playerInf.maxKarma * 0.5f))
        {
            SukiHead.sprite = SukiPleasures[2];

            if (!orangeSound)
            {
                ObjectPool.PlaySound(SukiSounds[1], 0.5f);
                currentKarm = 0;

                orangeSound = true;
            }
        }
        else if (playerInf.currentKarma >= (playerInf.maxKarma * 0.2f))
        {
            SukiHead.sprite = SukiPleasures[1];

            // Only this tier activates the second swirl; reaching a higher tier directly leaves
            // its active state as it was.
            karmaSwirls[1].gameObject.SetActive(true);

            if (!yellowSound)
            {
                ObjectPool.PlaySound(SukiSounds[0], 1.0f);
                currentKarm = 0;

                yellowSound = true;
            }
        }
        else
        {
            SukiHead.sprite = SukiPleasures[0];

        }
    }

    public void NotorietyDisp()

    {
        // One star fills per 10 notoriety, up to 50; this method only fills stars and never
        // empties them.
        if (playerInf.Notoriety >= 10)
        {
            notoStars[0].sprite = filledStar;
        }

        if (playerInf.Notoriety >= 20)
        {
            notoStars[1].sprite = filledStar;
        }
        if (playerInf.Notoriety >= 30)
        {
            notoStars[2].sprite = filledStar;
        }
        if (playerInf.Notoriety >= 40)
        {
            notoStars[3].sprite = filledStar;
        }
        if (playerInf.Notoriety >= 50)
        {
            notoStars[4].sprite = filledStar;
        }
    }

    public void WeaponIconChange(Sprite wepIcon)

    {
        WeaponIcon.GetComponent<Animator>().SetTrigger("WepSwitch");

        WeaponIcoSprite = wepIcon;

    }

    public void UIShake(float velocity, GameObject UIElement)
{
        // Puts the element shaken last back in place, so a jittered position is never read as
        // the origin.
        if (Interface != null)
            Interface.GetComponent<RectTransform>().anchoredPosition = m_UIOrigin;

    Interface = UIElement;

    m_UIOrigin = Interface.GetComponent<RectTransform>().anchoredPosition;

        // A shake already in progress keeps its radius; velocity is used only when m_UIShake is 0.
        if (m_UIShake <= 0)
        {
            m_UIShake = velocity;
        }

        // Each call starts another Shake coroutine, and whichever finishes first zeroes m_UIShake.
        StartCoroutine("Shake", UIElement); 
}

    private IEnumerator Shake(GameObject UIElement)
    {
    Interface = UIElement;

    yield return new WaitForSeconds(0.3f);
        m_UIShake = 0;
        yield return null;
    }

    public void FreeCamDisplay(bool toggled)

    {

        if (toggled == true)
        {
            FreecamDisp.enabled = true;
        }

        else

        {
            FreecamDisp.enabled = false;
        }
    }

    public void DriftbarUpdate(float driftvalue)
    {
        if(driftvalue > 0)
        {
            driftMeterAnim.SetBool("isEnabled", true);
        }
        else
        {
            driftMeterAnim.SetBool("isEnabled", false);
        }
        // The value is clamped to 0–360 and then scaled by 3.7, e.g. 100 becomes 370. It is
        // written to the shared material, so every renderer using that material changes.
        driftvalue = Mathf.Clamp(driftvalue, 0, 360) * 3.7f;

        driftMeter.GetComponent<SpriteRenderer>().sharedMaterial.SetFloat("_Arc1", driftvalue);
    }

    public void HeatBarUpdate( float chargeValue)
    {
        // Fill is the charge as a fraction of the current weapon's maxEnergy.
        overHeatBars[1].fillAmount = chargeValue / playerWep.weapons[playerWep.currentWeapon].weaponInf.maxEnergy;

        // Alpha fades in or out by 0.1 per call and the bars are recolored with it. A negative
        // alpha from the float steps is clamped only after the recolor.
        if (chargeValue > 0)
        {
            if(alphaEmission < 1f)
            {
                alphaEmission += 0.1f;
            }
            
            
            foreach(Image overHeatBar in overHeatBars)
            {
                overHeatBar.color = new Color(255, 255, 255, alphaEmission);

            }
            
        }

        if (chargeValue <= 0)
        {
            if (alphaEmission > 0f)
            {
                alphaEmission -= 0.1f;
            }
            

            foreach (Image overHeatBar in overHeatBars)
            {
                overHeatBar.color = new Color(255, 255, 255, alphaEmission);

            }

        }

        if(alphaEmission < 0f)
        {
            alphaEmission = 0f;
        }


    }

    public void BoostVisual()
    {
        SpeedBoostWind.GetComponent<Animator>().SetTrigger("Init");
    }

    public void TargetNameDisplay(string name)
    {
        // Stopping the old timer by name restarts the 1.8 s hide delay, so each new name stays up
        // for the full time.
        StopCoroutine("TNDispTimer");

        TargetDisplay.SetBool("enabled", true);
        TargetName.text = name;

        StartCoroutine("TNDispTimer");
    }

    private IEnumerator TNDispTimer()
    {
        yield return new WaitForSeconds(1.8f);
        TargetDisplay.SetBool("enabled", false);
    }
}
