/*
 * Enemy projectile that moves at a set velocity, damages the player on contact, and returns to the
 * "game" pool when it hits or leaves view.
 */
using UnityEngine;
using PathologicalGames;

public class BulletEnemyControl : MonoBehaviour
{

    public Rigidbody2D _rig;

    float dame = 0;

    public void Init(Vector2 _dir, float _dame)
    {
        // _dir is used as the velocity itself, so its length sets the speed.
        _rig.velocity = _dir;
        dame = _dame;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerControl.Instance.hit(dame, transform.position);

            Despawn();
        }
    }

    void OnBecameInvisible()
    {
        Despawn();
    }

    void Despawn()
    {
        // The guard keeps a second call, such as going out of view after a hit, from despawning
        // twice.
        if (gameObject.activeInHierarchy)
            PoolManager.Pools["game"].Despawn(transform);
    }
}
