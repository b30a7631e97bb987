/*
 * Stage picker. The arrow keys move the index within the Stages array, and each move starts the
 * icon animation and ChangePreview. ChangePreview blocks input for 0.56 s and swaps the title and
 * icon 0.36 s in. Initialize loads the scene whose build index is the selection plus one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelection : MonoBehaviour
{
    int CurrentSelection;
    bool isBuffering;
    AudioSource aSrc;
    
    [Header("StageDisplay")]
    public Image StageIco;
    Sprite PreviewGraphic;
    public Text StageTitle;

    [Header("Stage Listing")]
    public StageInfo[] Stages;
    
    //List of References
    StageInfo StageRef;

    void Awake()
    {
        // Needs an object named AudioManager that carries an AudioSource.
        aSrc = GameObject.Find("AudioManager").GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Stages must contain at least one entry, or this index fails.
        StageRef = Stages[CurrentSelection];
        StageTitle.text = Stages[CurrentSelection].StageName;
        PreviewGraphic = Stages[CurrentSelection].StageIcon;
        StageIco.sprite = PreviewGraphic;
    }

    void Update()
    {
        if(!isBuffering)
        {
            // The bounds check stops the index at the last entry, for example 3 when there are
            // four stages.
            if(Input.GetKeyDown(KeyCode.RightArrow) && CurrentSelection < Stages.Length - 1)
            {
                CurrentSelection += 1;

                //Animate Ico
                StageIco.GetComponent<Animator>().SetTrigger("SwitchIt");

                //Buffer
                StartCoroutine("ChangePreview");
            }
            if(Input.GetKeyDown(KeyCode.LeftArrow) && CurrentSelection > 0)
            {
                //Downgrade
                CurrentSelection -= 1;

                //Animate Ico
                StageIco.GetComponent<Animator>().SetTrigger("SwitchIt");

                //Buffer
                StartCoroutine("ChangePreview");
            }
        }
    }

    public IEnumerator ChangePreview()
    {
        isBuffering = true;

        // The swap waits for scaled time, 0.36 s into the icon animation. The second wait brings
        // the input lock to 0.56 s in total.
        yield return new WaitForSeconds(0.36f);
    
        //Change Values
        StageRef = Stages[CurrentSelection];
        StageTitle.text = Stages[CurrentSelection].StageName;
        PreviewGraphic = Stages[CurrentSelection].StageIcon;
        StageIco.sprite = PreviewGraphic;

        yield return new WaitForSeconds(0.20f);

        isBuffering = false;
    }

    public void Initialize()
    {
        // Build indices are offset by one, so selection 0 loads scene 1.
        UnityEngine.SceneManagement.SceneManager.LoadScene(CurrentSelection + 1);
    }
}
