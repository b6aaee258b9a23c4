// Stand-in for PoolManager's SpawnPool (PathologicalGames); not its code.
// Spawn makes an instance of a prefab under the pool (or reuses a despawned one of the same prefab,
// reactivated so its OnEnable runs); Despawn deactivates an instance and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>The instances now spawned, oldest first.</summary>
        public List<Transform> _spawned = new List<Transform>();

        readonly Dictionary<GameObject, List<Transform>> despawned = new Dictionary<GameObject, List<Transform>>();
        readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();

        public Transform Spawn(Transform prefab) => Spawn(prefab.gameObject, Vector3.zero, Quaternion.identity, null);

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.gameObject, pos, rot, null);

        public Transform Spawn(GameObject prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity, null);

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = null;
            if (despawned.TryGetValue(prefab, out List<Transform> free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    inst = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            }

            if (inst == null)
            {
                inst = Instantiate(prefab, pos, rot).transform;
                prefabOf[inst] = prefab;
            }
            inst.SetParent(parent != null ? parent : transform, true);
            inst.position = pos;
            inst.rotation = rot;
            _spawned.Add(inst);
            // No OnSpawned message is sent here, unlike PoolManager, which broadcasts OnSpawned to
            // the spawned instance. Only OnEnable runs, through this reactivation.
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!_spawned.Remove(instance))
            {
                Debug.LogWarning("SpawnPool " + name + ": " + (instance == null ? "null" : instance.name) + " is not spawned by this pool");
                return;
            }
            if (instance == null) return;
            // No OnDespawned message is broadcast before deactivating, unlike PoolManager.
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, true);
            GameObject prefab = prefabOf[instance];
            if (!despawned.TryGetValue(prefab, out List<Transform> free)) despawned[prefab] = free = new List<Transform>();
            free.Add(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform t in _spawned.ToArray()) Despawn(t);
        }

        public bool IsSpawned(Transform instance) => _spawned.Contains(instance);
    }
}
