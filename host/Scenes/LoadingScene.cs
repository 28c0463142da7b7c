using UnityEngine;

// The Loading scene: one object with the Loading script, which loads WorkSceneDev.
public static class LoadingScene
{
    public static void Build()
    {
        new GameObject("Loading").AddComponent<Loading>();
    }
}
