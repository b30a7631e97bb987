// The stage scenes and the prefabs they use.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScenes
{
    static void Stage(StageInfo info)
    {
        Managers();
    }
}

public static partial class Assets
{
    static List<GameObject> PoolPrefabs() { return new List<GameObject>(); }

    static void StagePrefabs() { }
}
