/*
 * Reuses instances of one prefab by keeping inactive ones in a stack under a pool transform. The
 * constructor pre-creates initCount instances, NextAvailableObject pops one or instantiates a new
 * one and activates it, and ReturnObjectToPool pushes it back while fewer than maxSize are stored.
 * Objects that have been handed out are not tracked, so DestroyPool destroys only those currently
 * in the stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 对象池: 预先创建 initCount 个, 回收时最多保留 maxSize 个 (停用并挂在池节点下)
    /// </summary>
    public class GameObjectPool
    {
        private readonly string poolName;
        private readonly GameObject poolObjectPrefab;
        private readonly int maxSize;
        private readonly Transform poolRoot;
        private readonly Stack<GameObject> availableObjStack = new Stack<GameObject>();

        public GameObjectPool(string poolName, GameObject poolObjectPrefab, int initCount, int maxSize, Transform pool)
        {
            this.poolName = poolName;
            this.poolObjectPrefab = poolObjectPrefab;
            this.maxSize = maxSize;
            this.poolRoot = pool;
            // initCount is not limited by maxSize: with initCount 10 and maxSize 5 all 10 are
            // stored, and returned objects are destroyed until the stack drops below 5.
            for (int i = 0; i < initCount; i++)
                AddObjectToPool(NewObjectInstance());
        }

        private void AddObjectToPool(GameObject go)
        {
            go.SetActive(false);
            // worldPositionStays is false, so the object keeps its local transform values under
            // the pool root.
            go.transform.SetParent(poolRoot, false);
            availableObjStack.Push(go);
        }

        public GameObject NewObjectInstance()
        {
            return Object.Instantiate(poolObjectPrefab);
        }

        /// <summary>
        /// 取出一个可用对象, 池空时新建
        /// </summary>
        public GameObject NextAvailableObject()
        {
            // An empty pool never fails; it instantiates a new object, which becomes pooled only
            // when it is returned.
            GameObject go = availableObjStack.Count > 0 ? availableObjStack.Pop() : NewObjectInstance();
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// 归还对象: 池已满时销毁
        /// </summary>
        public void ReturnObjectToPool(string pool, GameObject po)
        {
            // A wrong pool name is only logged; the object stays active and keeps its current
            // parent.
            if (poolName != pool)
            {
                Debug.LogError(string.Format("Trying to return object {0} to pool {1}, it belongs to {2}", po.name, pool, poolName));
                return;
            }
            // With maxSize 3 and 3 stored, a fourth returned object is destroyed instead of
            // stored.
            if (availableObjStack.Count < maxSize) AddObjectToPool(po);
            else Object.Destroy(po);
        }

        public void DestroyPool()
        {
            while (availableObjStack.Count > 0)
                Object.Destroy(availableObjStack.Pop());
        }
    }
}
