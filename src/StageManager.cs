using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets up stage rules from StageInfo and reveals win objects once enough karma is collected.
/// </summary>
public class StageManager : MonoBehaviour
{
    public static StageManager current;

    [Header("Player Information")]
    Player playerInf;
    float playerKarma;

    [Header("Stage Information")]
    public StageInfo StageInf;
    public float KarmaNeeded;
    Image StageLogo;

    [Header("UI")]
    CharacterUI charUI;

    [Header("Fades")]
    public Animator fadeAnim;

    [Header("Enable Upon Winning")]
    public GameObject[] ObjectsToEnable;

    void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Undoes a timeScale of 0 left by menu transitions or pause before this scene loaded.
        Time.timeScale = 1; //Prevent scaling...

        //Open the stage    
        fadeAnim.SetTrigger("OpenFade");

        //Player Ref
        playerInf = Player.current;
        charUI = CharacterUI.current;

        //Check first
        if(StageInf.DisplayLogo == false)
        {
            charUI.StageLogo.enabled = false;
        }

        //Check if countdown is enabled
        if(StageInf.isCountDown)
        {
            Timer.current.isCountingDown = true;
            Timer.current.startTime = StageInf.stageTime;
        }

        //Set Karma
        playerInf.maxKarma = StageInf.KarmaNeeded;
        KarmaNeeded = StageInf.KarmaNeeded;

        //Set Fall Reset
        GameManager.instance.FallResetDistance = StageInf.FallReset;
    }

    void Update()
    {
        //Simply check every frame for karma, if we go beyond what it needs then reveal the specified game object.
        //We can beat the condition in the middle of the fight, and need a visual que for the player.
        if(playerInf.currentKarma >= KarmaNeeded)
        {
            // Runs every frame after the goal is met; SetActive on already active objects is
            // harmless.
            foreach(GameObject gmo in ObjectsToEnable)
            {
                // Skips array slots left empty or destroyed.
                if(gmo != false)
                {
                    gmo.SetActive(true);
                }
            }
        }
    }

}
