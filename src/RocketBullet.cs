/*
 * Enemy rocket configured by its own PartInfo instead of a weapon: SetInfo(level) sets
 * level-scaled speed and limits, and Update accelerates it within those limits and moves it down
 * its local axis. It is destroyed, never pooled, after TimeAlive or when it hits the player or a
 * bulletproof shield.
 */
using UnityEngine;

public class RocketBullet : BaseController
{
    public PartInfo PartInfo;
    public GameObject BulletExplo;

    protected float TimeLife = 0;


    private int _level;
    [HideInInspector]
    public float BulletSpeed;
    [HideInInspector]
    private float _bulletAccel;
    [HideInInspector]
    private float _bulletMaxSpeed;
    [HideInInspector]
    private float _bulletMinSpeed;

    public float TimeAlive = 3f;

    public virtual void SetInfo(int level)
    {
        // Example: base speed 4 and an increase of 0.5 at level 3 give 5.5.
        BulletSpeed = PartInfo.BulletSpeed + level * PartInfo.BulletIncreaseSpeed;
        _bulletAccel = PartInfo.BulletAccelSpeed;
        _bulletMinSpeed = PartInfo.BulletMinSpeed;
        _bulletMaxSpeed = PartInfo.BulletMaxSpeed;

        _level = level;
        TimeLife = 0;
    }

    public virtual void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            BulletSpeed += _bulletAccel * Time.deltaTime;
            BulletSpeed = Mathf.Clamp(BulletSpeed, _bulletMinSpeed, _bulletMaxSpeed);

            TimeLife += Time.deltaTime;
            if (TimeLife > TimeAlive)
            {
                Destruction();
            }
        }
        transform.Translate(Vector3.down * BulletSpeed * Time.deltaTime);
    }

    public void Destruction()
    {
        Destroy(gameObject);
    }
    public void EplosionEff(Transform target)
    {
        if (BulletExplo)
        {
            Instantiate(BulletExplo, (transform.position + target.transform.position) / 2, Quaternion.identity, transform.parent);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER && collision.CompareTag("Player"))
        {
            // Damage also scales with level, e.g. 10 + 2 × 3 = 16 at level 3.
            Player.Instance.MainFighter.OnHit(PartInfo.Damage + PartInfo.IncreaseDamage * _level);
            // Destroy takes effect at the end of the frame, so the effect below can still read
            // this transform.
            Destruction();
            PlayController.CameraController.Shake(0.05f);
            EplosionEff(collision.transform);
        }
        else if (PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER && collision.CompareTag("BulletproofShield"))
        {
            collision.GetComponent<BulletproofShield>().OnHit(PartInfo.Damage + PartInfo.IncreaseDamage * _level);
            Destruction();
            // The midpoint of the rocket and itself, so the effect appears at the rocket's own
            // position.
            EplosionEff(transform);
        }
    }
}
