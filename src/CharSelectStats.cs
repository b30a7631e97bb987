/*
 * Serializable plain class holding three float stat values, so Unity can save them and edit them
 * in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class CharSelectStats
{
    public float movementStat;
    public float enduranceStat;
    public float hoverskillStat;
}
