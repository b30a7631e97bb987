/*
 * Destroys its GameObject as soon as it wakes, so it never stays in the running scene.
 */
using UnityEngine;

public class EditorObj : MonoBehaviour
{
    void Awake()
    {
        Destroy( gameObject );
    }
}
