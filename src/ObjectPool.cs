using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


/// <summary>
/// Singleton pool; slot 0 is always the audio player prefab, so user prefabs sit at index 1 and up.
/// </summary>
public class ObjectPool : MonoBehaviour {
	[Header("Object Pool - Settings")]
	[Tooltip("This resets various components that come packed with Unity. The Read Me file has more details on which components these are.")]
	public bool resetUnityComponents = true;

    [Tooltip("If this is active, the pool will reset more details based on the orignal prefab's condition. This is REALLY performance intensive, and is for special use cases.")]
    public bool resetDeep;

    [Space]
	[Tooltip("Whether or not the ObjectPool will randomize particle systems on spawn. This is just in case you might have your own code for the particle system's behavior.")]
	public bool randomizeParticles = true;

	//*** THIS IS THE "MANAGER" TYPE CLASS ***//

	/// <summary>
	/// The current default instance of the ObjectPool class.
	/// </summary>
	public static ObjectPool current;

	/// <summary>
	/// The list of prefab objects the ObjectPool is allowed to store, if they can be referenced.
	/// </summary>
	[Header("Object Pool - Prefabs")]
	public List<GameObject> objects;

	[Space]
	/// <summary>
	/// The list of active object lists.
	/// </summary>
	public List<List<GameObject>> objectLists;

	[Space]
	/// <summary>
	/// A hidden variable that references the Audio Tool object. Set to HideInInspector, because it shouldn't be changed in the inspector
	/// </summary>
	[HideInInspector]
	public GameObject audiotool;

	[Space]
	[HideInInspector]
	public int listSize = 4;
	private UnityAction<Scene, LoadSceneMode> sceneHandler;
	void Start() {
		// A second pool destroys itself so only one instance stays across scenes; a pool that Validate
		// already started keeps its lists when the engine calls Start.
		if (current != null && current != this) {
			Destroy(gameObject);
			return;
		} else if (current == this) {
			return;
		} else {
			ObjectPool.current = this;
			sceneHandler = (Scene scene, LoadSceneMode mode) => {
				// When the Scene changes, default to removing all active instances of the objects available to the ObjectPool.
				RemoveInstances();
			};
			SceneManager.sceneLoaded += sceneHandler;
		}

		audiotool = Resources.Load<GameObject>("ObjectPooling/Internal/AudioPlayerObject");

		// If the object is not in the list of objects, and its size is 0, add the Audio Tool object by default.
		if (objects.Count == 0) {
			// Ensures the audio prefab is at index 0, which PlaySound and INTERNAL_SPAWN rely on.
			objects.Insert(0, audiotool);	
		} else if (objects[0] != audiotool) {
			objects.Insert(0, audiotool);
		}

		// Automatically disable collisions with the infinite layer because it will cause performance issues.
		// Probably do not use the infinite layer!
		// Feel free to disable this in newer Unity updates.
		for (int i = 0; i < 31; i++) {
			// Turns off 2D collisions between layers 0 to 30 and layer 31.
			Physics2D.IgnoreLayerCollision (i, 31, true);
		}

		DontDestroyOnLoad (this.gameObject);
		objectLists = new List<List<GameObject>>();
		for (int i = 0; i < objects.Count; i++) {
			List<GameObject> list = new List<GameObject>();
			objectLists.Add(list);
			// Prewarms listSize inactive copies of each prefab under the pool object.
			for (int j = 0; j < listSize; j++) {
                GameObject g = Instantiate(objects[i], Vector3.zero, objects[i].transform.rotation);

                g.transform.SetParent(this.gameObject.transform);
                g.SetActive(false);
				objectLists [i].Add (g);
			}
		}
	}

	void OnDestroy() {
		SceneManager.sceneLoaded -= sceneHandler;
		// A duplicate that destroys itself leaves the surviving pool's objects alone.
		if (current == this) {
			RemoveInstances ();
		}
	}

	void OnDisable() {
		if (current == this) {
			RemoveInstances ();
		}
	}

