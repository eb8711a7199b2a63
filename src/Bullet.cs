/*
 * Base projectile for weapon parts: SetInfo copies damage and speed limits from the MainPart and
 * resets per-use state, Update accelerates, ages and grows the bullet while subclasses add
 * movement, and OnTriggerEnter2D resolves hits by the weapon's EnemyTarget and the collider's tag.
 * Destruction returns the object to IxraTixPool unless it carries a TrailRenderer, in which case
 * it is destroyed, and it sets IsDestroy to block further effects until the next SetInfo.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// When set, SetInfo scales the bullet to FromSize and Update grows it by SpeedGrow per second,
    /// capped at MaxSize.
    /// </summary>
    public bool IsGrowSizeBullet = false;
    public float FromSize = 1;
    public float MaxSize = 1;
    public float SpeedGrow;
    private float _size;
    public Collider2D BoxCollider2D;
    public SpriteRenderer SpriteRenderer;
    [HideInInspector]
    public MainPart WeaponParrent;
    public GameObject BulletExplo;


    protected float TimeLife = 0;

    /// <summary>
    /// IsThrough keeps the bullet alive after a hit; IsClear kills small enemies outright and
    /// removes enemy bullets, rockets and meteorites; IsStun stuns enemies it hits.
    /// </summary>
    public bool IsThrough = false;
    public bool IsClear = false;
    public bool IsStun = false;


    private float _damage;
    [HideInInspector]
    protected bool IsDestroy = false;
    [HideInInspector]
    public float BulletSpeed;
    [HideInInspector]
    private float _bulletAccel;
    [HideInInspector]
    private float _bulletMaxSpeed;
    [HideInInspector]
    private float _bulletMinSpeed;

    public float TimeAlive = 3f;

    /// <summary>
    /// Has to run on every spawn, because pooled objects keep the previous use's TimeLife,
    /// IsDestroy and scale; it overwrites _damage, so callers that want other damage call SetDamage
    /// afterwards.
    /// </summary>
    public virtual void SetInfo(MainPart weaponParrent)
    {
        WeaponParrent = weaponParrent;
        SetDamage(WeaponParrent.GetDamage());
        SetBulletSpeed(WeaponParrent.GetButlletSpeed(), WeaponParrent.PartInfo.BulletAccelSpeed, WeaponParrent.PartInfo.BulletMinSpeed, WeaponParrent.PartInfo.BulletMaxSpeed);
        TimeLife = 0;
        IsDestroy = false;

        if(IsGrowSizeBullet)
        {
            transform.localScale = Vector3.one * FromSize;
            _size = FromSize;
        }
        
    }
    public void SetDamage(float damage)
    {
        _damage = damage;
    }
    public void SetBulletSpeed(float speed, float accel, float min, float max)
    {
        BulletSpeed = speed;
        _bulletAccel = accel;
        _bulletMinSpeed = min;
        _bulletMaxSpeed = max;
    }

    public virtual void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            BulletSpeed += _bulletAccel * Time.deltaTime;
            // Example: speed 5, accel 2 and a 0.5 s frame give 6, which is then held between the
            // min and max speed.
            BulletSpeed = Mathf.Clamp(BulletSpeed, _bulletMinSpeed, _bulletMaxSpeed);

            TimeLife += Time.deltaTime;
            if (TimeLife > TimeAlive)
            {
                Destruction();
            }

            if(IsGrowSizeBullet)
            {
                // Example: FromSize 1 and SpeedGrow 2 reach 1.5 after 0.25 s, and growth stops at
                // MaxSize.
                _size += SpeedGrow * Time.deltaTime;
                if(_size > MaxSize)
                {
                    _size = MaxSize;
                }    
                transform.localScale = Vector3.one * _size;
            }    
        }
    }

    /// <summary>
    /// The first branch whose EnemyTarget and tag match wins; fighter-targeting bullets hurt the
    /// player or a shield, and enemy-targeting ones hit enemies, enemy main parts, projectiles and
    /// meteorites.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (WeaponParrent.PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER && collision.CompareTag("Player"))
        {
            Player.Instance.MainFighter.OnHit(_damage);
            // The effect comes before Destruction because EplosionEff does nothing once IsDestroy
            // is set.
            EplosionEff(collision.transform);
            if (!IsThrough)
            {
                Destruction();
            }
        }
        else if (WeaponParrent.PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER && collision.CompareTag("BulletproofShield"))
        {
            collision.GetComponent<BulletproofShield>().OnHit(_damage);
            EplosionEff(transform.position);
            if (!IsThrough)
            {
                Destruction();
            }
        }
        else if (WeaponParrent.PartInfo.EnemyTarget == IngameType.ENEMY && collision.CompareTag("Enemy") && collision.GetComponent<Enemy>())
        {
            if (IsClear && collision.GetComponent<Enemy>().CharacterInfo.CharacterType == CharacterType.ENEMY_SMALL)
            {
                // Damage of one more than current health, e.g. 10 health takes 11 damage.
                collision.GetComponent<Enemy>().OnHit(collision.GetComponent<Enemy>().CurrentHearth + 1);
            }
            else if (WeaponParrent)
            {
                collision.GetComponent<Enemy>().OnHit(_damage);
            }

            if (WeaponParrent && (collision.GetComponent<Enemy>().IsInsideCamera()))
            {
                EplosionEff(collision.transform);
            }


            if (!IsThrough)
            {
                Destruction();
            }

            // The stun still applies after Destruction; its amount is Value3 plus IncreaseValue3
            // per part level, e.g. 1 + 0.2 × 5 = 2.
            if (IsStun)
            {
                collision.GetComponent<Enemy>().SetStun(WeaponParrent.PartInfo.Value3 + WeaponParrent.PartInfo.IncreaseValue3 * WeaponParrent.PartLevel);
            }
        }
        else if (WeaponParrent.PartInfo.EnemyTarget == IngameType.ENEMY && collision.CompareTag("EnemyMainPart"))
        {
            if (WeaponParrent)
            {
                collision.GetComponent<MainPart>().OnHit(_damage);
            }

            if (WeaponParrent && (collision.GetComponent<MainPart>().IsInsideCamera()))
            {
                EplosionEff(collision.transform);
            }


            if (!IsThrough)
            {
                Destruction();
            }
        }
        else if (WeaponParrent.PartInfo.EnemyTarget == IngameType.ENEMY && collision.CompareTag("Projectile"))
        {
            // This bullet is never destroyed here; an IsClear bullet removes fighter-targeting
            // bullets, including a fighter-targeting BigBullet without splitting it, or rockets,
            // and otherwise a BigBullet is split.
            if (IsClear && collision.GetComponent<Bullet>() && collision.GetComponent<Bullet>().WeaponParrent.PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER)
            {
                collision.GetComponent<Bullet>().EplosionEff(transform);
                collision.GetComponent<Bullet>().Destruction();
            }
            else if (IsClear && collision.GetComponent<RocketBullet>())
            {
                collision.GetComponent<RocketBullet>().EplosionEff(transform);
                collision.GetComponent<RocketBullet>().Destruction();
            }
            else if (collision.GetComponent<BigBullet>())
            {
                collision.GetComponent<BigBullet>().EplosionEff(transform);
                // Split first: SpawnSubButllet returns once BigBullet.Destruction has set
                // IsDestroy.
                collision.GetComponent<BigBullet>().SpawnSubButllet();
                collision.GetComponent<BigBullet>().Destruction();
            }            
        }
        else if (WeaponParrent.PartInfo.EnemyTarget == IngameType.ENEMY && collision.CompareTag("Meteorite"))
        {
            // IsClear removes the meteorite outright and leaves this bullet flying.
            if (IsClear)
            {
                collision.GetComponent<Meteorite>().EplosionEff();
                collision.GetComponent<Meteorite>().Destruction();
            }
            else
            {
                collision.GetComponent<Meteorite>().OnHit(_damage);
                EplosionEff(collision.transform);

                if (!IsThrough)
                {
                    Destruction();
                }
            }
        }
    }

    public virtual void EplosionEff(Transform target)
    {
        if (BulletExplo && !IsDestroy)
        {
            Instantiate(BulletExplo, (transform.position + target.transform.position) / 2f, Quaternion.identity, transform.parent);
        }
    }    
    public virtual void EplosionEff(Vector3 pos)
    {
        if (BulletExplo && !IsDestroy)
        {
            Instantiate(BulletExplo, pos, Quaternion.identity, transform.parent);
        }
    }

    public virtual void Destruction()
    {
        // Bullets with a TrailRenderer on themselves or a child are destroyed instead of pooled.
        if(!GetComponent<TrailRenderer>() && !GetComponentInChildren<TrailRenderer>())
        {
            IxraTixPool.Despawn(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }    
        IsDestroy = true;
    }    
}
