/*
 * Returns this object to the "game" pool, skipping instances that are already inactive.
 */
using UnityEngine;
using PathologicalGames;

public class AutoDespawn : MonoBehaviour
{
    void Despawn()
    {
        if(gameObject.activeInHierarchy)
            PoolManager.Pools["game"].Despawn(transform);
    }
}
