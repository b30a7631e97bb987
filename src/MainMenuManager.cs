using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [Header("UI Panels")]
    //Transition to another canvas for settings.
    public GameObject MainMenuCanvas;
    public GameObject SettingsCanvas;
    public GameObject SupportCanvas;
    public GameObject StageSelectCanvas;

    bool SelectExitApp;

    [Header("Fade")]
    public Animator fadeAnim;

    // Start is called before the first frame update
    void Start()
    {
        //Cursor Settings
        MainMenuCanvas.SetActive(true);
        SettingsCanvas.SetActive(false);
        StageSelectCanvas.SetActive(false);
        SupportCanvas.SetActive(false);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void BeginDemo(int stageNum)
    {
        // Freezes gameplay; the wait below uses realtime so it still completes.
        Time.timeScale = 0;
        fadeAnim.SetTrigger("CloseFade");
        StartCoroutine("StartGame", stageNum);
    }

    IEnumerator StartGame(int stageNum)
    {
        // Gives the 0.9 s close fade time to finish before the scene swaps.
        yield return new WaitForSecondsRealtime(0.9f);

        //Set the stage if applicable.
        GameManager.instance.setStage = stageNum;

        //Load the next scene.
        SceneManager.LoadScene("Scene_SukiHub");

        yield return null;
    }

    public void OpenPatreon()
    {
        Application.OpenURL("https://www.patreon.com/example_creator");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/example_creator");
    }    

    public void OpenDiscord()
    {
        Application.OpenURL("https://discord.gg/EXAMPLE");
    }

    public void SelectFullScreen()
    {
        // ScreenMode 1 means fullscreen, 0 windowed; PlayerSettings reads it at start.
        PlayerPrefs.SetInt("ScreenMode", 1);
        Screen.fullScreen = true;
    }    

    public void SelectWindowed()
    {
        PlayerPrefs.SetInt("ScreenMode", 0);
        Screen.SetResolution(950, 480, false);
    }

    public void ExitApp()
    {
        //Prevent spamming, but also indicate that we are using the Exit App.
        if(!SelectExitApp)
        {
            SelectExitApp = true;
            Time.timeScale = 0;

            //Start the exit.
            StartCoroutine("StartExitApp");
        }
    }

    IEnumerator StartExitApp()
    {
        //Play Exit sound
        AudioManager.instance.Play("menu_byebye");

        //Initiate any animation. (If applicable)
        fadeAnim.SetTrigger("CloseFade");

        //Prevent having this execute immediately.
        yield return new WaitForSecondsRealtime(0.9f);
        // Has no effect in the editor; only quits built players.
        Application.Quit();

        yield return null;
    }
}
