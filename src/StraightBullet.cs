/*
 * Moves straight along its local up axis at BulletSpeed after the base per-frame update.
 */
using UnityEngine;

public class StraightBullet : Bullet
{
    public StraightBullet() : base()
    {
    }
    public override void Update()
    {
        base.Update();
        transform.Translate(Vector3.up * BulletSpeed * Time.deltaTime);
    }
}
