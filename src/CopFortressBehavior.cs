/*
 * Once the player's notoriety reaches the threshold, turns on the fortress animation and keeps
 * asking the spawner for random NPCs. It asks while fewer than maxSpawns of them are alive. The
 * spawner's own session flag limits actual spawns to one per spawnRate.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopFortressBehavior : MonoBehaviour
{
    private Player playerInf;
    public Animator fortAnim;
    [Range(0, 50)]
    public int notorietyNeeded = 50;

    private List<GameObject> spawnedNpcs = new List<GameObject>();
    public NpcSpawner spawner;
    public int maxSpawns = 5;

    public GameObject[] npcsToSpawn;

    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
        // Shares the spawner's list object, so its pruning of destroyed NPCs shows up in this
        // count.
        spawnedNpcs = spawner.spawnedNpcs;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerInf.Notoriety >= notorietyNeeded)
        {
            fortAnim.SetBool("isEnabled", true);
            if (spawner)
            {

                if (spawnedNpcs.Count < maxSpawns)
                {
                    // Integer Random.Range excludes the upper bound, so any index from 0 to Length
                    // - 1 can be chosen.
                    spawner.EmitSpawnSession(npcsToSpawn[Random.Range(0, npcsToSpawn.Length)]);
                }

            }
        }
      
    }
}
