using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship with hit points and weapon parts: the player's main fighter and every enemy. HP comes from
/// CharacterInfo and the level (plus the parts, cards and the HP booster for the player's ship); a
/// hit that empties it calls DieByHit, which ends in Destruction. Boosters are the power-up level
/// of the player's ship.
/// </summary>
public class Character : IngameObject
{
    public List<MainPart> MainParts = new List<MainPart>();

    public CharacterInfo CharacterInfo;

    [HideInInspector]
    public int CharacterLevel;

    public bool IsShoot = true;

    [HideInInspector]
    public bool IsAura;

    [HideInInspector]
    public bool IsImmortal;

    public GameObject ImpactEffect;

    public GameObject DestructionVFX;

    public HPBar HpBar;

    public int ImpactDamage;

    private int _currentBooster;

    public virtual void SetLevel(int level)
    {
        CharacterLevel = level;
    }

    /// <summary>
    /// Sets the parts up for this character (their levels must be set first) and refills HP.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        for (int i = 0; i < MainParts.Count; i++)
        {
            if (MainParts[i])
            {
                MainParts[i].Setup(this);
            }
        }

        MaxHearth = GetMaxHp();
        CurrentHearth = MaxHearth;
        _currentBooster = 0;
    }

    /// <summary>
    /// Hp + IncreaseHp per level. The player's ship adds the HP of its parts at their levels (as
    /// DataManager's power score counts them), then the HP card percentage, and the HP booster
    /// doubles it.
    /// </summary>
    float GetMaxHp()
    {
        float hp = CharacterInfo.Hp + CharacterInfo.IncreaseHp * CharacterLevel;

        if (CharacterInfo.CharacterType == CharacterType.MAIN_CHAR)
        {
            for (int i = 0; i < MainParts.Count; i++)
            {
                if (MainParts[i])
                {
                    hp += MainParts[i].PartInfo.Hp + MainParts[i].PartInfo.IncreaseHp * MainParts[i].PartLevel;
                }
            }

            hp += hp * DataManager.Instance.GetTotalBuffCard(CardType.HP) / 100f;

            if (DataManager.Instance.ListBoosters[3])
            {
                hp *= 2;
            }
        }

        return hp;
    }

    public override void OnHit(float damage, bool isImpact = false)
    {
        if (IsDead || damage <= 0)
        {
            return;
        }

        CurrentHearth -= damage;

        if (HpBar)
        {
            HpBar.SetPercent(GetCurrentHpPercentage());
        }

        if (CurrentHearth <= 0)
        {
            CurrentHearth = 0;
            DieByHit();
            return;
        }

        // DamagedDropRate is a percentage from 0 to 100, rolled on every hit taken on screen.
        if (IsInsideCamera() && Random.Range(0, 100) < CharacterInfo.GetDamagedDropRate())
        {
            OnDropItem();
        }
    }

    public virtual void DieByHit()
    {
        Destruction();
    }

    public virtual void Destruction()
    {
        if (IsInsideCamera() && DestructionVFX)
        {
            Instantiate(DestructionVFX, transform.position, Quaternion.identity);
        }

        IsDead = true;
        Destroy(gameObject);
    }

    public virtual void AddHp(float hp, bool showHpBar = true)
    {
        CurrentHearth = Mathf.Min(CurrentHearth + hp, MaxHearth);

        if (showHpBar && HpBar)
        {
            HpBar.SetPercent(GetCurrentHpPercentage());
        }
    }

    public void AddPercentHp(float percent, bool showHpBar)
    {
        AddHp(MaxHearth * percent / 100, showHpBar);
    }

    public override float GetCurrentHpPercentage()
    {
        return MaxHearth > 0 ? CurrentHearth * 100 / MaxHearth : 0;
    }

    public virtual void AddBooster(int amount = 1)
    {
        _currentBooster += amount;
    }

    public void SubtractBooster(int amount)
    {
        _currentBooster = Mathf.Max(_currentBooster - amount, 0);
    }

    public int GetCurrentBooster()
    {
        return _currentBooster;
    }

    public void SetCurrentBooster(int booster)
    {
        _currentBooster = booster;
    }
}
