/*
 * Flies straight and, on its first Destruction, bursts into a ring of SubBulletNum pooled
 * sub-bullets around its position, then destroys itself rather than returning to the pool.
 */
using UnityEngine;

public class AutoExploBullet : StraightBullet
{
    public Sprite SubBulletSprite;
    public GameObject SubBulletPrefab;
    public int SubBulletNum = 6;
   
    public AutoExploBullet()
    {
    }
    public void SpawnSubButllet()
    {
        if (IsDestroy)
            return;
        float rotation = Random.Range(0, 360);



        for (int i = 0; i < SubBulletNum; i++)
        {
            // With 6 sub-bullets the step is 360 / 6 = 60, so a rotation of 10 gives 10, 70, 130
            // and so on up to 310 degrees about z.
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
        
        // Runs after SetInfo, which sets the full weapon damage, so each sub-bullet ends up with
        // an equal share.
        bullet.SetDamage(WeaponParrent.GetDamage() / SubBulletNum);
        return bullet;
    }
    public override void Destruction()
    {
        if(!IsDestroy)
            SpawnSubButllet();
        IsDestroy = true;
        Destroy(gameObject);
    }
}
