using UnityEngine;
using DarkTonic.PoolBoss;

/// <summary>
/// Every pooled object is made and removed here, through PoolBoss.
/// </summary>
public static class Factory
{
    /// <summary>
    /// A null parent leaves the object at the scene root.
    /// </summary>
    public static Transform Instantiate(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
    {
        Transform tran = PoolBoss.SpawnInPool(prefabName, pos, rot);
        tran.SetParent(parent);
        return tran;
    }

    public static void Destroy(Transform tran)
    {
        PoolBoss.Despawn(tran);
    }
}
