/*
 * Straight bullet that, on each explosion effect from sub part 1 at level 10 or higher, fires four
 * pooled sub-bullets in an X pattern, each carrying a quarter of the weapon damage.
 */
using UnityEngine;

public class ExploBullet : StraightBullet
{

    public Sprite SubBulletSprite;
    public GameObject SubBulletPrefab;
    public int SubBulletNum = 4;


    public ExploBullet()
    {
    }
    public void SpawnSubButllet()
    {
        if (IsDestroy)
            return;

        for (int i = 0; i < SubBulletNum; i++)
        {
            // Fixed offset of 45: with 4 sub-bullets, 360 / 4 = 90, giving 45, 135, 225 and 315
            // degrees.
            CreateBullet(transform.position, Vector3.forward * (360 / SubBulletNum * i + 45));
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
        base.Destruction();
    }

    public override void EplosionEff(Transform target)
    {
        // Bullet calls the effect on a hit before Destruction, so a through bullet can split on
        // each hit; both steps are skipped once IsDestroy is set.
        if (WeaponParrent && WeaponParrent.PartInfo.PartType == PartType.SUB && WeaponParrent.PartInfo.Id == 1
            && WeaponParrent.PartLevel >= 10)
        {
            SpawnSubButllet();
        }

        base.EplosionEff(target);
    }

}
