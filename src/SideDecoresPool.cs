/*
 * GeneratorPool for SideDecorController objects; StartPool publishes the static instance that
 * SideDecorController uses to pool itself.
 */
using UnityEngine;

public class SideDecoresPool : GeneratorPool
{
    public static SideDecoresPool instance;

    public SideDecoresPool()
    {
    }
    public void StartPool(string poolName)
    {
        instance = this;
        base.StartPool<SideDecorController>(poolName);
    }
    public SideDecorController GetObjectFromPool(GameObject prototypeGO)
    {
        return base.GetObjectForType<SideDecorController>(prototypeGO);
    }
}
