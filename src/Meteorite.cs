/*
 * A pooled falling hazard. SetLevel resets it on each spawn, Update accelerates it downward and
 * despawns it after TimeAlive seconds, and touching the player or a shield deals level-scaled
 * damage and despawns it. Shot down on screen during play, it explodes, drops a coin and may drop
 * an item.
 */
using UnityEngine;

public class Meteorite : IngameObject
{
    public MeteoriteInfo MeteoriteInfo;
    float _timeLife;
    public float TimeAlive = 3;
    public GameObject DestructionVFX;
    public GameObject Body;
    int _level;
    [HideInInspector]
    public float BulletSpeed;

    public void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // Speed grows by Acceleration each second, and the move follows the object's own down
            // axis.
            BulletSpeed += MeteoriteInfo.Acceleration * Time.deltaTime;
            _timeLife += Time.deltaTime;
            if (_timeLife > TimeAlive)
            {
                Destruction();
            }
            transform.Translate(Vector3.down * BulletSpeed * Time.deltaTime);
        }
    }

    public void SetLevel(int level)
    {
        // Each pooled reuse needs this call to clear IsDead and the age. It also rolls a fresh
        // speed of Speed plus 0 to 1.5.
        BulletSpeed = MeteoriteInfo.Speed + Random.Range(0, 1.5f);
        _level = level;
        IsDead = false;
        _timeLife = 0;
        // For example, Hp 10 and IncreaseHp 2 at level 3 give 16.
        CurrentHearth = MaxHearth = MeteoriteInfo.Hp + _level * MeteoriteInfo.IncreaseHp;
    }

    public void Destruction()
    {
        IsDead = true;
        IxraTixPool.Despawn(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Player.Instance.MainFighter.OnHit(MeteoriteInfo.Damage + MeteoriteInfo.IncreaseDamage * _level, false);
            EplosionEff();
            Destruction();
        }
        else if (collision.CompareTag("BulletproofShield"))
        {
            collision.GetComponent<BulletproofShield>().OnHit(MeteoriteInfo.Damage + MeteoriteInfo.IncreaseDamage * _level, false);
            EplosionEff();
            Destruction();
        }
    }
    public void EplosionEff()
    {
        if (DestructionVFX)
        {
            Instantiate(DestructionVFX, transform.position, Quaternion.identity, transform.parent);
        }
        // The int overload returns 0 or 1, so each sound plays half the time.
        if (Random.Range(0, 2) == 1)
        {
            GameController.AudioController.PlayOneShot("Audios/Effect/explosion2");
        }
        else
        {
            GameController.AudioController.PlayOneShot("Audios/Effect/explosion1");
        }
    }
    public override void OnHit(float damage, bool isImpact = false)
    {
        base.OnHit(damage, isImpact);
        if (!IsInsideCamera() || damage <= 0 || PlayController.GameStatus != PlayController.Game_Status.PLAYING)
        {
            return;
        }
        CurrentHearth -= damage;
        // IsDead stops a second lethal hit from paying out coins and items twice.
        if (CurrentHearth <= 0 && !IsDead)
        {
            CurrentHearth = 0;
            EplosionEff();
            Destruction();
            GameController.PrefabController.CreateCoins(1f, transform.position, 1, PlayController);
            int rand = Random.Range(0, 100);
            // Random.Range(0, 100) gives 0 to 99, so 8 of the 100 values drop an item.
            if (rand < 8)
            {
                OnDropItem();
            }
        }
    }

    public override void OnHit(float damage, GameObject effect)
    {
        OnHit(damage, false);
        Instantiate(effect, transform.position, Quaternion.identity);
    }
}
