using System;
using System.Collections.Generic;
using Assets.SaveManager.Achievments;
using MeltatoDriving;
using UnityEngine;
using static Kit;

// The save hub with its catalogues, and the services the game reaches by name or type.
public static partial class WorkSceneDev
{
    static void BuildSaves()
    {
        GameObject go = Obj("SaveManager");
        SaveManager saves = go.AddComponent<SaveManager>();
        saves.playersData = go.AddComponent<PlayersData>();
        saves.playersData.playersDataSave = new PlayersDataSave();
        saves.fuseData = go.AddComponent<FuseData>();
        saves.fuseData.fuseDataSave = new FuseDataSave();
        saves.obstaclesSaver = go.AddComponent<ObstaclesSaver>();
        saves.HeroItemsShop = Catalogue<heroType, heroPurchaseType>("HeroItemsShop", go.transform, 0);
        saves.VehicleItemsShop = Catalogue<vehicleType, vehiclePurchaseType>("VehicleItemsShop", go.transform, 1);
    }

    // One product per model, the first owned and in use.
    static ItemsShop Catalogue<TModel, TProduct>(string name, Transform parent, int userData)
    {
        ItemsShop shop = Add<ItemsShop>(name, parent);
        shop.fileName = name + ".dat";
        string[] models = Enum.GetNames(typeof(TModel));
        string[] ids = Enum.GetNames(typeof(TProduct));
        for (int i = 0; i < models.Length; i++)
            shop.products.Add(new GMProductInfo
            {
                name = models[i],
                serverProductID = i < ids.Length ? ids[i] : models[i],
                price = i == 0 ? 0f : 0.99f,
                category = GMProductInfo.Category.Defualt,
                enabled = i == 0,
                isUsed = i == 0,
                localIDIndex = i + 1,
                slotNumber = i,
                userData = userData
            });
        return shop;
    }

    static void BuildServices()
    {
        GameObject stats = Obj("StatisticsController");
        stats.AddComponent<Statistics>().googleAnalytics = stats.AddComponent<GoogleAnalyticsV4>();
        stats.GetComponent<Statistics>().PlayFabTitleID = "TITLE";

        Add<AdManager>("AdManager");
        Add<AdMob>("AdMob", GameObject.Find("AdManager").transform);

        game.notificationManager = Add<NotificationsManager>("NotificationsManager", null, false);
        Set(game.notificationManager, "giftNotificationSprite", BlankSprite());
        Set(game.notificationManager, "goldModeNotificationSprite", BlankSprite());

        game.achievmentsManager = Add<AchievmentsManager>("AchievmentsManager");
        TasksManager tasks = game.achievmentsManager.gameObject.AddComponent<TasksManager>();
        tasks.tasks = new List<TaskInfo>
        {
            new TaskInfo { type = taskType.pass, name = "mission_pass", totalValue = 10, reward = 30 },
            new TaskInfo { type = taskType.push, name = "mission_push", totalValue = 5, reward = 40 },
            new TaskInfo { type = taskType.crash, name = "mission_crash", totalValue = 3, reward = 50 }
        };
        game.achievmentsManager.tasksManager = tasks;

        GameObject audio = Obj("AudioController");
        audio.AddComponent<AudioSource>();
        game.audioController = audio.AddComponent<BramevoAudioController>();
        game.audioController.roadAudioSource = Add<AudioSource>("RoadAudio", audio.transform);
        game.audioController.UIAudioSource = Add<AudioSource>("UIAudio", audio.transform).gameObject;
        Set(game.audioController, "soundGo", Add<AudioSource>("Sound", audio.transform).gameObject);
        Set(game.audioController, "backgroundDefaultMusic", Sound("menu_music", 60f));

        game.gameLight = Add<Light>("Directional Light");
        game.gameLight.shadows = LightShadows.Soft;
    }
}
