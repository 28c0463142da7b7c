using System;
using UnityEngine;

// Registers the scenes the engine would hold and starts one, as the player does.
public static class Game
{
    public static void Boot(string dataPath, string scene)
    {
        Engine.Reset(dataPath);
        Scenes.Register();
        Engine.LoadScene(scene);
    }

    public static void Quit()
    {
        if (!Engine.QuitRequested)
            Application.Quit();
    }
}

// The scenes the engine would load by name; each builds in code what its scene file holds.
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Loading", LoadingScene.Build);
        Engine.RegisterScene("WorkSceneDev", WorkSceneDev.Build);
        RegisterShopTests();
        RegisterSocialTests();
    }

    static partial void RegisterShopTests();

    static partial void RegisterSocialTests();
}
