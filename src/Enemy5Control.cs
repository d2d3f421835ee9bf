/*
 * Runs an enemy with no per-frame logic: it moves only by rigidbody jumps toward the centre and by
 * knockback, and it acts when it lands. Start launches the first jump; landing either idles before
 * a delayed Attack or attacks at once, and OutAttack and OutHit loop back into Idle, Attack or
 * another jump. Attack picks one of two animations by distance, and CallBullet fires a pooled
 * bullet along the facing.
 */
using UnityEngine;

public class Enemy5Control : EnemyControl
{
    private float PointRandom;
    private int countMoveRandom;
    private int OriginMoveRandom;
    public float[] ListPintRnd;
    private bool _isJump;
    private int checkJump;
    public Transform PointAttack;
    
    void Start()
    {
        _hp = hp;
        Jump();
    }

    
    /// <summary>
    /// Jumps toward x = 0 at horizontal speed 4, so from x = 5 the velocity is (-4, 6); Mathf.Sign
    /// gives 1 at zero, so at exactly x = 0 it jumps left. stt is idle so that landing takes the
    /// restart path.
    /// </summary>
    private void Jump()
    {
        _isJump = true;
        stt = status.idle;
        _rig.velocity = new Vector2(-4 * Mathf.Sign(transform.position.x), 6);
        _ani.Play("run", 0, 0);
    }
    
    private void Idle()
    {
        stt = status.idle;
        _ani.Play("idle", 0, 0);
    }

    private void Attack()
    {
        if (stt != status.die)
        {
            countMoveRandom = 0;
            stt = status.attack;
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }

            // The 1.5 split is wider than the 1.3 reach of CheckAttack's raycast.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > 1.5f)
            {
                _ani.Play("attack2", 0, 0);
            }
            else
            {
                _ani.Play("attack1", 0, 0);
            }
        }
    }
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
    /// Spawns a pooled bullet at PointAttack, moving at 6 units per second along the current facing
    /// and carrying this enemy's dame.
    /// </summary>
    public void CallBullet()
    {
        AudioControl.Instance.OpenSound("bansung");
        var _bullet = PathologicalGames.PoolManager.Pools["game"].Spawn("bulletEnemy");
        _bullet.position = PointAttack.position;
        _bullet.GetComponent<BulletEnemyControl>().Init(Vector3.Normalize(transform.right) * 6, dame);
    }

    
    /// <summary>
    /// One in four attacks again; otherwise equal chances of idling before a delayed Attack or
    /// jumping again.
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
                Jump();
            }
        }
    }
    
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
                    Jump();
                }
            }
        }
    }
    
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "ground")
        {
            if (_isJump == true)
            {
                _isJump = false;
                _rig.velocity = Vector2.zero;
				// Half the time it idles, then attacks after 0.5 to 1 second; otherwise it attacks
				// at once.
				if (stt == status.idle || stt == status.runtoplay || stt == status.runrandom || stt == status.hit)
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						Idle();
						Invoke("Attack", Random.Range(0.5f, 1f));
					}
					else
					{
						Attack();
					}
				}
            }
            if (stt == status.hitfinal)
            {
                _rig.velocity = Vector2.zero;
                OutHit();
            }
        }
    }
}
