/*
 * ScriptableObject asset holding a list of unlock conditions, which the constructor starts empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class PriceUnlockPartData : ScriptableObject
{
    public List<UnlockCondition> Params;

    public PriceUnlockPartData()
    {
        Params = new List<UnlockCondition>();
    }
}
