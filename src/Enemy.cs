/*
 * Adds enemy behaviour on top of Character: a level-scaled shield that soaks hits while on screen,
 * contact damage, stuns, kill statistics, and death effects and rewards. SetLevel and Start both
 * call Reset, which rebuilds the shield and pushes CharacterLevel to every part before the base
 * reset. Destruction removes the enemy from PlayController.ListEnemy and calls Victory once the
 * list is empty on the last wave during play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Enemy : Character
{
    public GameObject Shield;
    /// <summary>
    /// Remaining shield; ShieldAmount is only the base it is rebuilt from on Reset.
    /// </summary>
    float _shieldAmount;
    public float ShieldAmount = 300;
    public bool IsRotateBegin;
    /// <summary>
    /// Number of stuns still running; SetStun raises it and each BecomeNormal lowers it.
    /// </summary>
    int _stunCount;

    public virtual void Start()
    {
        Reset();
        if (IsRotateBegin)
        {
            // Starts flipped 180 degrees and turns back upright over 1.5 seconds.
            transform.eulerAngles = new Vector3(0f, 0, 180);
            transform.DORotate(Vector3.zero, 1.5f);
        }
    }

    public override void SetLevel(int level)
    {
        base.SetLevel(level);
        Reset();
    }

    public override void Reset()
    {
        // For example, ShieldAmount 300 at level 5 gives 350.
        _shieldAmount = ShieldAmount + CharacterLevel * 10;
        for (int i = 0; i < MainParts.Count; i++)
        {
            MainParts[i].PartLevel = CharacterLevel;
        }
        base.Reset();
    }

    public override void OnHit(float damage, GameObject effect)
    {
        Instantiate(effect, transform.position, Quaternion.identity);
        OnHit(damage, false);
    }

    public override void OnHit(float damage, bool isImpact = false)
    {
        // While the shield holds and the enemy is on screen, the whole hit goes to the shield and
        // none reaches health. A 50 damage hit on 20 remaining shield leaves it at -30 and hides
        // it, and the extra 30 is dropped.
        if (Shield && _shieldAmount > 0 && IsInsideCamera())
        {
            _shieldAmount -= damage;
            if (_shieldAmount <= 0)
            {
                Shield.gameObject.SetActive(false);
            }
            return;
        }
        base.OnHit(damage, isImpact);
        // The medium plane's HP bar is kept level and 0.85 units above it, whatever the enemy's
        // rotation.
        if (HpBar && CharacterInfo.CharacterType == CharacterType.ENEMY_PLANE_MEDIUM)
        {
            HpBar.transform.eulerAngles = Vector3.zero;
            HpBar.transform.position = new Vector2(transform.position.x, transform.position.y + 0.85f);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact damage is skipped while the first-time-open flag is set.
        if (collision.CompareTag("Player") && !Preference.Instance.DataGame.IsFirstTimeOpen)
        {
            Player.Instance.MainFighter.OnHit((float)ImpactDamage, true);
        }
    }
    public override void DieByHit()
    {
        base.DieByHit();
        DataManager.Instance.MatchData.EnemyDestroy++;
        DataManager.Instance.MatchData.Score += (int)MaxHearth;
        if (this is Boss)
        {
            DataManager.Instance.MatchData.BossDestroy++;
        }
    }
    public override void Destruction()
    {

        // Shake, sound, coins and item drops happen only on screen; the list removal and victory
        // check below run either way.
        if (IsInsideCamera())
        {
            if (CharacterInfo.IsShakeCamDead)
            {
                if (this is Boss)
                {
                    PlayController.CameraController.Shake(0.1f);
                }
                else
                {
                    PlayController.CameraController.Shake(0.05f);
                }
            }
            if (!(this is Boss))
            {
                if (CharacterInfo.CharacterType == CharacterType.ENEMY_MEDIUM || CharacterInfo.CharacterType == CharacterType.ENEMY_PLANE_MEDIUM)
                {
                    GameController.AudioController.PlayOneShot("Audios/Effect/explosion1");
                }
                else
                {
                    GameController.AudioController.PlayOneShot("Audios/Effect/explosion2");
                }
            }


            DropCoin();
            // Random.Range(0, 100) gives 0 to 99, so a rate of 25 drops an item 25 times in 100.
            if (Random.Range(0, 100) < CharacterInfo.GetDeadDropRate())
            {
                OnDropItem();
            }
        }

        if (PlayController.ListEnemy.Contains(this))
        {
            PlayController.ListEnemy.Remove(this);
        }
        base.Destruction();
        // The check runs after the removal above, so the enemy being destroyed is no longer
        // counted in ListEnemy.Count.
        if (PlayController.GameStatus == PlayController.Game_Status.PLAYING && PlayController.LastWave && PlayController.ListEnemy.Count == 0)
        {
            PlayController.Victory();
        }
    }

    public virtual void DropCoin()
    {
        GameController.PrefabController.CreateCoins(CharacterInfo.GoldEarn, transform.position, CharacterInfo.GoldEarn, PlayController);
    }
    public void SetStun(float time)
    {
        // Stuns off screen are ignored and add nothing to the count.
        if (!IsInsideCamera())
        {
            return;
        }
        // Towers keep their path running while stunned.
        if (GetComponent<FollowThePath>() && CharacterInfo.CharacterType != CharacterType.ENEMY_TOWER)
        {
            GetComponent<FollowThePath>().enabled = false;
        }
        GameObject stunEffect = Instantiate(GameController.PrefabController.StunEffect, transform.position, Quaternion.identity);
        stunEffect.transform.SetParent(transform);
        IsShoot = false;
        _stunCount++;
        StartCoroutine(BecomeNormal(time, stunEffect));
    }
    IEnumerator BecomeNormal(float time, GameObject stunEffect)
    {
        yield return new WaitForSeconds(time);
        // Only the last stun running ends it. The path is then always enabled again, even for
        // towers whose path was never disabled.
        if (--_stunCount == 0)
        {
            if (GetComponent<FollowThePath>())
            {
                GetComponent<FollowThePath>().enabled = true;
            }
            IsShoot = true;
        }
        Destroy(stunEffect);
    }
}
