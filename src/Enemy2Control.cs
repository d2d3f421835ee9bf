/*
 * Ranged enemy driven by the inherited stt state: it starts by wandering back and forth near its
 * spot, then turns to the player and plays its attack, which fires a pooled bullet from
 * PointAttack through CallBullet. It never walks to the player, and after an attack OutAttack
 * mostly sends it wandering again. A hit pushes it back, and a hit near a screen edge launches it
 * into hitfinal until it lands, when OutHit picks the next state. Update moves it only while it
 * wanders and keeps it inside the camera's width.
 */
using UnityEngine;

public class Enemy2Control : EnemyControl {

    void Start()
    {
        // Copies the configured hp into current health before the first wander.
        _hp = hp;

        RunRandom();
    }
    float PointRandom = 0;

    /// <summary>
    /// Even counts target ListPintRnd[0], odd counts target ListPintRnd[1].
    /// </summary>
    int countMoveRandom = 0;

    void Update()
    {
        if (stt == status.runrandom)
        {
            // A target closer than one frame's step counts as reached; after OriginMoveRandom
            // turns, the wander ends in an attack.
            if (Mathf.Abs(transform.position.x - ListPintRnd[countMoveRandom % 2]) < Time.smoothDeltaTime * speedMove)
            {
                if (countMoveRandom >= OriginMoveRandom)
                {
                    countMoveRandom = 0;

                    Attack();
                }
                else
                {
                    countMoveRandom++;

                    if (countMoveRandom % 2 == 0)
                    {
                        if (transform.position.x < ListPintRnd[0])
                        {
                            transform.eulerAngles = Vector2.zero;
                        }
                        else
                        {
                            transform.eulerAngles = new Vector2(0, 180);
                        }
                    }
                    else
                    {
                        if (transform.position.x > ListPintRnd[1])
                        {
                            transform.eulerAngles = new Vector2(0, 180);
                        }
                        else
                        {
                            transform.eulerAngles = Vector2.zero;
                        }
                    }
                }
            }

            transform.Translate(Vector2.right * Time.smoothDeltaTime * speedMove);
        }
        else if (stt == status.hit && _hp > 0)
        {
            // Past half the view width less 0.6, measured from x = 0, the enemy is launched back
            // toward the middle and any delayed Attack is dropped.
            if (Mathf.Abs(transform.position.x) > Camera.main.orthographicSize * Camera.main.aspect - 0.6f)
            {
                _rig.velocity = new Vector2(-Mathf.Sign(transform.position.x) * 4, 3);

                stt = status.hitfinal;

                _ani.Play("hitfinal");

                CancelInvoke("Attack");
            }
        }

        // Keeps x at least 0.5 units inside each screen edge.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -Camera.main.orthographicSize * Camera.main.aspect + 0.5f, Camera.main.orthographicSize * Camera.main.aspect - 0.5f), transform.position.y, transform.position.z);
    }

    int OriginMoveRandom = 0;

    public float[] ListPintRnd;

    void RunRandom()
    {
        stt = status.runrandom;

        // Gives 3 to 6 turns, since the integer upper bound is excluded.
        OriginMoveRandom = Random.Range(3, 7);

        _ani.Play("run", 0, 0);

        // Integer Random.Range(-3, 3) gives -3 to 2, so the centre is a whole-unit offset from the
        // current x; for example, at x 1 with offset 2 the centre is 3 and the ends are 1 and 5 if
        // the view allows.
        PointRandom = Mathf.Clamp(transform.position.x + Random.Range(-3, 3), -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);

        ListPintRnd = new float[2];
        ListPintRnd[0] = Mathf.Clamp(PointRandom - 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);
        ListPintRnd[1] = Mathf.Clamp(PointRandom + 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);

        // The parity of the carried-over count picks the first target, matching Update.
        if (countMoveRandom % 2 == 0)
        {
            if (transform.position.x < ListPintRnd[0])
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
        }
        else
        {
            if (transform.position.x > ListPintRnd[1])
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else
            {
                transform.eulerAngles = Vector2.zero;
            }
        }
    }

    void Idle()
    {
        stt = status.idle;

        _ani.Play("idle", 0, 0);
    }

    void Attack()
    {
        if (stt != status.die)
        {
            // Resetting the count makes the next wander start toward ListPintRnd[0].
            countMoveRandom = 0;

            // It attacks from any distance and only turns to face the player.
            stt = status.attack;

            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }

            _ani.Play("attack", 0, 0);
        }
    }

    public Transform PointAttack;

    public void CallBullet()
    {
        AudioControl.Instance.OpenSound("bansung");
        // The bullet comes from the "game" pool and starts at PointAttack.
        Transform _bl = PathologicalGames.PoolManager.Pools["game"].Spawn("bulletEnemy");
        _bl.position = PointAttack.position;
        // Normalizing transform.right gives the facing direction, so the bullet flies at 3 units
        // per second and carries this enemy's dame.
        _bl.GetComponent<BulletEnemyControl>().Init(Vector3.Normalize( transform.right) * 3, dame);
    }

    void OutAttack()
    {
        // After an attack: 1 in 6 attacks again, 5 in 24 idles and then attacks after 0.5 to 1.5
        // seconds, and 15 in 24 wanders.
        if (Random.Range(0, 6) == 0)
        {
            Attack();
        }
        else
        {
            if (Random.Range(0, 4) == 0)
            {
                Idle();

                Invoke("Attack", Random.Range(0.5f, 1.5f));
            }
            else
            {
                RunRandom();
            }
        }
    }

    public override void hit(float dame, Vector3 pos)
    {
        base.hit(dame, pos);

        if (stt != status.die)
        {
            // A launched enemy keeps hitfinal; otherwise it is pushed 2 units per second away from
            // the hit position and any delayed Attack is dropped.
            if (stt != status.hitfinal)
            {
                _rig.velocity = new Vector2(Mathf.Sign(transform.position.x - pos.x) * 2, _rig.velocity.y);

                stt = status.hit;
            }
            CancelInvoke("Attack");

            _ani.Play("hit", 0, 0);
        }
    }

    public void OutHit()
    {
        // After a hit: 1 in 4 attacks, 3 in 16 idles and then makes a delayed attack, and 9 in 16
        // wanders.
        if (Random.Range(0, 4) == 0)
        {
            Attack();
        }
        else
        {
            if (Random.Range(0, 4) == 0)
            {
                Idle();

                Invoke("Attack", Random.Range(0.5f, 1.5f));
            }
            else
            {
                RunRandom();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // A landing from a launch picks the next state, then stops the body so the launch speed
        // does not carry over.
        if (col.gameObject.tag == "ground" && stt == status.hitfinal)
        {
            OutHit();

            _rig.velocity = Vector2.zero;
        }
    }
}
