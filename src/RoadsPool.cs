/*
 * GeneratorPool for RoadController objects; StartPool also publishes the static instance.
 */
using UnityEngine;

public class RoadsPool : GeneratorPool {
    public static RoadsPool instance;

    public RoadsPool()
    {
    }
    public void StartPool(string poolName)
    {
        instance = this;
        base.StartPool<RoadController>(poolName);
    }
}
