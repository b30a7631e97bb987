using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spins the attached UI image continuously; the rates are in degrees per second.
/// </summary>
public class RotateImage : MonoBehaviour
{
    public Image imgUI;

    public float RotX;
    public float RotY;
    public float RotZ;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any Inspector-assigned image with the one on this object.
        imgUI = gameObject.GetComponent<Image>();   
    }

    // Update is called once per frame
    void Update()
    {
        imgUI.rectTransform.Rotate(RotX * Time.deltaTime, RotY * Time.deltaTime, RotZ * Time.deltaTime);
    }
}
