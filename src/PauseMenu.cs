/*
 * Toggles pause with Cancel. Pausing shows the joypad or keyboard control panel to match
 * GameManager, opens the menu animation, frees the cursor and sets Time.timeScale to 0. A second
 * press reverses all of this. Input is ignored while the player is dead, and DialogManager
 * disables this component during dialogs.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [Header("Player Info")]
    Player playerInf;
    Weapon playerWep;

    [Header("UI Info")]
    public Transform PMenu;
    public Transform JoypadCtrlDisplay;
    public Transform KeyboardCtrlDisplay;

    Animator PauseAnim;

    bool isPaused;

    CameraFollowTELRILIN camInf;

    void Start()
    {
        //References
        playerInf = Player.current;
        playerWep = playerInf.GetComponent<Weapon>();
        PauseAnim = PMenu.GetComponent<Animator>();
        camInf = playerInf.camInf;
    }

    void Update()
    {
        //Prevent Player from moving
        if( playerInf.isDead )
            return;

        if(Input.GetButtonDown("Cancel"))
        {
            // The sound plays on both pause and unpause.
            AudioManager.instance.Play("playerspawn");
            
            if (!isPaused) //Initiating Pause Sequence
            {
                //Activate Necessary GameObject Interface Depending on bool "UsingJoyPad". Default Value is FALSE or Keyboard/Mouse
                if (GameManager.instance.UsingJoyPad == false)
                {
                    KeyboardCtrlDisplay.gameObject.SetActive(true);
                    JoypadCtrlDisplay.gameObject.SetActive(false);
                }
                else 
                {
                    KeyboardCtrlDisplay.gameObject.SetActive(false);
                    JoypadCtrlDisplay.gameObject.SetActive(true);
                }
                PauseAnim.SetBool("isPaused", true);

                //Set Cursor State
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;

                //Freeze the scene
                isPaused = true;
                Time.timeScale = 0;
                // Returns so the unpause code below does not run on the same press.
                return;
            }
            PauseAnim.SetBool("isPaused", false);

            //Set Cursor State
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            
            isPaused = false;
            // Resumes time at scale 1.
            Time.timeScale = 1;
        }
    }

}
