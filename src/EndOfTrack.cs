using UnityEngine;

/// <summary>
/// On player contact, turns off hoverboard control, finishes the timer, shows the win graphic and resets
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
            // The stage's timer stops and turns red.
            Timer.current.Finnish();

            Invoke("DelayToWin", 3f);

            WinGFX.SetActive(true);
        }
    }

    void DelayToWin()
    {
        FindObjectOfType<GameManager>().ResetStage();
    }
}
