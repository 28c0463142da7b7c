using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The game's scene, as the scene file and the prefabs would hold it. Each part of the game builds its objects in
// a file of its own (WorkSceneDev.*.cs); they meet through the fields below.
public static partial class WorkSceneDev
{
    public static GameController game;
    public static CanvasGame canvas;
    public static Transform canvasRoot;

    public static void Build()
    {
        foreach (string tag in Enum.GetNames(typeof(obstacleType)))
            Engine.AddTag(tag);
        Engine.AddLayer("UISlider", 8);
        Engine.AddLayer("UISliderScreenShot", 9);

        GameObject controller = Obj("SceneController");
        game = controller.AddComponent<GameController>();
        game.GamesToPlayAfterLottery = 3;
        canvas = UI<CanvasGame>("GameCanvas", null);
        canvas.gameObject.AddComponent<Canvas>();
        canvasRoot = canvas.transform;
        game.canvasGame = canvas;

        BuildSaves();
        BuildServices();
        BuildRun();
        BuildCanvas();
        BuildShops();
        BuildSharing();
    }

    static partial void BuildShops();

    static partial void BuildSharing();
}
