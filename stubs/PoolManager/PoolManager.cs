// Stand-in for Path-o-logical's PoolManager (PoolManager.Pools, SpawnPool, PrefabPool): a SpawnPool component registers under its
// pool name (its object's name if none is set); Spawn reuses a despawned instance of the prefab or makes a new one under the pool,
// Despawn sends OnDespawned and deactivates the instance for the next Spawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static partial class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public partial class SpawnPoolsDict : IEnumerable<KeyValuePair<string, SpawnPool>>
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string key]
        {
            get
            {
                if (pools.TryGetValue(key, out SpawnPool p) && p != null) return p;
                throw new KeyNotFoundException("A Pool with the name '" + key + "' not found. Pools: " + string.Join(", ", pools.Keys));
            }
        }
        internal void Add(SpawnPool pool)
        {
            if (pools.ContainsKey(pool.poolName)) { Debug.LogError("A pool with the name '" + pool.poolName + "' already exists"); return; }
            pools.Add(pool.poolName, pool);
        }
        public bool Remove(SpawnPool pool) => pool.poolName != null && pools.TryGetValue(pool.poolName, out SpawnPool p) && ReferenceEquals(p, pool) && pools.Remove(pool.poolName);
        public IEnumerator<KeyValuePair<string, SpawnPool>> GetEnumerator() => pools.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class PrefabPool
    {
        public Transform prefab;
        public GameObject prefabGO;
        public SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
        public PrefabPool(Transform prefab) { this.prefab = prefab; prefabGO = prefab.gameObject; }
        public int totalCount => spawned.Count + despawned.Count;
        internal Transform SpawnInstance(Vector3 pos, Quaternion rot)
        {
            Transform inst;
            if (despawned.Count == 0)
            {
                inst = UnityEngine.Object.Instantiate(prefab, pos, rot);
                inst.name = prefab.name + (totalCount + 1).ToString("000");
            }
            else
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
                inst.position = pos; inst.rotation = rot;
            }
            spawned.Add(inst);
            return inst;
        }
    }

    public partial class SpawnPool : MonoBehaviour, IEnumerable<Transform>
    {
        public string poolName = "";
        public bool dontReparent;
        public readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        bool registered;
        public Transform group => transform;

        void Awake() => Register();
        internal void Register()
        {
            if (registered) return;
            registered = true;
            // Only "(Clone)" is stripped here. PoolManager's SpawnPool also removes "Pool" from
            // the object's name, so an object named EnemiesPool registers there as Enemies but
            // here as EnemiesPool.
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("(Clone)", "");
            PoolManager.Pools.Add(this);
        }
        void OnDestroy() => PoolManager.Pools.Remove(this);

        public PrefabPool GetPrefabPool(string prefabName) => _prefabPools.FirstOrDefault(p => p.prefabGO != null && p.prefabGO.name == prefabName);
        public PrefabPool GetPrefabPool(Transform prefab) => _prefabPools.FirstOrDefault(p => p.prefabGO == prefab.gameObject);
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null) { Debug.LogWarning("Prefab '" + prefabPool.prefab.name + "' is already in SpawnPool '" + poolName + "'"); return; }
            prefabPool.spawnPool = this;
            _prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefab.name] = prefabPool.prefab;
        }

        public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity, null);
        public Transform Spawn(string prefabName)
        {
            if (!prefabs.TryGetValue(prefabName, out Transform prefab)) throw new KeyNotFoundException("A Prefab with the name '" + prefabName + "' not found in SpawnPool '" + poolName + "'");
            return Spawn(prefab);
        }
        // Takes an instance of the prefab (a pool for it is made on first use), parents it to the pool and sends OnSpawned.
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pp = GetPrefabPool(prefab);
            if (pp == null) { pp = new PrefabPool(prefab); CreatePrefabPool(pp); }
            Transform inst = pp.SpawnInstance(pos, rot);
            if (parent != null) inst.SetParent(parent, true);
            else if (!dontReparent && inst.parent != group) inst.SetParent(group, true);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        // Returns the instance to its pool: OnDespawned is sent, then the instance is deactivated (and put back under the pool).
        public void Despawn(Transform instance)
        {
            PrefabPool pp = _prefabPools.FirstOrDefault(p => p.spawned.Contains(instance));
            if (pp == null)
            {
                if (_prefabPools.Any(p => p.despawned.Contains(instance))) Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " has already been despawned.");
                else Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " not found in SpawnPool");
                return;
            }
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            if (!dontReparent && instance.parent != group) instance.SetParent(group, true);
        }
        public void DespawnAll() { foreach (PrefabPool p in _prefabPools) foreach (Transform t in p.spawned.ToList()) Despawn(t); }
        public int Count => _prefabPools.Sum(p => p.spawned.Count);
        public IEnumerator<Transform> GetEnumerator() => _prefabPools.SelectMany(p => p.spawned).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
