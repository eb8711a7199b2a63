/*
 * ScriptableObject upgrade price table. DataManager reads Params by level and each PriceUpgrade
 * array by part id.
 */
using System.Collections.Generic;
using UnityEngine;


    public class PriceUpgradePartData : ScriptableObject
    {
        public List<Param> Params;

        public PriceUpgradePartData()
        {
            Params = new List<Param>();
        }

        [System.Serializable]
        public class Param
        {
            public int Level;

            public int[] PriceUpgrade;
        }
    }
