/*
 * Loads one prefab per Resources path into its own pool, hands out objects from a randomly chosen
 * pool, and records each object's pool index for SaveObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PoolManager
{
    GameObjectPool[] pools;
    Dictionary<int, int> indexPool;

    public PoolManager()
    {
    }

    public PoolManager(string[] goNames)
    {
        Init(goNames);
    }

    public void Init(string[] goNames)
    {

        indexPool = new Dictionary<int, int>();
        pools = new GameObjectPool[goNames.Length];
        for (int i = 0; i < goNames.Length; i++)
        {
            GameObjectPool pool = new GameObjectPool();
            GameObject go = Resources.Load(goNames[i]) as GameObject;
            pool.prefab = go;
            pools[i] = pool;
        }
    }

    public GameObject GetObject()
    {
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
        // pools.Length - 1.
        int poolRandomIndex = UnityEngine.Random.Range(0, pools.Length);
        GameObject go = pools[poolRandomIndex].GetObject();
        indexPool.Add(go.GetInstanceID(), poolRandomIndex);
        return go;
    }

    public void SaveObject(GameObject go)
    {
        int poolIndex;
        int instanceID = go.GetInstanceID();
        // An object that was not handed out here gets index 0 and is pushed into the first pool.
        indexPool.TryGetValue(instanceID, out poolIndex);
        indexPool.Remove(instanceID);
        pools[poolIndex].SaveObject(go);
    }
}
