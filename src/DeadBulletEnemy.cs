/*
 * On destruction, fires a ring of pooled bullets from the enemy's position before the base
 * destruction runs, each carrying MainParts[0]'s info and damage.
 */
using UnityEngine;

public class DeadBulletEnemy : Enemy
{
    public Sprite BulletSprite;
    public GameObject BulletPrefab;
    public int BulletNum = 10;

    public override void Destruction()
    {
        SpawnButllet();
        base.Destruction();
    }

    public void SpawnButllet()
    {
        // The int overload gives a whole-degree offset of 0 to 359. With BulletNum 10 and offset
        // 37, bullets face 37, 73, 109 and so on, in 36 degree steps around the z axis.
        float startAngle = Random.Range(0, 360);
        for (int i = 0; i < BulletNum; i++)
        {
            CreateBullet(transform.position, Vector3.forward * (360f / BulletNum * i + startAngle));
        }
    }

    protected Bullet CreateBullet(Vector3 pos, Vector3 rot)
    {
        Bullet bullet = IxraTixPool.Spawn(BulletPrefab, transform.parent).GetComponent<Bullet>();

        bullet.transform.position = pos;
        bullet.transform.eulerAngles = rot;
        if (BulletSprite)
        {
            bullet.SpriteRenderer.sprite = BulletSprite;
        }
        bullet.SetInfo(MainParts[0]);
        bullet.SetDamage(MainParts[0].GetDamage());

        return bullet;
    }
}
