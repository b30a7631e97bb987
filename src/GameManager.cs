/*
 * Keeps one game-wide manager that persists across scene loads. At start it splits the weapon and
 * character banks into locked and unlocked lists, and it handles stage loading, resets, death and
 * debug keys. Other scripts reach it through the static instance. For example, Player reads
 * unlockedCharacters, selectedCharacter and FallResetDistance, and calls ResetStage and
 * DeathEvent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    
    [Header("Player Prefs")]
    public CharacterPrefs charPrefs;

    [Header("Weapon Prefs")]
    public WeaponPrefs weaponPrefs;

    [Header("Stage Prefs")]
    public int setStage;
    public bool gameSessionStarted = false;

    [Header("Controller Settings")]
    public bool UsingJoyPad = false;

    /// <summary>
    /// Player uses this as an index into unlockedCharacters, so it counts unlocked entries, not
    /// positions in the whole bank.
    /// </summary>
    public int selectedCharacter = 1;

    public int FallResetDistance = -10;

    private void Awake()
    {
        // A second manager that arrives with a new scene destroys itself and returns before
        // DontDestroyOnLoad, so the first manager and its lists stay in charge.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        InitWeaponPrefs();
        InitCharPrefs();
    }

    void InitWeaponPrefs()
    {
        // Each bank entry goes into exactly one of the two lists; the lists are appended to and
        // not cleared first.
        foreach (WeaponType w in weaponPrefs.WeaponsBank)
        {
            if (w.startLocked)
            {
                weaponPrefs.lockedWeapons.Add(w);
            }
            else
            {
                weaponPrefs.unlockedWeapons.Add(w);
            }
        }
    }

    void InitCharPrefs()
    {
        foreach (CharacterInfo w in charPrefs.CharacterBank)
        {
            if (w.startLocked)
            {
                charPrefs.lockedCharacters.Add(w);
            }
            else
            {
                charPrefs.unlockedCharacters.Add(w);
            }
        }
    }

    void Update()
    {
        DebugCommands();
    }
    void DebugCommands()
    {
        if (Input.GetButtonDown("Submit"))
        {
            AudioManager.instance.Play("playerspawn");
            ResetStage();
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            ResetApplication();
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            if (!UsingJoyPad)
            {
                AudioManager.instance.Play("playerspawn");
                UsingJoyPad = true;
            }
            else
            {
                AudioManager.instance.Play("playerspawn");
                UsingJoyPad = false;
            }
        }
    }

    public void DeathEvent()
    {
        AudioManager.instance.StopAllLoops();
        AudioManager.instance.Play("gameOver");
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        gameSessionStarted = false;
        // Sets the camera to orbit the player and zeroes the player body's velocity, then shows
        // the game-over fade.
        CameraFollowTELRILIN.current.loopAroundPlayer = true;
        Player.current.playerRB.velocity = Vector3.zero;
        CharacterUI.current.GameOverFade.SetActive(true);
    }

    public void ResetApplication()
    {
        Time.timeScale = 1;
        gameSessionStarted = false;
        setStage = 0;
        AudioManager.instance.Play("playerspawn"); 
        SceneManager.LoadScene("Scene_MainMenu");
    }

    public void LoadStage()
    {
        StartCoroutine("LoadAsync");
    }

    private System.Collections.IEnumerator LoadAsync()
    {
        // Loads the scene whose build index is setStage, yielding one frame at a time until
        // loading finishes.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(setStage);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    public void ResetStage()
    {
        Scene getCurrentStage = SceneManager.GetActiveScene();
        AudioManager.instance.StopAllLoops();
        gameSessionStarted = false;
        // Reloads the active scene by its build index, which rebuilds every object in that scene.
        SceneManager.LoadScene(getCurrentStage.buildIndex);
    }
}
