/*
 * Homing bullet that, on its first Destruction, deals full weapon damage to each enemy
 * FindNearEnemy returns within 1.3 of it, then is removed as usual.
 */
using UnityEngine;

public class FollowTargetBulletAdvance : FollowTargetBullet
{
    public GameObject OtherHit;
    public FollowTargetBulletAdvance()
    {
        
    }
    public override void Destruction()
    {
        if (!IsDestroy)
        {
            var targets = CharacterShooting.FindNearEnemy(transform.position, 1.3f);
            foreach (var enemy in targets)
            {
                enemy.OnHit(WeaponParrent.GetDamage(), OtherHit);
            }
        }
        base.Destruction();
    }
}
