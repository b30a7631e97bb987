/*
 * Groups movement, jumping and aggro-radius tuning as a serializable plain class, so it shows as a
 * nested section in the inspector of whichever component holds it.
 */
using UnityEngine;
[System.Serializable]
public class TargetMover
{
    [Header("Movement")]
    public float runSpeed=35.5f;
    public float hoverChaseSpeed=65.5f;
    [HideInInspector]
    public bool isJumping;
    [Header("Jumping")]
    public float jumpVelocity = 40f;
    public int notorietyReq;
    [Header("Aggro Radius")]
    public float Radius=45f;
    public float aggroRadius=55f;
    public float stoppingPointRadius=40f;
    [HideInInspector]
    public float tempRadius;
    [HideInInspector]
    public bool detectedPlayer;

}
