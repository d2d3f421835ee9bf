/*
 * Holds the stats, components and status enum shared by all enemies, and applies damage in hit,
 * which subclasses call before their own reaction. hit spawns a pooled effect and a sound, then
 * either kills the enemy and notifies GameManagerControl, or updates a health bar that is spawned
 * on first need.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    public float hp;
    public float dame;
    public float speedMove;
    public Rigidbody2D _rig;
    public Animator _ani;
    public GameObject Effhit;
    [HideInInspector]
    public float _hp;
    public Transform _posHp;
    public GameObject hpBar;
    public enum status
    {
        idle,
        attack,
        hit,
        hitfinal,
        die,
        runtoplay,
        runrandom,
    }

    public status stt;

    public virtual void hit(float dame, Vector3 pos)
    {
        if (stt != status.die)
        {
            _hp -= dame;
            if (Effhit != null)
            {
                PathologicalGames.PoolManager.Pools["game"].Spawn(Effhit.name).position = transform.position;
            }
            AudioControl.Instance.OpenSound("attack1");
            // Runs once per enemy, since the outer check rejects hits after death, so CheckList
            // counts each enemy a single time.
            if (_hp <= 0)
            {
                stt = status.die;
                AudioControl.Instance.OpenSound("die");
                _ani.Play("die", 0, 0);
                // Unless that layer is 9, the player skill raycasts with mask 1 << 9 stop finding
                // the corpse.
                gameObject.layer = LayerMask.NameToLayer("nothing");
                GameManagerControl.Instance.CheckList();
                if (hpBar != null)
                {
                    hpBar.GetComponent<hpEControl>().despawn();
                }
            }
            else
            {
                if (hpBar == null)
                {
                    hpBar = PathologicalGames.PoolManager.Pools["game"].Spawn("hpE").gameObject;
                    hpBar.transform.parent = null;
                }
                // The bar gets the remaining fraction, 7 of 10 giving 0.7, and follows _posHp.
                hpBar.GetComponent<hpEControl>().Init(_hp / hp, _posHp);
            }
        }
    }

    public void DestroyThis()
    {
        Destroy(gameObject);
    }
}
