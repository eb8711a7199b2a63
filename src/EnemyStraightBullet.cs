/*
 * Moves straight along its local up axis at BulletSpeed after the base per-frame update.
 */
using UnityEngine;

public class EnemyStraightBullet : Bullet
{
    public EnemyStraightBullet()
    {
    }
    public override void Update()
    {
        base.Update();
        transform.Translate(Vector3.up * BulletSpeed * Time.deltaTime);
    }
}
