/*
 * Runs a melee enemy as a state machine kept in the inherited stt field. Attack is the hub every
 * branch returns to: it resets the pacing counter, then either chases the player or swings when
 * within 0.9 units. Update moves the enemy by translating along its facing, which eulerAngles
 * flips between 0 and 180, while jumps and knockback go through the Rigidbody2D and end on ground
 * contact. OutAttack, OutHit and the landing handler pick what comes next at random, and x is
 * clamped inside the camera view every frame.
 */
using UnityEngine;

public class Enemy4Control : EnemyControl
{
    private float PointRandom;
    /// <summary>
    /// Count of pacing legs finished; its parity picks the target point in ListPintRnd, even for
    /// index 0 and odd for index 1.
    /// </summary>
    private int countMoveRandom;
    private int OriginMoveRandom;
    public float[] ListPintRnd;
    /// <summary>
    /// Set from a jump's start until ground contact; while set, Update skips all AI, so only
    /// physics moves the enemy.
    /// </summary>
    private bool _isJump;
    /// <summary>
    /// 0 or 1 from RunToPlayer; 1 permits a single jump check on the next chasing frame.
    /// </summary>
    private int checkJump;
    
    void Start()
    {
        _hp = hp;
        Attack();
        _isJump = false;
    }
    
    void Update()
    {
        if (!_isJump)
        {
            if (stt == status.runtoplay)
            {
                if (transform.position.x < PlayerControl.Instance.transform.position.x)
                {
                    transform.eulerAngles = Vector2.zero;
                }
                else
                {
                    transform.eulerAngles = new Vector2(0, 180);
                }
                
                
                // Translate works in local space, so with a yaw of 180 this moves left.
                transform.Translate(Vector2.right * Time.smoothDeltaTime * speedMove);
                
                if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= 0.9f && _isJump == false)
                {
                    Attack();
                }
                
                // checkJump is cleared whether or not the jump fires, so each RunToPlayer call
                // gets at most one check, and it jumps only when the gap is between 5.2 and 6
                // units.
                if (checkJump == 1)
                {
                    if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > 5.2f)
                    {
                        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) < 6f && _isJump == false)
                        {
                            Jump((int) Mathf.Sign(PlayerControl.Instance.transform.position.x - transform.position.x));
                        }
                    }
                    checkJump = 0;
                }
            }
            else if (stt == status.runrandom)
            {
                
                // Arrival means the remaining gap is below one frame's step, so the enemy stops
                // within one step of the point.
                if (Mathf.Abs(transform.position.x - ListPintRnd[countMoveRandom % 2]) < Time.smoothDeltaTime * speedMove)
                {
                    // With OriginMoveRandom 2 the enemy walks to point 0, then 1, then 0, and
                    // attacks on reaching that third point: OriginMoveRandom + 1 legs in all.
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
            else if (stt == status.hit)
            {
                // Half the view width is orthographicSize times aspect; with size 5 and aspect 1.6
                // that is 8, so a hit enemy beyond 7.4 is launched back toward the middle. The
                // clamp below holds |x| at 7.5 or less, so this only triggers in that last 0.1
                // band.
                if (_hp > 0 && Mathf.Abs(transform.position.x) > Camera.main.orthographicSize * Camera.main.aspect - 0.6f)
                {
                    _rig.velocity = new Vector2(-Mathf.Sign(transform.position.x) * 4, 3);
                    stt = status.hitfinal;
                    _ani.Play("hitfinal");
                    // Drops any Attack queued by Idle so it cannot start during the launch.
                    CancelInvoke("Attack");
                }
            }
        }
        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, -Camera.main.orthographicSize * Camera.main.aspect + 0.5f,
                Camera.main.orthographicSize * Camera.main.aspect - 0.5f), transform.position.y, transform.position.z);
    }
    
    /// <summary>
    /// dir is +1 or -1 toward the player; the landing handler clears _isJump and restarts the
    /// cycle.
    /// </summary>
    private void Jump(int dir)
    {
        _isJump = true;
        _rig.velocity = new Vector2(4 * dir, 6);
        _ani.Play("jump", 0, 0);
    }
    
    private void Idle()
    {
        stt = status.idle;
        _ani.Play("idle", 0, 0);
    }

    private void RunToPlayer()
    {
        stt = status.runtoplay;
        _ani.Play("run", 0, 0);
        // Integer Random.Range excludes the max, so this gives 0 or 1, a one-in-two chance of a
        // jump check.
        checkJump = UnityEngine.Random.Range(0, 2);
    }
    
    /// <summary>
    /// Picks a centre 1 unit inside the view edges and waypoints 2 units either side, clamped to
    /// the same range; with half width 8 and centre 7 the points are 5 and 7, the second clamped
    /// from 9. Facing is then set for the first leg from the current parity.
    /// </summary>
    private void RunRandom()
    {
        stt = status.runrandom;
        OriginMoveRandom = Random.Range(1, 4);
        _ani.Play("run", 0, 0);
        
        PointRandom = Random.Range(-Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);
        ListPintRnd = new float[2];
        ListPintRnd[0] = Mathf.Clamp(PointRandom - 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);
        ListPintRnd[1] = Mathf.Clamp(PointRandom + 2, -Camera.main.orthographicSize * Camera.main.aspect + 1, Camera.main.orthographicSize * Camera.main.aspect - 1);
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
    
    /// <summary>
    /// Does nothing once dead, so a queued Invoke cannot revive a dead enemy.
    /// </summary>
    private void Attack()
    {
        if (stt != status.die)
        {
            countMoveRandom = 0;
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
    /// <summary>
    /// Casts 1.3 units along the facing, on layer 8 only; only the first collider hit is checked,
    /// and it takes dame only when tagged Player.
    /// </summary>
    public void CheckAttack()
    {
        AudioControl.Instance.OpenSound("chem");
        RaycastHit2D _Check = Physics2D.Raycast(transform.position, transform.right, 1.3f, 1 << 8);
        if (_Check.collider != null)
        {
            if (_Check.collider.tag == "Player")
            {
                PlayerControl.Instance.hit(dame, transform.position);
            }
        }
    }
    
    /// <summary>
    /// One in four attacks again; otherwise idle with a delayed Attack or random pacing, three in
    /// eight each.
    /// </summary>
    private void OutAttack()
    {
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
    
    /// <summary>
    /// The shared damage logic runs first, so stt may already be die. A hit during hitfinal keeps
    /// that launch; any other hit pushes the enemy away from the hitter at speed 2, keeping its
    /// vertical speed.
    /// </summary>
    public override void hit(float dame, Vector3 pos)
    {
        base.hit(dame, pos);
        if (stt != status.die)
        {
            if (stt != status.hitfinal)
            {
                _rig.velocity = new Vector2(Mathf.Sign(transform.position.x - pos.x) * 2, _rig.velocity.y);
                stt = status.hit;
            }
			CancelInvoke("Attack");
			_ani.Play("hit", 0, 0);
        }
    }
    
    /// <summary>
    /// One in three each for attacking, idling before a delayed Attack, or pacing. Skipped
    /// mid-jump, where landing restarts the cycle instead.
    /// </summary>
    public void OutHit()
    {
        if (_isJump == false)
        {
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
    }
    
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "ground")
        {
            // Picks a recovery, then zeroes velocity so the launch does not slide on along the
            // ground.
            if (stt == status.hitfinal)
            {
                OutHit();
                _rig.velocity = Vector2.zero;
            }
            if (_isJump == true)
            {
                _isJump = false;
                _rig.velocity = Vector2.zero;
                if (stt == status.idle || stt == status.runtoplay || stt == status.runrandom || stt == status.hit)
                {
                    Attack();
                }
            }
        }
    }
}
