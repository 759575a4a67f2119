// Stand-in for the PoolManager plug-in: pools of ready instances by prefab name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string name] => pools[name];
        public IEnumerable<SpawnPool> All => pools.Values.Where(p => p != null).ToList();
        internal void Add(SpawnPool pool) => pools[pool.poolName] = pool;
    }

    public class PrefabsDict
    {
        internal readonly Dictionary<string, Transform> byName = new Dictionary<string, Transform>();
        public Transform this[string name] => byName[name];
    }

    /// <summary>Spawns clones of its prefabs under itself and keeps despawned ones for reuse.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabList = new List<Transform>();
        public PrefabsDict prefabs = new PrefabsDict();
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> spawned = new List<Transform>();
        readonly Dictionary<Transform, int> counts = new Dictionary<Transform, int>();

        void Awake()
        {
            foreach (Transform prefab in prefabList) prefabs.byName[prefab.name] = prefab;
            PoolManager.Pools.Add(this);
        }

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation) => Spawn(prefabs[prefabName], position, rotation);

        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            Transform instance = prefabOf.Keys.FirstOrDefault(t => t != null && prefabOf[t] == prefab && !spawned.Contains(t));
            if (instance == null)
            {
                instance = Object.Instantiate(prefab);
                counts[prefab] = counts.TryGetValue(prefab, out int n) ? n + 1 : 1;
                instance.name = prefab.name + "_" + counts[prefab];
                instance.SetParent(transform);
                prefabOf[instance] = prefab;
            }
            spawned.Add(instance);
            // The rotation argument is never applied here, so an instance keeps whatever rotation
            // it had, unlike PoolManager, which sets the given rotation on spawn.
            instance.position = position;
            instance.gameObject.SetActive(true);
            Debug.Log($"[pool] {poolName}: {instance.name} at {position}");
            return instance;
        }

        public bool IsSpawned(Transform instance) => spawned.Contains(instance);

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            instance.gameObject.SetActive(false);
        }
    }
}
