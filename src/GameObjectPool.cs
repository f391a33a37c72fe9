/*
 * Keeps inactive clones of one prefab for reuse, and lists every clone it makes so Destroy can
 * remove them all, whether pooled or in use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of gameObjects instantiated from a prefab
/// </summary>
public class GameObjectPool : Pool<GameObject>
{
    public GameObject prefab;

    private List<GameObject> instances = new List<GameObject>();


    protected override GameObject Generate()
    {
        GameObject go = GameObject.Instantiate(prefab);
        instances.Add(go);
        return go;
    }

    public override GameObject GetObject()
    {
        var go = base.GetObject();
        // A pooled clone that was destroyed elsewhere compares equal to null under Unity's
        // equality, so it is skipped and the call retries.
        if (go == null)
            return GetObject();
        go.SetActive(true);
        return go;
    }

    public override void SaveObject(GameObject obj)
    {
        obj.SetActive(false);
        base.SaveObject(obj);
    }

    public override void Destroy()
    {
        foreach (var item in instances)
        {
            GameObject.Destroy(item);
        }
        instances.Clear();
        base.Destroy();
    }
}
