/*
 * Spawns random car prefabs at this object's position and gives each a random path, keeping the
 * list under MaxCars. canSpawn lets only one SpawnCar coroutine wait at a time, and reaching
 * MaxCars stops all pending spawns. Destroyed cars show up as null entries and are removed from
 * the list, which frees room for new spawns.
 */
using System.Collections;
using System.Collections.Generic;
using PathCreation;
using UnityEngine;

public class CarSpawner : MonoBehaviour
{
    public Transform InstantiateParent;

    public GameObject[] carsToSpawn;
    public PathCreator[] paths;
    public List<GameObject> Cars = new List<GameObject>();

    public float MinSpawnRate;
    public float MaxSpawnRate;

    public int MaxCars;

    private float cooldown;
    private bool canSpawn = true;

    private void Awake()
    {
        // This only logs; Update still runs with an empty array.
        if(carsToSpawn.Length == 0)
        {
            Debug.Log("There are zero cars to spawn. Please correct in inspector.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Spawn car
        if (Cars.Count < MaxCars && canSpawn)
        {
            StartCoroutine("SpawnCar");
        }

        if (Cars.Count >= MaxCars)
        {
            StopAllCoroutines();
        }

        //Clear null object out of Lit
        for (int i = 0; i < Cars.Count; i++)
        {
            GameObject currentObj = Cars[i];
            if (currentObj == null)
            {
                Cars.Remove(currentObj);
            }
        }
    }

    IEnumerator SpawnCar()
    {
        canSpawn = false;
        // The delay is a random value between MinSpawnRate and MaxSpawnRate, multiplied by this
        // frame's deltaTime.
        yield return new WaitForSeconds(Random.Range(MinSpawnRate, MaxSpawnRate) * Time.deltaTime);

        // The count is rechecked because it may have changed during the wait.
        if (Cars.Count < MaxCars)
        {
            GameObject newCar = Instantiate(carsToSpawn[Random.Range(0, carsToSpawn.Length)], transform.position, Quaternion.identity, InstantiateParent);
            // CarBehavior keeps driving only while this path reference is non-null.
            newCar.GetComponent<PathFollower>().pathCreator = paths[Random.Range(0, paths.Length)];
            Cars.Add(newCar);
        }

        canSpawn = true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "carspawner_ico.png");
    }
}
