using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Kit;

// The run: the hero node and rig, the camera, the road generator, the four pools and their prefabs, the models.
// Positions are in road units: the road runs along z, the vehicles part along x, the hero stands up along y.
public static partial class WorkSceneDev
{
    const float ApartX = 1.5f, TogetherX = 0.4f, SitY = 0.3f, StandY = 1.3f, StandTime = 0.5f;

    static void BuildRun()
    {
        RegisterModels();

        VanDammeNodeController node = Add<VanDammeNodeController>("Node");
        node.StartSpeedMove = 6f;
        node.MaxSpeedMove = 12f;
        node.ObstaclesCountForSpeedChange = 3;
        node.SpeedChangeValue = 0.5f;
        node.quotesController = UI<QuotesController>("Quotes", node.transform, false);
        node.quotesController.quotesText = Tmp("Text", node.quotesController.transform);
        node.quotesController.animator = AnimatorOf(node.quotesController.gameObject);
        game.vandDammeNode = node;

        GameObject rig = Obj("VanDamme", node.transform);
        AnimationClip stand = Clip("van_dam_anim", StandTime);
        stand.SetCurve("L_tack_control", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, -ApartX, StandTime, -TogetherX));
        stand.SetCurve("R_track_control", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, ApartX, StandTime, TogetherX));
        stand.SetCurve("character_control001", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, SitY, StandTime, StandY));
        Anim(rig, stand);
        VanDammeController vanDamme = rig.AddComponent<VanDammeController>();
        vanDamme.vanDammeNodeController = node;
        vanDamme.moveToSceneOffset = new Vector3(0, 0, -5);
        node.vandDammeController = vanDamme;
        game.vanDamme = vanDamme;

        GameObject cam = Obj("GameCamera");
        cam.transform.position = new Vector3(0, 6, -6);
        cam.AddComponent<Camera>();
        Anim(cam, "DeathGrayScale");
        cam.AddComponent<ColorCorrectionCurves>();
        VanDammCameraController cameraController = cam.AddComponent<VanDammCameraController>();
        cameraController.cameraNode = Obj("CameraNode", cam.transform).transform;
        Anim(cameraController.cameraNode.gameObject, Loop("CameraPrestartIdle", 2f), Clip("CameraShake", 0.3f));
        cameraController.cameraSettingsList = new List<CameraSettings>();
        for (int i = 0; i < 3; i++)
            cameraController.cameraSettingsList.Add(new CameraSettings { cameraPosY = 6, cameraPosZ = -6, cameraZoom = 5, cameraRotationX = 30 });
        RoadCameraGenBounds genBounds = cam.AddComponent<RoadCameraGenBounds>();
        genBounds.genBounds = new Bounds(new Vector3(0, 0, 40), new Vector3(20, 10, 100));
        genBounds.genObstacleMark = Obj("GenObstacleMark").transform;
        game.vanDammeCamera = cameraController;
        game.cameraGenBounds = genBounds;

        game.touchController = Add<TouchController>("TouchController");
        TouchPanel panel = UI<TouchPanel>("TouchPanel", canvasRoot);
        panel.pointerDown.AddPersistentListener(game.touchController, "OnTouchDown");
        panel.pointerUp.AddPersistentListener(game.touchController, "OnTouchUp");

        game.rSettingsPrefab = Prefab("RoadObstacleSettings").AddComponent<RoadObstacleSettings>();
        game.rColliderSettingsPrefab = Prefab("RoadObstacleColliderSettings").AddComponent<RoadObstacleColliderSettings>();

        List<GameObject> obstacles = new List<GameObject>
        {
            Obstacle("barrier", obstacleType.middleRoadObstacle, obstacleGenType.RoadMiddle, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 3)),
            Obstacle("left_car", obstacleType.leftRoadObstacle, obstacleGenType.RoadLeft, new Vector3(-2.2f, 0.5f, 0), new Vector3(1.6f, 1, 3)),
            Obstacle("right_car", obstacleType.rightRoadObstacle, obstacleGenType.RoadRight, new Vector3(2.2f, 0.5f, 0), new Vector3(1.6f, 1, 3)),
            Obstacle("bridge", obstacleType.headObstacle, obstacleGenType.RoadFly, new Vector3(0, 3.2f, 0), new Vector3(6, 1, 3))
        };
        GameObject coin = Prefab("coin");
        coin.AddComponent<CoinController>();
        Box(coin, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        coin.tag = "coinObstacle";

        RoadGenerator generator = Add<RoadGenerator>("RoadGenerator");
        generator.coinRoadPrefab = coin;
        generator.roadsList = new List<RoadController> { Road("green", roadType.green, obstacles), Road("green_transition", roadType.green, obstacles) };
        generator.tutorialRoad = Road("tutorial", roadType.green, obstacles);
        generator.vehicleHeroRoad = new List<VehicleHeroRoad>();
        generator.roadChangeCount = 6;
        generator.startMarkPosZ = 14;
        generator.startObstacleGenPosZ = 8;
        generator.startMark = Add<StartMarkController>("StartMark");
        generator.resultBanner = Add<ResultBannerController>("ResultBanner", null, false);
        generator.resultBanner.bestResultText = Tmp("BestResult", generator.resultBanner.transform);
        game.roadGenerator = generator;

        game.roadObstaclesPool = Pool<RoadObstaclesPool>("RoadObstaclesPool", obstacles.ToArray());
        game.sideDecoresPool = Pool<SideDecoresPool>("SideDecoresPool");
        game.roadsPool = Pool<RoadsPool>("RoadsPool", generator.roadsList[0].gameObject, generator.roadsList[1].gameObject, generator.tutorialRoad.gameObject);
        game.coinsPool = Pool<CoinsPool>("CoinsPool", coin);
        game.coinsPool.amountToBuffer = new[] { 10 };
    }

    static T Pool<T>(string name, params GameObject[] prefabs) where T : GeneratorPool
    {
        T pool = Add<T>(name);
        pool.objectPrefabs = prefabs;
        pool.amountToBuffer = Array.ConvertAll(prefabs, p => 3);
        pool.objectGroups = new int[prefabs.Length];
        return pool;
    }

    // A road section 30 units long whose generator draws from the given obstacles.
    static RoadController Road(string name, roadType type, List<GameObject> obstacles)
    {
        GameObject go = Prefab(name);
        RoadController road = go.AddComponent<RoadController>();
        road.RoadType = type;
        road.roadBounds = new Bounds(Vector3.zero, new Vector3(10, 1, 30));
        road.backRoadMusic = Sound(name + "_music", 30f);
        road.obstaclesController = go.AddComponent<ObstaclesGenerator>();
        road.obstaclesController.RoadObstacleAssetsPrefab = obstacles;
        road.obstaclesController.evenMinDistance_death = 6;
        road.obstaclesController.differentMinDistance_death = 8;
        road.obstaclesController.distDipertion_death = 2;
        return road;
    }

    // An obstacle whose collider sits where the pose must avoid it: a push happens when the vehicles turn into it from beside,
    // and the obstacle plays its push or crash clip.
    static GameObject Obstacle(string name, obstacleType type, obstacleGenType genType, Vector3 center, Vector3 size)
    {
        GameObject go = Prefab(name);
        RoadObstacle obstacle = go.AddComponent<RoadObstacle>();
        obstacle.name = name;
        obstacle.ObstacleType = genType;
        obstacle.obstacleSettings = new List<RoadObstacleSettings>();
        obstacle.idleStopAnimations = new List<Animation>();
        obstacle.idleNonStopAnimations = new List<Animation>();
        obstacle.shadowsList = new List<GameObject>();
        obstacle.headObstacle = Obj("head", go.transform).AddComponent<RoadObstacleEdgeMark>();
        obstacle.headObstacle.transform.localPosition = new Vector3(0, 0, -size.z / 2);
        obstacle.tailObstacle = Obj("tail", go.transform).AddComponent<RoadObstacleEdgeMark>();
        obstacle.tailObstacle.transform.localPosition = new Vector3(0, 0, size.z / 2);
        obstacle.headRenderMark = obstacle.headObstacle.gameObject;
        obstacle.tailRenderMark = obstacle.tailObstacle.gameObject;
        RoadObstacleCollider collider = Obj("collider", go.transform).AddComponent<RoadObstacleCollider>();
        collider.tag = type.ToString();
        collider.transform.localPosition = center;
        Box(collider.gameObject, Vector3.zero, size);
        collider.rigidBodiesList = new List<Rigidbody>();
        collider.rigidBodyParentslist = new List<GameObject>();
        collider.crashParticles = new List<ParticleSystem>();
        collider.pushParticles = new List<ParticleSystem>();
        collider.hitFrontEdge = 0.5f;
        collider.pushAnimation = Clip(name + "_push", 0.5f);
        collider.crashAnimation = Clip(name + "_crash", 0.5f);
        Anim(go, collider.pushAnimation, collider.crashAnimation);
        obstacle.obstacleColliders = new List<RoadObstacleCollider> { collider };
        GameObject coins = Obj("CoinNode", go.transform);
        obstacle.CoinNode = coins;
        foreach (float x in new[] { -ApartX, ApartX })
        {
            CoinMarkInfo mark = Obj("coin_mark", coins.transform).AddComponent<CoinMarkInfo>();
            mark.transform.localPosition = new Vector3(x, 0, size.z / 2 + 1);
            mark.CoinGenType = coinGenType.easy;
        }
        return go;
    }

    // The hero and vehicle prefabs under the Resources paths VanDammeNodeController names, one per model.
    public static void RegisterModels()
    {
        foreach (string hero in Enum.GetNames(typeof(heroType)))
        {
            GameObject go = Prefab("character_control001");
            go.transform.localPosition = new Vector3(0, SitY, 0);
            PureVanDammeController pure = go.AddComponent<PureVanDammeController>();
            pure.quotes = hero == heroType.vanDamm.ToString() ? new List<string> { "quote", "quote", "quote" } : new List<string>();
            pure.decorElements = new List<CharacterDecor>();
            pure.decorRigidBodies = new List<Rigidbody>();
            pure.head = Obj("head", go.transform).AddComponent<HeadController>();
            pure.head.transform.localPosition = new Vector3(0, 1.5f, 0);
            Box(pure.head.gameObject, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
            pure.head.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            pure.body = Obj("body", go.transform).AddComponent<BodyController>();
            pure.body.transform.localPosition = new Vector3(0, 0.8f, 0);
            Box(pure.body.gameObject, Vector3.zero, new Vector3(0.5f, 0.8f, 0.5f));
            Engine.RegisterResource(hero + "/character_control001", go);
        }
        foreach (string vehicle in Enum.GetNames(typeof(vehicleType)))
        {
            Engine.RegisterResource(vehicle + "/L_tack_control", Track("L_tack_control", true));
            Engine.RegisterResource(vehicle + "/R_track_control", Track("R_track_control", false));
        }
    }

    static GameObject Track(string name, bool isLeft)
    {
        GameObject go = Prefab(name);
        go.transform.localPosition = new Vector3(isLeft ? -ApartX : ApartX, 0, 0);
        TrackController track = go.AddComponent<TrackController>();
        track.isLeft = isLeft;
        track.particles = new List<ParticleSystem>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        Box(go, new Vector3(0, 0.3f, 0), new Vector3(0.6f, 0.6f, 1.6f));
        AnimatorOf(go);
        return go;
    }
}
