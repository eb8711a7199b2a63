/*
 * Serializable data class of unlock values for one Id; it holds fields and has no logic.
 */
using UnityEngine;

[System.Serializable]
public class UnlockCondition 
{
    public int Id;
    public int GoldValue;
    public int GemValue;
    public int StarValue;

    public int[] StarUpgrade;

    public int PiecePrice;
    public CURRENCY_UNIT CurrencyType;
}
