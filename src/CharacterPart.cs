using System;
using UnityEngine;

/// <summary>
/// A part of a character (weapon, side ship, power core, a boss's arm): its own HP from PartInfo
/// and its level. A part that runs out of HP is marked dead, calls DeadCallBack and is destroyed.
/// </summary>
public class CharacterPart : IngameObject
{
    public PartInfo PartInfo;

    [HideInInspector]
    public int PartLevel;

    [HideInInspector]
    public int PartRank;

    [HideInInspector]
    public Character Character;

    public Action DeadCallBack;

    public GameObject AliveBody;

    public virtual void Setup(Character character)
    {
        Character = character;
        IsDead = false;
        MaxHearth = PartInfo.Hp + PartInfo.IncreaseHp * PartLevel;
        CurrentHearth = MaxHearth;
    }

    public override void OnHit(float damage, bool isImpact = false)
    {
        if (IsDead || damage <= 0)
        {
            return;
        }

        CurrentHearth -= damage;

        if (CurrentHearth <= 0)
        {
            CurrentHearth = 0;
            IsDead = true;

            if (DeadCallBack != null)
            {
                DeadCallBack();
            }

            Destroy(gameObject);
        }
    }

    public override void OnHit(float damage, GameObject effect)
    {
        Instantiate(effect, transform.position, Quaternion.identity);
        OnHit(damage, false);
    }
}
