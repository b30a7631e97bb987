/*
 * Holds one character's tuning data as a ScriptableObject asset, made from the editor's create
 * menu. GameManager sorts these assets into locked and unlocked lists by startLocked. Player
 * copies stats, drags, gravity scale and model offsets from the chosen asset into itself and hands
 * the asset to its movement, hoverboard, follower and UI components.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterInfo_Untitled", menuName = "ScriptableObjects/Character", order = 1)]

public class CharacterInfo : ScriptableObject
{
    public bool startLocked;

    [Header("Character Visuals")]
    public GameObject PlayerModel;
    /// <summary>
    /// Subtracted from the player's y every frame to place the model while on foot; HoverOffset
    /// does the same while the hoverboard is on.
    /// </summary>
    public float GroundOffset;
    public float HoverOffset;

    [Header("UI Assets")]
    [Tooltip ("Assign a number pertaining to the character.")]
    public int AvatarFlag;
    public Sprite MenuPotrait;

    [Header("Character Display")]
    public string CharacterName = "New Character";
    [TextArea]
    public string CharacterDescription = "It's a chang!";

    [Header("Combat Stats")]
    public int StartingHealth = 99;
    /// <summary>
    /// Armor above MaxArmor is drained by Player, one point at a time with a 1.85 second wait
    /// between drops.
    /// </summary>
    public int StartingArmor = 15;
    public int MaxHealth = 99;
    public int MaxArmor = 100;

    [Header("Player Gravity")]
    public float GravityScale = 1;
    [Tooltip("Jump strength when on foot.")]public int ftJumpStrength = 10;
    [Tooltip("Jump strength when on hoverboard.")]public int HovJumpStrength = 10;
    public int MaxJumps = 1;
    public float jumpHold = 48;

    [Header("Ground Movement")]
    public float RunSpeed = 45.5f;
    public float RunDrag = 4;
    public float RunTurnDrag = 48;
    public float sprintStamina = 30;

    [Header("Hoverboard Movement")]
    public float MaxSpeed = 1;
    /// <summary>
    /// Added to the rail grind speed every frame while forward input is held.
    /// </summary>
    public int AccelerationRate = 1;
    public float HoverDrag = 3;
    public float HoverTurnDrag = 1;

    [Header("Hoverboard Drifting")]
    public float TimeBeforeDrift = 0.5f;
    public int DriftTurnDrag = 1;
    public float DriftAccelDamp = 3;
    public float DriftBoostRate = 1;
    public float DriftBoostMax = 1;

    [Header("Hoverboard Sprint")]
    public float HoverSprintSpeed = 2;
    public float SprintRechargeTime = 5;

    [Header("Audio - General")]
    public AudioClip footstep;
    public AudioClip thud;
    public AudioClip[] jumpSFX;
    public AudioClip[] hurtSFX;
    public AudioClip deathSFX;

    [Header("Audio - Hoverboard")]
    public AudioClip HoverInit;
    public AudioClip HoverDisable;
    public AudioClip HoverSprint;
}
