/*
 * Freezes game time while this effect is active, then restores time and fires the player's first
 * skill as it despawns.
 */
using UnityEngine;
using PathologicalGames;

public class CallEffSkillDeSpawn : MonoBehaviour {

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void Despawn()
    {
        Time.timeScale = 1;
        PlayerControl.Instance.CallSkill1();
        if (gameObject.activeInHierarchy)
            PoolManager.Pools["game"].Despawn(transform);
    }
}
