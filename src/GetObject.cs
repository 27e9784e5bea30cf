/*
 * Reuses deactivated objects by name: callers hand objects back with AutoRecycle and get them
 * again from CreatObject, and Clear destroys whatever is still pooled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按名字缓存的对象池: CreatObject 先取回收的对象, 没有则实例化; AutoRecycle 停用后按名字回收
/// </summary>
public class GetObject
{
    private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

    public GameObject CreatObject(string name, GameObject prefab)
    {
        Stack<GameObject> pool;
        if (pools.TryGetValue(name, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject go = pool.Pop();
                // Pooled objects destroyed in the meantime compare equal to null and are skipped.
                if (go == null) continue;
                go.SetActive(true);
                return go;
            }
        }
        // A fresh copy is renamed to the pool name; a reused one keeps its earlier transform and
        // state.
        GameObject obj = Object.Instantiate(prefab);
        obj.name = name;
        return obj;
    }

    public void AutoRecycle(GameObject obj, string name)
    {
        Stack<GameObject> pool;
        if (!pools.TryGetValue(name, out pool))
            pools[name] = pool = new Stack<GameObject>();
        obj.SetActive(false);
        pool.Push(obj);
    }

    public void Clear()
    {
        foreach (Stack<GameObject> pool in pools.Values)
            foreach (GameObject go in pool)
                Object.Destroy(go);
        // Objects handed out and never recycled are left alone.
        pools.Clear();
    }
}
