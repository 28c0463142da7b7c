using UnityEngine;

// The game's scene, as the scene file and the prefabs would hold it.
public static class WorkSceneDev
{
    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.tag = "MainCamera";
    }
}
