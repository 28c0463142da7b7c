/*
 * Tests GeneratorPool with three buffered prototypes, A and B in one group and C in another.
 * Objects are handed out by prototype name, and a free object of the same group stands in when
 * none of that name is free. A new object is made when the group runs dry, and pooled objects go
 * back inactive under FreeObjects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GeneratorPoolTests
{
    public class Pooled : MonoBehaviour, IPool
    {
        public GameObject GO { get { return gameObject; } }
        public bool isPooled { get; set; }
    }

    /// <summary>
    /// The child starts inactive so the test can see that a handed-out object's children are
    /// switched on.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Pooled>();
        new GameObject("part").transform.SetParent(go.transform);
        go.transform.GetChild(0).gameObject.SetActive(false);
        return Engine.Prefab(go);
    }

    static GeneratorPool StartPool(bool onlyPooled)
    {
        Play.Boot("WorkSceneDev");
        GeneratorPool pool = new GameObject("Pool").AddComponent<GeneratorPool>();
        pool.objectPrefabs = new[] { Prefab("A"), Prefab("B"), Prefab("C") };
        // Buffers of 1, 1 and 2 give the four free objects counted at first.
        pool.amountToBuffer = new[] { 1, 1, 2 };
        pool.objectGroups = new[] { 0, 0, 1 };
        pool.onlyPooled = onlyPooled;
        pool.StartPool<Pooled>("TestPool");
        return pool;
    }

    [Fact]
    public void HandsOutByPrefabNameSubstitutesWithinTheGroupAndTakesBack()
    {
        GeneratorPool pool = StartPool(true);
        GameObject free = GameObject.Find("FreeObjects");
        Assert.Equal(4, free.transform.childCount);

        Pooled a = pool.GetObjectForType<Pooled>(pool.objectPrefabs[0]);
        Assert.Equal("A", a.name);
        Assert.False(a.isPooled);
        Assert.True(a.gameObject.activeSelf);
        Assert.True(a.transform.GetChild(0).gameObject.activeSelf);
        Assert.Same(pool.getUsingGameObject().transform, a.transform.parent);

        // A's only copy is out, so B from the same group comes instead.
        Pooled substitute = pool.GetObjectForType<Pooled>(pool.objectPrefabs[0]);
        Assert.Equal("B", substitute.name);

        // Group 0 is now empty, so a new A is made.
        Pooled fresh = pool.GetObjectForType<Pooled>(pool.objectPrefabs[0]);
        Assert.Equal("A", fresh.name);
        Assert.NotSame(a, fresh);

        Assert.Same(a, pool.PoolObject<Pooled>(a.gameObject));
        // A second pooling of the same object gives null.
        Assert.Null(pool.PoolObject<Pooled>(a.gameObject));
        Assert.False(a.gameObject.activeSelf);
        Assert.Same(free.transform, a.transform.parent);
        Assert.Same(a, pool.GetObjectForType<Pooled>(pool.objectPrefabs[0]));
    }

    [Fact]
    public void ObjectsOfUnknownNamesAreNeitherPooledNorHandedOutFromThePool()
    {
        GeneratorPool pool = StartPool(true);
        GameObject stranger = new GameObject("Stranger");
        stranger.AddComponent<Pooled>();
        // A name the pool does not know is refused, and the object is left active.
        Assert.Null(pool.PoolObject<Pooled>(stranger));
        Assert.True(stranger.activeSelf);

        GameObject prototype = Prefab("D");
        Pooled made = pool.GetObjectForType<Pooled>(prototype);
        Assert.Equal("D", made.name);
        Assert.Same(pool.getUsingGameObject().transform, made.transform.parent);
        Assert.Equal(4, GameObject.Find("FreeObjects").transform.childCount);
    }
}
