/*
 * On despawn, ends the player's attack and returns this object to the "game" pool.
 */
using UnityEngine;
using PathologicalGames;

public class EndSkillControl : MonoBehaviour {

    void DeSpawn()
    {
        PlayerControl.Instance.OutAttack();
        if (gameObject.activeInHierarchy)
            PoolManager.Pools["game"].Despawn(transform);
    }
}
