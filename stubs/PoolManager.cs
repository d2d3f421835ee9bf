// Stand-in for PathologicalGames' PoolManager: a small working pool of prefab instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Each SpawnPool under its name, registered on Awake.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<GameObject> prefabs = new List<GameObject>();
        readonly List<Transform> instances = new List<Transform>();

        void Awake() => PoolManager.Pools[poolName] = this;

        /// <summary>Reuses an inactive instance of the prefab or makes one, under the pool, active.</summary>
        public Transform Spawn(string prefabName)
        {
            Transform instance = instances.Find(t => !t.gameObject.activeSelf && t.gameObject.name == prefabName);
            if (instance == null)
                instances.Add(instance = Instantiate(prefabs.Find(p => p.name == prefabName)).transform);
            instance.parent = transform;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.parent = transform;
        }
    }
}
