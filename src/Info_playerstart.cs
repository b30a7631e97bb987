/*
 * Acts as a spawn marker. In Awake it snaps the camera to its own pose and loads the player
 * prefab. In Start it spawns the player under the ---Player object with the marker's rotation,
 * points the camera at CameraFollow and then removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Info_playerstart : MonoBehaviour
{
    GameObject PlayerSpawn;
    CameraFollowTELRILIN camInf;

    private void Awake()
    {
        camInf = FindObjectOfType<CameraFollowTELRILIN>();
        camInf.transform.position = transform.position;
        camInf.transform.rotation = transform.rotation;

        PlayerSpawn = Resources.Load("resource_player/Player") as GameObject;
    }
    private void Start()
    {
        GameObject SpawnPlayer = Instantiate(PlayerSpawn, transform.position, Quaternion.identity, GameObject.Find("---Player").transform);
        SpawnPlayer.name = "Player";
        SpawnPlayer.transform.rotation = transform.rotation;
        camInf.CameraFollowObj = GameObject.Find("CameraFollow");
        Destroy(gameObject);
    }
}
