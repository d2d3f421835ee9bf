/*
 * Gives a player character a beam skill: Skill1 spends one mana to enter the skill state, and
 * CheckDamgeSkill1 deals 1 damage to every enemy the beam ray meets.
 */
using UnityEngine;

public class GokuMiniControl : PlayerControl
{
    public Transform Pos2Skill1;
    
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
                skill1 = true;
                AudioControl.Instance.OpenSound("skillplay");
                manabar.ChangeValue(_mana / mana);
            }
        }
    }
    
    public void CheckDamgeSkill1()
    {
        // The ray points from Skill1Pos toward Pos2Skill1, but its length is only the horizontal
        // gap; for an offset of (4, 3) it covers 4 units and ends at (3.2, 2.4).
        RaycastHit2D[] _Check = Physics2D.RaycastAll(Skill1Pos.position, Pos2Skill1.position - Skill1Pos.position,
            Mathf.Abs(Pos2Skill1.position.x - Skill1Pos.position.x), 1 << 9);
        if (_Check.Length > 0)
        {
            for (int i = 0; i < _Check.Length; i++)
            {
                if (_Check[i].collider.gameObject.tag == "enemy")
                {
                    _Check[i].collider.gameObject.GetComponent<EnemyControl>().hit(1, transform.position);
                    
                }
            }
        }
    }
}
