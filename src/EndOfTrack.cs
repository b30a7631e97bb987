using UnityEngine;

/// <summary>
/// On player contact, turns off hoverboard control, sends Finnish, shows the win graphic and resets
/// the stage 3 s later.
/// </summary>
public class EndOfTrack : MonoBehaviour
{
    public GameObject WinGFX;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerHoverBoard>().enabled = false;
            // SendMessage reaches every script on the player object with a Finnish method.
            other.SendMessage("Finnish");

            GameManager gameMan = FindObjectOfType<GameManager>();

            Invoke("DelayToWin", 3f);

            WinGFX.SetActive(true);
        }
    }

    void DelayToWin()
    {
        FindObjectOfType<GameManager>().ResetStage();
    }
}
