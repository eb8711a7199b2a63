/*
 * Serializable stats for one character, whose drop rates are raised by the LUCKY card buff.
 */
using UnityEngine;
using Newtonsoft.Json;
using DG.Tweening;
using System;
using UnityEngine.Networking;

[System.Serializable]
public class CharacterInfo
{
    public int Id;
    public string Name;
    public float Hp;
    protected float MaxHp;
    public int IncreaseHp;
    public int GoldEarn;
    public float Speed;
    public float Acceleration;
    public float MaxSpeed;
    public float DeadDropRate;
    public float DamagedDropRate;
    public int Size;
    public CharacterType CharacterType;
    public bool IsShakeCamDead;
    public float GetDeadDropRate()
    {
        // The buff is a percentage of the base rate: a base of 0.2 with a buff of 50 gives 0.2 +
        // 50 * 0.2 / 100 = 0.3.
        return DeadDropRate+DataManager.Instance.GetTotalBuffCard(CardType.LUCKY)*DeadDropRate/100;
    }
    public float GetDamagedDropRate()
    {
        return DamagedDropRate + DataManager.Instance.GetTotalBuffCard(CardType.LUCKY) * DamagedDropRate / 100;
    }
}
