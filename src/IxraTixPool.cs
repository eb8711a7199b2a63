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
        pool.RemoveAll(obj => !obj);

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

        GameObject obj = Object.Instantiate(prefab, parent);
        obj.SetActive(true);
        pool.Add(obj);
        return obj;
    }

    public static void Despawn(GameObject obj)
    {
        obj.SetActive(false);
    }
}
