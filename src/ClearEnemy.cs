/*
 * A clearing blast that grows to scale 12 over one second, fades out in 0.1 s and destroys itself;
 * whatever its trigger touches meanwhile is cleared: small enemies are hit to death, and
 * fighter-targeting bullets and meteorites are removed.
 */
using DG.Tweening;
using UnityEngine;

public class ClearEnemy : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
       
        transform.DOScale(12f, 1f).OnComplete(()=> {
            SpriteRenderer.DOFade(0f, 0.1f).OnComplete(() => {
                Destroy(gameObject);
            });
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
         if (collision.CompareTag("Enemy") && collision.GetComponent<Enemy>())
        {
            if (collision.GetComponent<Enemy>().CharacterInfo.CharacterType == CharacterType.ENEMY_SMALL)
            {
                // Damage exceeds current health by one, e.g. 7 health takes 8.
                collision.GetComponent<Enemy>().OnHit(collision.GetComponent<Enemy>().CurrentHearth + 1);
            }
        }
        else if (collision.CompareTag("Projectile"))
        {
            // Only bullets whose weapon targets the main fighter are removed, so the player's own
            // shots pass through.
            if (collision.GetComponent<Bullet>() && collision.GetComponent<Bullet>().WeaponParrent.PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER)
            {
                collision.GetComponent<Bullet>().EplosionEff(transform);
                collision.GetComponent<Bullet>().Destruction();
            }
        }
        else if (collision.CompareTag("Meteorite"))
        {
            collision.GetComponent<Meteorite>().EplosionEff();
            collision.GetComponent<Meteorite>().Destruction();
        }
    }
}
