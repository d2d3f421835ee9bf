/*
 * Melee enemy with a reach of 0.9, driven by the inherited stt state: it walks to the player and
 * attacks in range, or it idles or wanders back and forth near its spot, and while wandering it
 * breaks off to attack as soon as the player is within reach. Attack decides between approaching
 * and striking, CheckAttack applies damage with a raycast, and OutAttack and OutHit pick what
 * follows. Compared with Enemy1Control, it wanders for fewer turns, strikes along a longer ray and
 * is knocked back harder. Update moves it per state and keeps it inside the camera's width.
 */
using UnityEngine;

public class Enemy3Control : EnemyControl {

    void Start()
    {
        // Starts at full health from hp, then approaches or strikes at once.
        _hp = hp;

        Attack();
    }

    float PointRandom = 0;

    /// <summary>
    /// Parity picks the wander target: even for ListPintRnd[0], odd for ListPintRnd[1].
    /// </summary>
    int countMoveRandom = 0;

    void Update()
    {
        if (stt == status.runtoplay)
        {
            // Yaw 0 faces right and 180 faces left, so the local-space Translate below always
            // moves toward the player.
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }

            transform.Translate(Vector2.right * Time.smoothDeltaTime * speedMove);

            // Within 0.9 units horizontally, it stops approaching and strikes.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= 0.9f)
            {
                Attack();
            }
        }
        else if (stt == status.runrandom)
        {
            // A target closer than one frame's step counts as reached. With OriginMoveRandom 1,
            // the first arrival turns it toward [1] and the second ends the wander with Attack.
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
            // While wandering, a nearby player interrupts at once; if the wander also ended this
            // frame, Attack runs twice and restarts the attack animation again.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= 0.9f)
            {
                Attack();
            }
            // It moves even after a state change on this frame.
            transform.Translate(Vector2.right * Time.smoothDeltaTime * speedMove);
        }
        else if (stt == status.hit && _hp > 0)
        {
            // Passing half the view width less 0.6, measured from x = 0, triggers the launch,
            // which is stronger here: 5 across and 4 up.
            if (Mathf.Abs(transform.position.x) > Camera.main.orthographicSize * Camera.main.aspect - 0.6f)
            {
                _rig.velocity = new Vector2(-Mathf.Sign(transform.position.x) * 5, 4);

                stt = status.hitfinal;

                _ani.Play("hitfinal");

                CancelInvoke("Attack");
            }
        }

        // Holds x at least 0.5 units inside each screen edge.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -Camera.main.orthographicSize * Camera.main.aspect + 0.5f, Camera.main.orthographicSize * Camera.main.aspect - 0.5f), transform.position.y, transform.position.z);
    }

    void RunToPlayer()
    {
        stt = status.runtoplay;
        _ani.Play("run", 0, 0);
    }

    int OriginMoveRandom = 0;

    public float[] ListPintRnd;
    public Transform PointAttack;

    void RunRandom()
    {
        stt = status.runrandom;

        // Integer range, so this gives 1 to 3 turns.
        OriginMoveRandom = Random.Range(1, 4);

        _ani.Play("run", 0, 0);

        // The offset is -3 to 2 whole units from the current x, clamped 1 unit inside the view;
        // for example, x -2 with offset -3 gives centre -5 and ends -7 and -3 if the view allows.
        PointRandom = Mathf.Clamp(transform.position.x + Random.Range(-3, 3), -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);

        ListPintRnd = new float[2];
        ListPintRnd[0] = Mathf.Clamp(PointRandom - 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);
        ListPintRnd[1] = Mathf.Clamp(PointRandom + 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);

        // The carried-over parity picks the first target, as Update does.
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
            countMoveRandom = 0;

            // Too far away, it runs to the player, and Update retries Attack within 0.9.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > 0.9f)
            {
                RunToPlayer();
            }
            else
            {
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
    }

    public void CheckAttack()
    {
        AudioControl.Instance.OpenSound("chem");
        // Casts a ray of 1.8 units along the facing direction on layer 8 only; the first collider
        // on that layer must be tagged Player to take damage.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, 1.8f, 1 << 8);
        if (hit.collider != null && hit.collider.tag == "Player")
        {
            PlayerControl.Instance.hit(dame, transform.position);
        }
    }

    void OutAttack()
    {
        // After an attack: 1 in 2 attacks again, 1 in 4 idles and then attacks after 0.5 to 1.5
        // seconds, and 1 in 4 wanders.
        if (Random.Range(0, 2) == 0)
        {
            Attack();
        }
        else
        {
            if (Random.Range(0, 2) == 0)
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
            // A launched enemy keeps hitfinal; otherwise it is pushed 3 units per second away from
            // the hit, keeping its vertical speed.
            if (stt != status.hitfinal)
            {
                _rig.velocity = new Vector2(Mathf.Sign(transform.position.x - pos.x) * 3, _rig.velocity.y);

                stt = status.hit;
            }
            // Drops any delayed Attack so it cannot end the hit reaction.
            CancelInvoke("Attack");

            _ani.Play("hit", 0, 0);
        }
    }

    public void OutHit()
    {
        // After a hit, each outcome has a 1 in 3 chance: attack, idle and then a delayed attack,
        // or wander.
        if (Random.Range(0, 3) == 0)
        {
            Attack();
        }
        else
        {
            if (Random.Range(0, 2) == 0)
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
        // Only a landing from hitfinal resumes behaviour; velocity is zeroed after the next state
        // is chosen.
        if (col.gameObject.tag == "ground" && stt == status.hitfinal)
        {
            OutHit();

            _rig.velocity = Vector2.zero;
        }
    }
}
