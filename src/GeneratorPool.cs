/*
 * Keeps reusable copies of a set of prefabs, with one free list per prefab, and matches requests
 * to prefabs by GameObject name. StartPool builds a container with FreeObjects and UsingObjects
 * children and fills each list. GetObjectForType takes a copy from the matching list or from a
 * list in the same group, and otherwise instantiates one. PoolObject deactivates an object and
 * files it back under FreeObjects. StartPool must run before the other calls, because it creates
 * the lists and the parent objects they use.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GeneratorPool : MonoBehaviour
{
    public static GeneratorPool instance;
    public string PoolName;
	public GameObject[] objectPrefabs;
    /// <summary>
    /// Holds one list per objectPrefabs entry at the same index, each with the inactive copies
    /// ready to hand out.
    /// </summary>
    public List<IPool>[] pooledObjects;
    /// <summary>
    /// Preload counts by prefab index; prefabs past the end of this array use defaultBufferAmount.
    /// </summary>
    public int[] amountToBuffer;
    /// <summary>
    /// Group id by prefab index; prefabs past the end count as group 0. Prefabs in the same group
    /// can stand in for each other when substituteGroups is set.
    /// </summary>
    public int[] objectGroups;

	[SerializeField] protected GameObject containerObject;

    protected GameObject freeObjects;
    protected GameObject usingObjects;

    /// <summary>
    /// Once the application quits, PoolObject refuses to file objects back.
    /// </summary>
    bool stopped = false;

    /// <summary>
    /// Only decides what is instantiated when nothing suitable is pooled: the matched objectPrefabs
    /// entry when false, the passed prototype when true.
    /// </summary>
    public bool onlyPooled = true;

    public bool substituteGroups = true;

    /// <summary>
    /// When false, StartPool creates at most one copy per prefab, whatever the buffer amount.
    /// </summary>
    public bool preloadPool = true;

    public int defaultBufferAmount = 3;

    public GameObject getUsingGameObject()
    {
        return usingObjects;
    }

    void OnApplicationQuit()
    {                                    
        stopped = true;
    }

    public void StopPool()
    {
        // Destroys every free and in-use object parented under the container; StartPool must run
        // again before objects are handed out.
        DestroyImmediate(containerObject);
    }

    public void StartPool<T>(string defaultName) where T : Component, IPool
    {
        // A name set in the inspector wins over the default.
        if (string.IsNullOrEmpty(PoolName))
        {
            PoolName = defaultName;
        }
        containerObject = new GameObject(PoolName);
        freeObjects = new GameObject("FreeObjects");
        usingObjects = new GameObject("UsingObjects");

        containerObject.transform.SetParent(this.transform);
        freeObjects.transform.SetParent(containerObject.transform);
        usingObjects.transform.SetParent(containerObject.transform);

        pooledObjects = new List<IPool>[objectPrefabs.Length];
        int i = 0;
        foreach (GameObject go in objectPrefabs)
        {
            pooledObjects[i] = new List<IPool>();
            int poolBufferAmount;
            // For example, amountToBuffer {5, 2} with three prefabs and defaultBufferAmount 3
            // gives 5, 2 and 3 copies.
            if (i < amountToBuffer.Length)
            {
                poolBufferAmount = amountToBuffer[i];
            }
            else
            {
                poolBufferAmount = defaultBufferAmount;
            }
            for (int n = 0; n < poolBufferAmount; n++)
            {
                GameObject newObj = Instantiate(go);
                // Overwrites the "(Clone)" suffix Instantiate adds, because PoolObject and
                // GetObjectForType find the prefab by comparing names.
                newObj.name = go.name;
                PoolObject<T>(newObj);
                if (!preloadPool)
                {
                    break;
                }
            }
            i++;
        }
    }

    T getPoolComponent<T>(GameObject obj) where T : Component, IPool
    {
        T poolComponent = obj.GetComponent<T>();
        if(poolComponent == null)
        {
            // Only logs; null is still returned to the caller.
            Debug.Log("Wrong pool component");
        }
        return poolComponent;
    }

    private IPool getPooledObject(int index)
    {
        // Takes the front entry, so the list must be non-empty; callers check Count first.
        IPool obj = pooledObjects[index][0];
        pooledObjects[index].RemoveAt(0);

        obj.GO.transform.SetParent(usingObjects.transform);
        obj.GO.SetActiveRecursively(true);
        obj.isPooled = false;
        return obj;
    }

    int getGroup(int index)
    {
        if(index >= objectGroups.Length)
        {
            return 0;
        }
        return objectGroups[index];
    }

    /// <summary>
    /// Example: a request for prefab 0 in group 1 finds its list empty, and prefab 2 is also group
    /// 1 with a free copy, so that copy is returned. If no prefab has the prototype's name, the
    /// loop ends and the prototype itself is instantiated.
    /// </summary>
    public T GetObjectForType<T>(GameObject goPrototype) where T : Component, IPool
    {
        string objectPrefabName = goPrototype.name;
        for (int n = 0; n < objectPrefabs.Length; n++)
        {
            GameObject prefab = objectPrefabs[n];
            if (prefab.name == objectPrefabName)
            {
                int objGroup = getGroup(n);
                if (pooledObjects[n].Count > 0)
                {
                    IPool pooledObj = getPooledObject(n);
                    return getPoolComponent<T>(pooledObj.GO);
                }
                else
                {
                    if (substituteGroups)
                    {
                        for (int i = 0; i < objectPrefabs.Length; i++)
                        {
                            if (getGroup(i) == objGroup && pooledObjects[i].Count > 0)
                            {
                                IPool pooledObj = getPooledObject(i);
                                return getPoolComponent<T>(pooledObj.GO);
                            }
                        }
                    }
                    if (!onlyPooled)
                    {
                        return instantiateNewObject<T>(objectPrefabs[n]);
                    }
                }
                // Reached only when nothing was pooled and onlyPooled is true, so the prototype is
                // instantiated below.
                break;
            }
        }
        return instantiateNewObject<T>(goPrototype);
    }

    T instantiateNewObject<T>(GameObject objectPrefab) where T : Component, IPool
    {
        GameObject newObj = Instantiate(objectPrefab);
        newObj.name = objectPrefab.name;

        // Parented like pooled hand-outs, so PoolObject can later move it to FreeObjects.
        newObj.transform.SetParent(usingObjects.transform);

        T poolComp = getPoolComponent<T>(newObj);
        poolComp.isPooled = false;
        return poolComp;
    }

    public T PoolObject<T>(GameObject poolGO) where T : Component, IPool
	{
        T pool = getPoolComponent<T>(poolGO);
        // An object that is already pooled is not added to a list a second time.
        if (pool.isPooled)
        {
            return null;
        }
        if (stopped)
        {
            return null;
        }
        pool.isPooled = true;
        GameObject objToPull = pool.GO;
        // The first prefab whose name matches picks the list; with no match the object stays where
        // it is and null is returned.
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            if (objectPrefabs[i].name == objToPull.name)
            {
                objToPull.SetActiveRecursively(false);
                objToPull.transform.SetParent(freeObjects.transform);

                pooledObjects[i].Add(pool);
                return pool;
            }
        }
        return null;
    }
}
