/*
 * Flies up its local axis for the first quarter of TimeAlive, then reverses down it; with
 * TimeAlive 3 it turns back at 0.75 s.
 */
using UnityEngine;

public class ReturnBullet : Bullet
{

    private Vector3 _dir = Vector3.zero;

    public ReturnBullet() : base()
    {
    }

    public override void SetInfo(MainPart weaponParrent)
    {
        base.SetInfo(weaponParrent);
    }

    public override void Update()
    {
        base.Update();
        if (TimeLife >= TimeAlive/4)
        {
            transform.Translate(Vector3.down * BulletSpeed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.up * BulletSpeed * Time.deltaTime);
        }

    }
}
