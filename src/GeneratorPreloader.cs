/*
 * Rebuilds the road obstacles pool by destroying its container and starting it again.
 */
using UnityEngine;

public class GeneratorPreloader : MonoBehaviour
{


    public void PreloadPools()
    {
        GameController.Instance.roadObstaclesPool.StopPool();
        GameController.Instance.roadObstaclesPool.StartPool("RoadObstaclesPool");
    }

}
