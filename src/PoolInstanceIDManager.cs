/*
 * Creates one GameObjectPool per prefab on first request, keyed by the prefab's instance ID. It
 * also remembers which pool each handed-out object came from, so SaveObject can return it there.
 * Init must run before any other method.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolInstanceIDManager
{
    Dictionary<int, GameObjectPool> pools;
    Dictionary<int, int> indexPool;

    public void Init()
    {
        pools = new Dictionary<int, GameObjectPool>();
        indexPool = new Dictionary<int, int>();
    }

    public GameObject GetObject(GameObject prefab)
    {
        int id = prefab.GetInstanceID();
        GameObjectPool pool;
        if (!pools.TryGetValue(id, out pool))
        {
            pool = new GameObjectPool();
            pool.prefab = prefab;
            pools.Add(id, pool);
        }
        var obj = pool.GetObject();
        obj.transform.parent = RuntimeObjectHolder.instance;
        // Add throws if the same object is handed out again before it is saved.
        indexPool.Add(obj.GetInstanceID(), id);
        return obj;
    }

    public void SaveObject(GameObject go)
    {
        int poolIndex;
        indexPool.TryGetValue(go.GetInstanceID(), out poolIndex);
        indexPool.Remove(go.GetInstanceID());
        GameObjectPool pool;
        pools.TryGetValue(poolIndex, out pool);
        if (pool != null)
            pool.SaveObject(go);
        else
        {
            Debug.LogError("Pool error: Gameobject " + (go != null ? "name " + go.name : "is null"));
        }
    }

    public void Destroy()
    {
        // Each pool's Destroy destroys all of its clones, including those still handed out, before
        // both maps are emptied.
        foreach (var item in pools)
        {
            item.Value.Destroy();
        }
        pools.Clear();
        indexPool.Clear();
    }
}
