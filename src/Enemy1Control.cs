/*
 * Melee enemy driven by the inherited stt state: it walks to the player and attacks within 0.8
 * units, or it idles or wanders back and forth between two random points before trying again.
 * Attack, OutAttack and OutHit choose the next state, and Update moves the body for the current
 * state while keeping it inside the camera's width. A hit pushes it back, and a hit near a screen
 * edge launches it into hitfinal until it lands on ground, where OutHit resumes the cycle.
 * CheckAttack and OutAttack are not called inside this class; Unity can call them by name, as from
 * animation events.
 */
using UnityEngine;

public class Enemy1Control : EnemyControl {

    void Start()
    {
        // Starts at full health: the configured hp becomes the current _hp.
        _hp = hp;

        Attack();
    }

    /// <summary>
    /// Centre of the current wander span, picked in RunRandom.
    /// </summary>
    float PointRandom = 0;

    /// <summary>
    /// Counts wander legs; its parity picks the target, even for ListPintRnd[0] and odd for
    /// ListPintRnd[1].
    /// </summary>
    int countMoveRandom = 0;

    void Update()
    {
        if (stt == status.runtoplay)
        {
            // Yaw 0 faces right and 180 faces left; Translate works in local space, so moving
            // along local right always heads toward the player.
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }

            // smoothDeltaTime makes the step speedMove units per second.
            transform.Translate(Vector2.right * Time.smoothDeltaTime * speedMove);

            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= 0.8f)
            {
                Attack();
            }
        }
        else if (stt == status.runrandom)
        {
            // A target closer than one frame's step counts as reached. Example with
            // OriginMoveRandom 3: arrivals at counts 0, 1 and 2 turn it toward [1], [0] and [1],
            // and the arrival at count 3 ends the wander with Attack, after four legs.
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

            // This step runs even on the frame Attack has just changed the state.
            transform.Translate(Vector2.right * Time.smoothDeltaTime * speedMove);
        }
        else if (stt == status.hit && _hp > 0)
        {
            // Half the view width is orthographicSize * aspect, measured from x = 0; with size 5
            // and aspect 16/9 it is about 8.89, so the launch triggers past 8.29, inside the 8.39
            // clamp below.
            if (Mathf.Abs(transform.position.x) > Camera.main.orthographicSize * Camera.main.aspect - 0.6f)
            {
                // Launches it up and back toward the middle; CancelInvoke drops any delayed Attack
                // so it cannot cut into the flight.
                _rig.velocity = new Vector2(-Mathf.Sign(transform.position.x) * 4, 3);

                stt = status.hitfinal;

                _ani.Play("hitfinal");

                CancelInvoke("Attack");
            }
        }

        // Clamping every frame keeps the enemy at least 0.5 units inside each screen edge.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -Camera.main.orthographicSize * Camera.main.aspect + 0.5f, Camera.main.orthographicSize * Camera.main.aspect - 0.5f), transform.position.y, transform.position.z);
    }

    void Idle()
    {
        stt = status.idle;

        _ani.Play("idle", 0, 0);
    }

    void RunToPlayer()
    {
        stt = status.runtoplay;
        _ani.Play("run", 0, 0);
    }

    /// <summary>
    /// Number of turns before the wander ends; RunRandom sets it to 3 to 6.
    /// </summary>
    int OriginMoveRandom = 0;

    /// <summary>
    /// The two ends of the wander span, rebuilt on each RunRandom.
    /// </summary>
    public float[] ListPintRnd;

    void RunRandom()
    {
        stt = status.runrandom;

        // Integer Random.Range excludes its upper bound, so this gives 3 to 6.
        OriginMoveRandom = Random.Range(3, 7);

        _ani.Play("run", 0, 0);

        // The centre is any x at least 1 unit inside the view, and each end lies 2 units to one
        // side, clamped to the same range; near an edge the span shrinks, so a centre of 7.5 with
        // a limit of 7.89 gives ends 5.5 and 7.89.
        PointRandom = Random.Range(-Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);

        ListPintRnd = new float[2];
        ListPintRnd[0] = Mathf.Clamp(PointRandom - 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);
        ListPintRnd[1] = Mathf.Clamp(PointRandom + 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);

        // countMoveRandom is not reset here, so the parity left by an interrupted wander chooses
        // the first target, matching the check in Update.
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

    void Attack()
    {
        if (stt != status.die)
        {
            countMoveRandom = 0;
            // Out of reach, it approaches first, and Update calls Attack again once it is within
            // 0.8.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > 0.8f)
            {
                RunToPlayer();
            }
            else
            {
                // Faces the player, then restarts the attack animation from its first frame.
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
        // Casts 0.81 units along the facing direction against layer 8 only; damage lands only if
        // the first collider hit on that layer is tagged Player.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, 0.81f, 1 << 8);
        if (hit.collider != null && hit.collider.tag == "Player")
        {
            PlayerControl.Instance.hit(dame, transform.position);
        }
    }

    void OutAttack()
    {


        // Next move after an attack: 1 in 4 attacks again, 3 in 8 idles and then attacks after 0.5
        // to 1.5 seconds, and 3 in 8 wanders.
        if (Random.Range(0, 4) == 0)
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
        // Base handling runs first, and the checks below read stt after it.
        base.hit(dame, pos);

        if (stt != status.die)
        {
            // A launched enemy keeps hitfinal so its flight still ends on landing; otherwise it is
            // pushed 2 units per second away from the hit position, keeping its vertical speed.
            if (stt != status.hitfinal)
            {
                _rig.velocity = new Vector2(Mathf.Sign(transform.position.x - pos.x) * 2, _rig.velocity.y);

                stt = status.hit;
            }
            // A pending delayed Attack would end the hit reaction early, so it is dropped.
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
        // Only a landing from hitfinal resumes behaviour; velocity is zeroed after OutHit so the
        // launch does not carry into the next state.
        if (col.gameObject.tag == "ground" && stt == status.hitfinal)
        {
            OutHit();

            _rig.velocity = Vector2.zero;
        }
    }
}
