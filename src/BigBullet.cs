/*
 * Enemy bullet that splits only when told to: Destruction just destroys it, and a player bullet
 * hitting it calls SpawnSubButllet first, scattering SubBulletNum pooled sub-bullets in an evenly
 * spaced ring at a random offset.
 */
using UnityEngine;

public class BigBullet : EnemyStraightBullet
{
    public Sprite SubBulletSprite;
    public GameObject SubBulletPrefab;
    public int SubBulletNum = 3;
    public BigBullet() : base()
    {
    }
    public void SpawnSubButllet()
    {
        // Returns once Destruction has run, so the split must come before destruction.
        if (IsDestroy)
            return;
        float rotation = Random.Range(0, 360);



        for (int i = 0; i < SubBulletNum; i++)
        {
            // With 3 sub-bullets the step is 120 degrees, e.g. 40, 160 and 280.
            CreateBullet(transform.position, Vector3.forward * (360 / SubBulletNum * i + rotation));
        }
    }
    protected Bullet CreateBullet(Vector3 pos, Vector3 rot)
    {
        var bullet = IxraTixPool.Spawn(SubBulletPrefab, transform.parent).GetComponent<Bullet>();

        bullet.transform.position = pos;
        bullet.transform.eulerAngles = rot;
        if (SubBulletSprite)
        {
            bullet.SpriteRenderer.sprite = SubBulletSprite;
        }
        bullet.SpriteRenderer.sortingOrder = SpriteRenderer.sortingOrder;
        bullet.SetInfo(WeaponParrent);
        
        bullet.SetDamage(WeaponParrent.GetDamage() / SubBulletNum);
        return bullet;
    }
    public override void Destruction()
    {
        IsDestroy = true;
        Destroy(gameObject);
    }
}
