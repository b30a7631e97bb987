using UnityEngine;

public class RemoveOnPlayerDeath : MonoBehaviour
{
    Player playerInf;
    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; the object is gone once the player is marked dead.
        if (playerInf.isDead)
        {
            Destroy(gameObject);
        }
    }
}
