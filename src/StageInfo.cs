/*
 * Asset describing one stage, created from the Assets menu. StageSelection shows StageName and
 * StageIcon. StageManager reads DisplayLogo, KarmaNeeded and FallReset, and reads stageTime as the
 * timer's start value when isCountDown is set.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Stage", fileName = "StageInfo_Untitled", order = 1)]
public class StageInfo : ScriptableObject
{
    [Header("Stage Information")]
    public string StageName = "Untitled Stage";
    [TextArea] public string StageDescription;
    public bool isLocked;
    public bool DisplayLogo = true;
    
    [Header("UI Visuals")]
    public Sprite StageLogo;
    public Sprite StageIcon;

    [Header("Gameplay Information")]
    [Tooltip("Determines how long of a fall before resetting the stage.")]
    public int FallReset = -10;
    [Tooltip("Sets the amount of Karma needed to complete the stage.")]
    public float KarmaNeeded = 100;
    public bool isCountDown;

    [Header("Time Limit")]
    public float stageTime = 5; 
}
