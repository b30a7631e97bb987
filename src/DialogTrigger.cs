/*
 * Starts one dialog and stages it. BeginDialog saves the camera distance, hands the Dialog to
 * DialogManager, shows the actor with its lecture animation and either moves the camera anchor to
 * a set Camera point or zooms in. When the dialog ends, DialogManager calls UnTrig through the
 * TriggerObject set in Start, and UnTrig restores the camera and starts the intro music. UnTrig
 * relies on tempDistance saved in BeginDialog, so BeginDialog must run first.
 */
using UnityEngine;

public class DialogTrigger : MonoBehaviour
{
    /// <summary>
    /// Each instance sets this in Awake, so with several triggers in a scene it refers to whichever
    /// one woke last.
    /// </summary>
    public static DialogTrigger current;

    [Header("Player Info")]
    Player playerInf;
    PlayerVisual playerVis;

    [Header("Dialog Settings")]
    DialogManager dialogmanager;
    public Dialog dialog;
    public bool canSkip = true;

    [Header("Actor Settings")]
    public GameObject sukiActorObject;
    public Animator sukiAnim;
    public bool FacePlayer;
    Transform playerObj;

    [Header("Camera Settings")]
    public Transform Camera;
    public float Distance;
    public CameraFollowTELRILIN camInf;
    /// <summary>
    /// Camera distance from before the dialog, restored by UnTrig.
    /// </summary>
    private float tempDistance;
    Transform CameraPos;
    public float cameraRotYAdjust;

    void Awake()
    {
        current = this;

        dialogmanager = FindObjectOfType<DialogManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
        playerVis = playerInf.GetComponentInChildren<PlayerVisual>();
        playerObj = playerInf.transform;
        camInf = CameraFollowTELRILIN.current;
        CameraPos = GameObject.Find("CameraFollow").transform;

        // Lets DialogManager.EndDialogue find this component and call UnTrig on it.
        dialog.TriggerObject = this.gameObject;

        //Disable ActorObject
        sukiActorObject.SetActive(false);
        sukiAnim = sukiActorObject.GetComponent<Animator>();

    }

    public void BeginDialog()
    {
        tempDistance = camInf.normalDistance;

        dialogmanager.StartDialog(dialog, canSkip);

        //Actor
        sukiActorObject.SetActive(true);
        sukiAnim.SetBool("lecture_Sensual",true);
        sukiAnim.SetTrigger("lecture");

        // With a Camera point set, the CameraFollow anchor is parented to it and takes its
        // position and rotation. Without one, the camera moves in by 3 units, for example from a
        // distance of 10 to 7.
        if(Camera != null) 
        {
            CameraPos.transform.parent = Camera;
            CameraPos.transform.position = Camera.transform.position;
            camInf.isDialog = true;
            camInf.normalDistance = Distance;

            camInf.transform.localRotation = Camera.transform.localRotation;
        }
        else
        {
            camInf.normalDistance = tempDistance - 3;
        }

        //Ref
        if(FacePlayer)
        {
            Vector3 temp = playerInf.transform.position;
            temp.y = sukiActorObject.transform.position.y; //Prevents player from stumbling
            sukiActorObject.transform.LookAt(temp); //Look at player
        }

    }

    /// <summary>
    /// Reverses the camera changes made in BeginDialog: it parents the anchor back to the player,
    /// restores the saved distance and applies cameraRotYAdjust. It also plays the intro track if a
    /// MusicManager exists and sends the actor its exit animation.
    /// </summary>
    public void UnTrig()
    {
        //Cam
        camInf.isDialog = false;
        camInf.normalDistance = tempDistance;
        CameraPos.transform.parent = playerInf.transform;

        CameraFollowTELRILIN.current.loopAroundPlayer = false;

        if(MusicManager.current)
            MusicManager.current.IntroMusic();

        //Actor
        sukiAnim.SetTrigger("exitLecture");

        camInf.rotY = cameraRotYAdjust;
    }


    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "dialog_ico", true);
    }
}
