// The second stage: a hoverboard track with rails and pads, and a town.
using UnityEngine;

public static partial class GameScenes
{
    static void Track(StageInfo info)
    {
        Stage(info);
    }
}
