/*
 * Spawns NPC prefabs at this transform, one per session, and pushes each off with an impulse.
 * Spawned objects are recorded in spawnedNpcs and pruned once destroyed. Callers such as the
 * fortress read that list to cap how many are alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcSpawner : MonoBehaviour
{
    public float spawnRate = 5f;

    public List<GameObject> spawnedNpcs = new List<GameObject>();

    private Player playerInf;

    public Vector3 appliedForce;

    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
    }

    // Update is called once per frame
    void Update()
    {
        // Iterates a copy, because removing from a List while enumerating it throws.
        foreach (GameObject npc in spawnedNpcs.ToArray())
        {
            if (!npc)
                spawnedNpcs.Remove(npc);

            
        }
    }

    private bool isSpawning;

    public void EmitSpawnSession(GameObject npcObject)
    {
       
        // Calls made while a session runs are ignored. StartCoroutine runs the coroutine up to its
        // first yield, so the spawn happens within this call.
        if (isSpawning == false)
            StartCoroutine("SpawnSession", npcObject);

        isSpawning = true;
        
        
    }

    IEnumerator SpawnSession(GameObject npcObject)
    {
        GameObject spawnedObj = Instantiate(npcObject, transform.position, transform.rotation);
        spawnedNpcs.Add(spawnedObj);
        // The prefab needs a Rigidbody; the impulse is in the spawned object's local axes.
        spawnedObj.GetComponent<Rigidbody>().AddRelativeForce(appliedForce, ForceMode.Impulse);
        // The flag clears only after this wait, giving at most one spawn per spawnRate seconds.
        yield return new WaitForSeconds(spawnRate);

        isSpawning = false;
        
    }
}
