// Stand-in for Dark Tonic's PoolBoss (an object pool package): registered prefabs spawned from a pool of despawned clones.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.PoolBoss
{
    public class PoolableInfo : MonoBehaviour
    {
        internal string m_itemName;
        internal bool m_isDespawned;
    }

    public static class PoolBoss
    {
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, List<PoolableInfo>> s_despawned = new Dictionary<string, List<PoolableInfo>>();

        static PoolBoss()
        {
            Host.Cleared += () =>
            {
                s_prefabs.Clear();
                s_despawned.Clear();
            };
        }

        public static void Register(GameObject prefab)
        {
            s_prefabs[prefab.name] = prefab;
            s_despawned[prefab.name] = new List<PoolableInfo>();
        }

        public static Transform SpawnInPool(string itemName, Vector3 position, Quaternion rotation)
        {
            GameObject prefab;
            if (!s_prefabs.TryGetValue(itemName, out prefab))
            {
                Debug.LogError("PoolBoss: no item named " + itemName + " is registered.");
                return null;
            }
            List<PoolableInfo> despawned = s_despawned[itemName];
            despawned.RemoveAll(info => info == null);
            PoolableInfo item;
            if (despawned.Count > 0)
            {
                item = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
            }
            else
            {
                // A clone is made whenever none is despawned, with no preloaded pool and no cap on
                // the count, unlike PoolBoss, whose items preload a set quantity and can be kept
                // from growing past it.
                GameObject clone = Object.Instantiate(prefab, null);
                item = clone.GetComponent<PoolableInfo>() ?? clone.AddComponent<PoolableInfo>();
                item.m_itemName = itemName;
            }
            item.m_isDespawned = false;
            item.transform.position = position;
            item.transform.rotation = rotation;
            item.gameObject.SetActive(true);
            item.gameObject.BroadcastMessage("OnSpawned");
            return item.transform;
        }

        public static void Despawn(Transform transToDespawn)
        {
            PoolableInfo item = transToDespawn.GetComponent<PoolableInfo>();
            if (item == null || item.m_itemName == null)
            {
                Debug.LogError("PoolBoss: " + transToDespawn.name + " was not spawned by PoolBoss.");
                return;
            }
            if (item.m_isDespawned)
                return;
            item.m_isDespawned = true;
            item.gameObject.BroadcastMessage("OnDespawned");
            item.gameObject.SetActive(false);
            s_despawned[item.m_itemName].Add(item);
        }
    }
}
