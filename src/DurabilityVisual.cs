/*
 * Swaps a destructible's material as its Target health falls, first to a damaged look and then to
 * rubble, and plays a damage sound once at each stage.
 */
using UnityEngine;

public class DurabilityVisual : MonoBehaviour
{
    [Header("Entity Information")]
    Target target;

    [Header("Trigger Variables")]
    public int numForDamaged;
    public int numForRubble;
    bool isDamaged;
    bool isRubble;

    [Header("Visuals")]
    Renderer rend;
    public Material Damaged;
    public Material Rubble;
    public GameObject DestroyedModel;
    AudioSource aSrc;
    // Start is called before the first frame update
    void Start()
    {
        target = GetComponent<Target>();
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag makes its stage fire only once. With thresholds 30 and 10, health 25 shows
        // Damaged and health 5 later shows Rubble, while a drop straight to 5 runs both steps in
        // the same frame.
        if (target.Health <= numForDamaged && !isDamaged)
        {
            rend.material = Damaged;
            AudioManager.instance.Play("destructible_dmg");
            isDamaged = true;
        }
        if (target.Health <= numForRubble && !isRubble)
        {
            rend.material = Rubble;
            AudioManager.instance.Play("destructible_dmg");
            isRubble = true;
        }
    }
}