	public static void Validate() {
		if (current == null) {
			GameObject g = Instantiate (Resources.Load ("ObjectPooling/ObjectPool") as GameObject, Vector3.zero, Quaternion.identity);
			// Calls Start directly so current and objectLists exist before the caller continues.
			g.GetComponent<ObjectPool>().Start();
		} else {
			
			return;
		}
	}

	public static void RemoveInstances() {
		Validate ();
		for (int i = 0; i < current.objectLists.Count; i++) {
			for (int j = 0; j < current.objectLists [i].Count; j++) {
				Remove (current.objectLists [i] [j]);
			}
		}
		// Also returns children added to the pool object outside the tracked lists.
		foreach (Transform child in current.transform.GetComponentInChildren<Transform>()) {
			if (child.gameObject != current.gameObject) {
				Remove (child.gameObject);
			}
		}
	}

	/// <summary>
	/// Same as RemoveInstances but keeps the list at index IgnoreID active; this index counts the
	/// audio slot.
	/// </summary>
	public static void RemoveInstances(int IgnoreID) {
		Validate ();
		for (int i = 0; i < current.objectLists.Count; i++) {
			for (int j = 0; j < current.objectLists [i].Count; j++) {
				if (i != IgnoreID) {
					Remove (current.objectLists [i] [j]);
				}
			}	
		}
	}

	public static GameObject Spawn(int ID, Vector3 position, Quaternion rotation) {
		Validate ();
		// IDs here exclude the audio slot, so ID 0 maps to list 1; -1 fails without a log message.
		if (ID < 0 || ID + 1 >= current.objectLists.Count) {
			if (ID != -1) {
				Debug.Log ("Invalid ID detected. Prevented object spawn from happening.");
			}
			return null;
		} else {
			// The +1 shifts past the audio slot at index 0.
			return INTERNAL_SPAWN (ID + 1, position, rotation);
		}
	}

	/// <summary>
	/// Matches by prefab reference and uses the raw index, including the audio slot; with
	/// duplicates the last match wins.
	/// </summary>
	public static GameObject Spawn(GameObject objectToSpawn, Vector3 position, Quaternion rotation) {
		Validate ();
		int ID = -1;
		// Search for each element stored in ObjectPool's list of stored game objects. If this object is there, then
		// Let's Spawn that object directly. This fills in for the "ID spawning" part of the get object function.
		for (int i = 0; i < current.objects.Count; i++) {
			if (current.objects [i] == objectToSpawn) {
				ID = i;
			}
		}
		if (ID < 0 || ID > current.objectLists.Count) {
			if (ID != -1) {
			Debug.Log ("Invalid ID detected. Prevented object spawn from happening.");
			} 
			return null;
		} else {
			return INTERNAL_SPAWN (ID, position, rotation);
		}

	}

	public static void LoadScene(string scene) {
		RemoveInstances();
		SceneManager.LoadScene(scene);
	}

	public static GameObject Spawn(string name, Vector3 position, Quaternion rotation) {
		Validate ();
		int ID = -1;
		// Search for each element stored in ObjectPool's list of stored game objects. If this object is there, then
		// Let's Spawn that object directly. This fills in for the "ID spawning" part of the get object function.
		for (int i = 0; i < current.objects.Count; i++) {
			if (current.objects [i].name == name) {
				ID = i;
			}
		}
		if (ID < 0 || ID > current.objectLists.Count) {
			if (ID != -1) {
			Debug.Log ("Invalid ID detected. Prevented object spawn from happening.");
			}
			return null;
		} else {
			return INTERNAL_SPAWN (ID, position, rotation);
		}

	}

