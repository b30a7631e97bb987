/*
 * Runs one conversation at a time as a typewriter-style text box. StartDialog hides the HUD,
 * freezes the player and queues the dialog's sentences. DisplayNextSentence then dequeues one
 * sentence and starts TypeSentence, which appends it letter by letter. Update reads input each
 * frame: Interact moves on only once the whole sentence is shown, repeated Interact presses skip
 * the typing, and Cancel ends the dialog. The code detects that a sentence is fully shown by
 * comparing the on-screen text with dialogReference. EndDialogue restores the HUD and player
 * control and calls UnTrig on the trigger that started the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    [Header("Player Data")]
    Player playerInf;

    //Ui Elements
    [Header("UI Data")]
    public GameObject gameInterface;
    public GameObject dialogBox;
    public GameObject dialogPrompt;
    public Text dialogtext;
    PauseMenu pauseMenu;
    Animator boxAnim;
    bool canSkip;

    //Actor Info
    [Header("Actor Settings")]
    public GameObject CurrentActor;
    public GameObject ActorObj;
    public Text ActorName;
    public Image Facepic;

    VoiceType voiceInf;
    public Queue<string> sentences;
    /// <summary>
    /// Holds the full text of the sentence being typed; dialogtext.text matching it means typing is
    /// finished.
    /// </summary>
    string dialogReference;

    bool isDialogEnabled;
    /// <summary>
    /// Counts Interact presses during the current sentence and is reset to 0 for each new sentence.
    /// </summary>
    int presses;
    /// <summary>
    /// Set to 0 while typing and 1 once the end sound has played, so the sound plays once per
    /// finished sentence.
    /// </summary>
    float EndSound;

    bool voxEnabled = true;
    float voxSpeed = 0.18f;

    [Header("Text Parameters")]
    public float TextSpeed = 0.0002f;

    void Start()
    {
        playerInf = Player.current;

        sentences = new Queue<string>();

        ActorName.text = "";
        boxAnim = dialogBox.GetComponent<Animator>();
        pauseMenu = FindObjectOfType<PauseMenu>();
    }

    void Update()
    {
        // An Interact press that advances a sentence resets presses to 0 in DisplayNextSentence
        // and then raises it to 1 further down this frame. After that, two more presses reach 3
        // and reveal the whole sentence.
        int pressThreshold = 3;
        float voxThresholdSlow = 0.18f;
        float voxThresholdFast = 0.10f;

        if(isDialogEnabled)
        {
            //Go Display Next Sentence
            if(Input.GetButtonDown("Interact") && dialogtext.text == dialogReference)
            {
                DisplayNextSentence();
            }

            //End Text
            if(Input.GetButtonDown("Cancel"))
            {
                AudioManager.instance.Play("inspect");
                EndDialogue();
            }

            //Chat Going
            if(Input.GetButtonDown("Interact") && presses < pressThreshold)
            {
                presses++;
            }

            //Skip
            if(presses == pressThreshold) 
            {
                // Typing has to stop before the full text is written, or TypeSentence would keep
                // appending letters after it.
                StopAllCoroutines();
                dialogtext.text = dialogReference;
                presses = 0;
            }

            //Vox Sound
            if(voiceInf != null)
            {
                if(dialogtext.text == dialogReference)
                {
                    StopCoroutine("VoxSpeech");
                }
                else if(voxEnabled)
                {   
                    // VoxSpeech clears voxEnabled at once and sets it again after voxSpeed
                    // seconds. This gives at most one syllable every 0.18 s, or every 0.10 s while
                    // Interact is held.
                    StartCoroutine(VoxSpeech(voxSpeed));
                }
            }
            
            if(dialogtext.text == dialogReference) 
            {
                dialogPrompt.SetActive(true); //Turn On Dialog Prompt
                if(EndSound == 0)
                {
                    AudioManager.instance.Play("dialogbox_endSentence"); //Play End Sentence Sound

                    //Prevent Duplication
                    EndSound = 1;
                }    
            }
            else 
            {
                dialogPrompt.SetActive(false); //Turn off Dialog Prompt
                EndSound = 0;
            }
        }

        //Toggle Vox Speed
        if(Input.GetButton("Interact"))
        {
            voxSpeed = voxThresholdFast;
        }
        else
        {
            voxSpeed = voxThresholdSlow;
        }

    }

    /// <summary>
    /// The dialog must have a non-null sentences array. An empty array makes the first
    /// DisplayNextSentence call end the dialog straight away. Sentences are queued and
    /// isDialogEnabled is set before the first sentence is shown.
    /// </summary>
    public void StartDialog(Dialog dialog, bool skipEnabled)
    {
        AudioManager.instance.Play("dialogbox_enter"); //Play Sound

        playerInf.DisableCtrl(); //Disable Player Controls

        gameInterface.SetActive(false); //Disable UI
        // Disabling PauseMenu stops its Update, so Cancel ends the dialog here instead of also
        // opening the pause menu.
        pauseMenu.enabled = false;

        boxAnim.SetTrigger("open"); //Raise Dialogbox

        sentences.Clear(); //Clear Text

        foreach(string sentence in dialog.sentences)
        {
            sentences.Enqueue(sentence);
        }

        isDialogEnabled = true;

        ActorName.text = dialog.ActorName;
        CurrentActor = dialog.TriggerObject;
        ActorObj = dialog.ActorObject;
        voiceInf = dialog.voiceInf;
        voxEnabled = true;

        // A dialog without a portrait keeps whatever sprite the previous dialog left.
        if(dialog.facepic != null) 
        {
            Facepic.sprite = dialog.facepic;
        }

        DisplayNextSentence();
    }

    /// <summary>
    /// Ends the dialog when the queue is empty. Otherwise it makes the next sentence current, stops
    /// any typing still running so two sentences can't write into the box at once, and starts
    /// typing and a first syllable.
    /// </summary>
    public void DisplayNextSentence()
    {
        if(sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        string sentence = sentences.Dequeue();
        dialogReference = sentence;
        presses = 0;

        StopAllCoroutines();
        StartCoroutine( TypeSentence(sentence, TextSpeed) );

        StartCoroutine( VoxSpeech(voxSpeed) );
        
    }

    /// <summary>
    /// Plays one random syllable clip from the current voice at volume 0.4, then blocks further
    /// syllables for the given number of seconds.
    /// </summary>
    IEnumerator VoxSpeech(float speed)
    {
        if(isDialogEnabled && voiceInf != null) 
        {
            //Play Sound
            ObjectPool.PlaySound( voiceInf.Syllables [Random.Range(0, voiceInf.Syllables.Length)], 0.4f );
        }

        //Prevent spam
        voxEnabled = false; 

        yield return new WaitForSeconds(speed); //Wait

        voxEnabled = true; //Enable
    }
    
    /// <summary>
    /// Clears the box and adds one character per step. It waits TextSpeed real seconds per letter,
    /// unaffected by Time.timeScale, or only one frame per letter while Interact is held.
    /// </summary>
    IEnumerator TypeSentence(string sentence, float speed)
    {
        dialogtext.text = "";

        foreach(char letter in sentence.ToCharArray())
        {
            dialogtext.text += letter;

            if(Input.GetButton("Interact"))
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSecondsRealtime(speed);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Reached through Cancel or when the sentence queue runs out. It requires that StartDialog has
    /// already set CurrentActor to an object carrying a DialogTrigger, because that trigger's
    /// UnTrig is called here.
    /// </summary>
    void EndDialogue()
    {
        sentences.Clear(); //Clear Text
        isDialogEnabled = false;

        //Stop any Coroutines
        StopAllCoroutines();
        StopCoroutine("Buffer");
        StopCoroutine("VoxSpeech");
        voxEnabled = true;

        //TurnOff Text
        dialogtext.text = "";

        //TurnOn Ui
        gameInterface.SetActive(true);
        // Undoes the disabling done in StartDialog, so Cancel opens the pause menu again.
        pauseMenu.enabled = true;

        boxAnim.SetTrigger("close"); //Sink
        CurrentActor.GetComponent<DialogTrigger>().UnTrig();

        //Play Sound 
        AudioManager.instance.Play("dialogbox_enter");

        playerInf.EnableCtrl(); //Enable Player Controls
    }

}
