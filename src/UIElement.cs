/*
 * Finds CharacterUI on the EventSystem object and forwards shakes of this object to it.
 */
using UnityEngine;

public class UIElement : MonoBehaviour
{
    CharacterUI UI;
    public float ShakeVelocity;

    void Start() { UI = GameObject.Find("EventSystem").GetComponent<CharacterUI>(); }

    void ShakeEffect() { UI.UIShake(ShakeVelocity, this.gameObject); }
}
