using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain object pool: Spawn reuses an inactive instance of the same prefab (or makes one),
/// parents and activates it; Despawn deactivates it for reuse. Callers reset what they spawn
/// themselves (SetInfo, SetLevel).
/// </summary>
public static class IxraTixPool
{
    private static Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }

        // Instances destroyed with their parent are dropped from the pool.
        pool.RemoveAll(pooled => !pooled);

        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeSelf)
            {
                GameObject reused = pool[i];
                reused.transform.SetParent(parent, false);
                reused.SetActive(true);
                return reused;
            }
        }

        GameObject instance = Object.Instantiate(prefab, parent);
        instance.SetActive(true);
        pool.Add(instance);
        return instance;
    }

    public static void Despawn(GameObject instance)
    {
        instance.SetActive(false);
    }
}
