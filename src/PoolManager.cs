using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the object pools: hands out an inactive object of a pool, activated, and takes it back.
/// </summary>
public class PoolManager : MonoBehaviour
{
    static PoolManager _Instance = null;
    public static PoolManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(PoolManager)) as PoolManager;
            }
            return _Instance;
        }
    }

    public List<ObjectPool> Pools = new List<ObjectPool>();

    void Awake()
    {
        foreach (ObjectPool pool in Pools)
        {
            for (int i = 0; i < pool.Size; i++)
            {
                AddToPool(pool);
            }
        }
    }

    GameObject AddToPool(ObjectPool pool)
    {
        GameObject obj = (GameObject)Instantiate(pool.Prefab);
        obj.SetActive(false);
        obj.transform.parent = transform;
        PoolableObject poolable = obj.GetComponent<PoolableObject>();
        if (poolable != null)
        {
            poolable.PoolType = pool.Type;
        }
        pool.Objects.Add(obj);
        return obj;
    }

    public GameObject FindInActiveObjectOfType(ObjectPool.PoolType type)
    {
        ObjectPool pool = Pools.Find(p => p.Type == type);
        GameObject obj = pool.Objects.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = AddToPool(pool);
        }
        obj.SetActive(true);
        return obj;
    }

    public void ReturnObjectToPool(ObjectPool.PoolType type, GameObject obj)
    {
        obj.SetActive(false);
    }
}
