/*
 * Pools RoadObstacle objects on top of GeneratorPool, publishes itself through the static
 * instance, and tracks the objects handed out and the RoadObstacle component of each prefab.
 * StartPool must run before GetObjectFromPool or PoolObject, because it creates both lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class RoadObstaclesPool : GeneratorPool
{
    public static RoadObstaclesPool instance;
    [NonSerialized]
    public List<RoadObstacle> currentUsingObjects;
    [NonSerialized]
    public List<RoadObstacle> allAbstacles;

    public RoadObstaclesPool()
    {
    }

    public void Init()
    {
        instance = this;
    }

    public void StartPool(string poolName)
    {
        currentUsingObjects = new List<RoadObstacle>();
        allAbstacles = new List<RoadObstacle>();

        instance = this;
        StartPool<RoadObstacle>(poolName);
        foreach (GameObject pref in this.objectPrefabs)
        {
            allAbstacles.Add(pref.GetComponent<RoadObstacle>());
        }
    }

    /// <summary>
    /// Every MeshRenderer under every prefab, inactive ones included, stops receiving shadows but
    /// still casts them.
    /// </summary>
    void setMeshShadows()
    {
        foreach (var p in objectPrefabs)
        {
            var renderers = p.GetComponentsInChildren<MeshRenderer>(true);

            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].receiveShadows = false;
                renderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
        }
    }

    public RoadObstacle GetObjectFromPool(GameObject prototypeGameObject)
    {
        RoadObstacle ro = this.GetObjectForType<RoadObstacle>(prototypeGameObject);

        // Only objects the base pool actually returned are recorded as in use; PoolObject removes
        // them again the same way.
        if(ro != null)
            currentUsingObjects.Add(ro);

        return ro;
    }
    public void PoolObject(GameObject poolGO)
    {
        RoadObstacle ro = this.PoolObject<RoadObstacle>(poolGO);

        if(ro != null)
            currentUsingObjects.Remove(ro);
    }
}
