/*
 * Gives a player character a dash skill: Skill1 spends one mana and clears the list of struck
 * enemies, then while the skill runs, DoUpdate drives the player at speed 20 along its facing and
 * deals 5 damage to each enemy met. ListEnemySkill keeps any enemy from being hit twice in one
 * dash.
 */
using UnityEngine;
using System.Collections.Generic;

public class GokuSilverControl : PlayerControl
{
	public List<EnemyControl> ListEnemySkill;
    protected override void DoStart()
    {
        base.DoStart();
		ListEnemySkill = new List<EnemyControl>();
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (_stt == status.skill && skill1)
        {
			// Yaw 0 means facing right; any other yaw dashes left.
			if (transform.eulerAngles.y == 0)
			{
				_rig.velocity = new Vector2(20, 0);
			}
			else
			{
				_rig.velocity = new Vector2(-20, 0);
			}
			// A 0.9-unit ray ahead on layer 9 finds enemies touching the dash front; each new hit
			// also shakes the camera.
			RaycastHit2D[] _Check = Physics2D.RaycastAll(transform.position, transform.right, 0.9f, 1 << 9);
			if (_Check.Length > 0)
			{
				for (int i = 0; i < _Check.Length; i++)
				{
					if (_Check[i].collider.tag == "enemy")
					{
						EnemyControl _enemy = _Check[i].collider.gameObject.GetComponent<EnemyControl>();
						if (CheckListSkillE(_enemy))
						{
							_enemy.hit(5, transform.position);
							ListEnemySkill.Add(_enemy);
							ShakeCameraControl.Instance.Shake();
						}
					}
				}
			}
        }
    }

	/// <summary>
	/// Linear search by reference; true only if this enemy is not yet hit in the current dash.
	/// </summary>
	private bool CheckListSkillE(EnemyControl _en)
	{
		foreach (EnemyControl _e in ListEnemySkill)
		{
			if (_e == _en)
			{
				return false;
			}
		}
		return true;
	}

    public override void Skill1()
    {
        base.Skill1();
        
        if (_stt == status.run || _stt == status.idle)
        {
            if (_mana >= 1)
            {
                _ani.Play("skill1", 0, 0);
                _mana -= 1f;
				PathologicalGames.PoolManager.Pools["game"].Spawn("CallSkillEf").position = transform.position;
                _stt = status.skill;
				ListEnemySkill.Clear();
                skill1 = true;
                AudioControl.Instance.OpenSound("skillplay");
                manabar.ChangeValue(_mana / mana);
            }
        }
    }

    public override void CallSkill1()
    {
        base.CallSkill1();
        Transform _ef = PathologicalGames.PoolManager.Pools["game"].Spawn("EffSkill");
        _ef.position = Skill1Pos.position;
        _ef.right = transform.right;
        // Parented so the effect travels with the dashing player.
        _ef.parent = transform;
        AudioControl.Instance.OpenSound("skillplay2");
    }
}