	/// <summary>
	/// Parks the object inactive at the origin under the pool so INTERNAL_SPAWN can reuse it.
	/// </summary>
	public static void Remove(GameObject item) {
		Validate ();	
		if (item != null) {
			if (item.gameObject.GetComponent<Transform> ().parent != current.gameObject.transform) {
				item.gameObject.GetComponent<Transform> ().SetParent (current.gameObject.transform);
			}
			item.gameObject.GetComponent<Transform> ().position = Vector3.zero;
			item.gameObject.GetComponent<Transform> ().rotation = Quaternion.identity;
			item.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Plays a 2D sound on a pooled audio player at full volume.
	/// </summary>
	public static void PlaySound(AudioClip audioToPlay) {
		Validate ();
		GameObject audiotool = INTERNAL_SPAWN (0, Vector3.zero, Quaternion.identity);
		audiotool.GetComponent<AudioSource> ().pitch = 1;
		audiotool.GetComponent<AudioSource> ().volume = 1;
		audiotool.GetComponent<AudioSource> ().PlayOneShot (audioToPlay);
		audiotool.GetComponent<AudioSource> ().spatialize = false;
		audiotool.GetComponent<AudioSource> ().spatialBlend = 0;
	}

	public static void PlaySound(AudioClip audioToPlay, float volume) {
		Validate ();
		GameObject audiotool = INTERNAL_SPAWN (0, Vector3.zero, Quaternion.identity);
		audiotool.GetComponent<AudioSource> ().volume = volume;
		audiotool.GetComponent<AudioSource> ().pitch = 1;
		audiotool.GetComponent<AudioSource> ().PlayOneShot (audioToPlay);
		audiotool.GetComponent<AudioSource> ().spatialize = false;
		audiotool.GetComponent<AudioSource> ().spatialBlend = 0;
	}

	public static void PlaySound(AudioClip audioToPlay, float volume, float pitch) {

		Validate ();
		GameObject audiotool = INTERNAL_SPAWN (0, Vector3.zero, Quaternion.identity);
		audiotool.GetComponent<AudioSource> ().pitch = pitch;
		audiotool.GetComponent<AudioSource> ().volume = volume;
		audiotool.GetComponent<AudioSource> ().PlayOneShot (audioToPlay);
		audiotool.GetComponent<AudioSource> ().spatialize = false;
		audiotool.GetComponent<AudioSource> ().spatialBlend = 0;
	}
	/// <summary>
	/// Positional variants set full 3D blend at worldPoint.
	/// </summary>
	public static void PlaySound(AudioClip audioToPlay, Vector3 worldPoint) {
		Validate ();
		GameObject audioTool = INTERNAL_SPAWN (0, worldPoint, Quaternion.identity);
		audioTool.GetComponent<AudioSource> ().pitch = 1;
		audioTool.GetComponent<AudioSource> ().volume = 1;
		audioTool.GetComponent<AudioSource> ().PlayOneShot (audioToPlay);
		audioTool.GetComponent<AudioSource> ().spatialize = true;
		audioTool.GetComponent<AudioSource> ().spatialBlend = 1;
	}

	public static void PlaySound(AudioClip audioToPlay, Vector3 worldPoint, float volume) {
		Validate ();
		GameObject audioTool = INTERNAL_SPAWN (0, worldPoint, Quaternion.identity);
		audioTool.GetComponent<AudioSource> ().pitch = 1;
		audioTool.GetComponent<AudioSource> ().volume = volume;
		audioTool.GetComponent<AudioSource> ().PlayOneShot (audioToPlay);
		audioTool.GetComponent<AudioSource> ().spatialize = true;
		audioTool.GetComponent<AudioSource> ().spatialBlend = 1;
	}

	public static void PlaySound(AudioClip audioToPlay, Vector3 worldPoint, float volume, float pitch) {
		Validate ();
		GameObject audioTool = INTERNAL_SPAWN (0, worldPoint, Quaternion.identity);
		audioTool.GetComponent<AudioSource> ().pitch = pitch;
		audioTool.GetComponent<AudioSource> ().volume = volume;
		audioTool.GetComponent<AudioSource> ().PlayOneShot (audioToPlay);
		audioTool.GetComponent<AudioSource> ().spatialize = true;
		audioTool.GetComponent<AudioSource> ().spatialBlend = 1;
	}
		
	/// <summary>
	/// Reuses the first inactive copy; when none is free the list grows by one, so pools never
	/// shrink.
	/// </summary>
	public static GameObject INTERNAL_SPAWN(int ID, Vector3 position, Quaternion rotation) {
        // Search for valid objects to be recycled in the object pool. If one is found, spawn that object and quit the function automatically.
        for (int i = 0; i < current.objectLists[ID].Count; i++)
        {
            if (current.objectLists[ID][i].activeSelf == false)
            {

                current.objectLists[ID][i].GetComponent<Transform>().position = position;
                current.objectLists[ID][i].GetComponent<Transform>().rotation = rotation;
                // Restores the prefab's scale in case the reused copy was rescaled while in use.
                current.objectLists[ID][i].GetComponent<Transform>().localScale = current.objects[ID].GetComponent<Transform>().localScale;
                current.objectLists[ID][i].SetActive(true);

                // Reset physics values, is they exist in the object.
                // But only if we need to while using them for our purpose (not integrated)
                if (current.resetUnityComponents == true)
                {
                    Rigidbody rb = current.objectLists[ID][i].GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.velocity = Vector3.zero;
                        rb.angularVelocity = Vector3.zero;

                        // Deep reset also copies physics settings from the prefab, which must then
                        // carry the same Rigidbody.
                        if (current.resetDeep)
                        {
                            Rigidbody objectRB = current.objects[ID].GetComponent<Rigidbody>();

                            rb.isKinematic = objectRB.isKinematic;
                            rb.collisionDetectionMode = objectRB.collisionDetectionMode;
                            rb.mass = objectRB.mass;
                            rb.useGravity = objectRB.useGravity;
                        }
                    }

                    Rigidbody2D rb2d = current.objectLists[ID][i].GetComponent<Rigidbody2D>();
                    if (rb2d != null)
                    {
                        rb2d.velocity = Vector2.zero;
                        rb2d.angularVelocity = 0;

                        if (current.resetDeep)
                        {
                            Rigidbody2D objectRB = current.objects[ID].GetComponent<Rigidbody2D>();

                            rb2d.isKinematic = objectRB.isKinematic;
                            rb2d.collisionDetectionMode = objectRB.collisionDetectionMode;
                            rb2d.mass = objectRB.mass;
                            rb2d.gravityScale = objectRB.gravityScale;
                        }
                    }

                    if (current.resetDeep && current.objectLists[ID][i].GetComponent<SpriteRenderer>())
                    {
                        current.objectLists[ID][i].GetComponent<SpriteRenderer>().color = current.objects[ID].GetComponent<SpriteRenderer>().color;
                    }
                }

                if (current.randomizeParticles == true)
                {
                    // Automatically set the seed for the particle systemes, if they exist.
                    ParticleSystem psystem = current.objectLists[ID][i].GetComponent<ParticleSystem>();
                    if (psystem != null)
                    {
                        psystem.Stop();
                        // A new seed each spawn keeps reused particle effects from repeating
                        // exactly.
                        psystem.randomSeed = (uint)UnityEngine.Random.Range(0, 99999);
                        psystem.Play();
                    }
                }
                return current.objectLists[ID][i];
            }
        }
        // If there is no valid selection to recycle, then a new instantiation will be made of the corresponding object in the object pool index provided.
        if (ID != 0)
        {
            // A newly grown copy skips the Rigidbody reset since it starts fresh from the prefab.
            GameObject g = Instantiate(current.objects[ID], Vector3.zero, current.objects[ID].transform.rotation);

            g.transform.SetParent(current.gameObject.transform);
            current.objectLists[ID].Add(g);
            g.GetComponent<Transform>().position = position;
            g.GetComponent<Transform>().rotation = rotation;
            g.SetActive(true);
            if (current.randomizeParticles == true)
            {
                ParticleSystem psystem = g.GetComponent<ParticleSystem>();
                if (psystem != null)
                {
                    psystem.Stop();
                    psystem.randomSeed = (uint)UnityEngine.Random.Range(0, 99999);
                    psystem.Play();
                }
            }
            return g;
        }
        else
        {
            GameObject g = Instantiate(current.audiotool, Vector3.zero, current.objects[0].transform.rotation);

            g.transform.SetParent(current.gameObject.transform);
            current.objectLists[0].Add(g);
            g.GetComponent<Transform>().position = position;
            g.GetComponent<Transform>().rotation = rotation;
            g.SetActive(true);
            return g;
        }
    }
}
