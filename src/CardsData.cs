/*
 * Holds per-card parameters as a Unity asset, with each card's values and its star, VIP and gold
 * requirements kept as parallel arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class CardInfo
{
	public int CardId;
	public float[] CardValues;
	public int[] RequireStars;
    public int[] RequireVip;
    public int[] PriceGold;
}

public class CardsData : ScriptableObject
{
	public List<CardInfo> Params;

	public CardsData()
	{
		Params = new List<CardInfo>();
	}
}
