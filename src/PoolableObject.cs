using UnityEngine;

/// <summary>
/// An object handed out by PoolManager that can put itself back.
/// </summary>
public class PoolableObject : MonoBehaviour
{
    [HideInInspector]
    public ObjectPool.PoolType PoolType = ObjectPool.PoolType.None;

    public Transform MyTransform
    {
        get { return transform; }
    }

    public void ReturnToPool()
    {
        PoolManager.Instance.ReturnObjectToPool(PoolType, gameObject);
    }
}
