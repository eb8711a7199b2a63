/*
 * Serializable save state for the whole game: settings, purchase flags, daily reward markers,
 * stage progress, and quest and achievement records. The constructor builds the defaults for a
 * fresh save: 50 stages with only the first open, nine missions per stage, and one AchieveInfo per
 * AchieveType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataGame
{
    public bool IsRateUs;
    public bool NoAds;
    public bool IsMusic;
    public bool IsSound;
    public bool IsVibrate;
    public bool IsLoginGG;
    public int ModeControl;

    public long LastOnlineTime;
    public long DailyRewardLastTime;

    public bool IsPremium;
    public long TimeBuyPremium;
    public bool IsDailyBonus;
    public bool IsClaimedGiftDaily;
    public int DailyGiftId;
    public int DailyGiftValue;

    public int SaleValue;
    public bool PurchaseSale;
    public bool StarterPackPurchased;
    //Claim daily combo
    public bool[] ReceiveDailyCombo;
    public bool[] ReceiveLevelReward;
    public bool IsFirstTimeOpen;

    public Profile PlayerProfile = new Profile();
    public OfferInfo[] OfferInfos;

    public TutorialInfo TutorialInfo = new TutorialInfo();
    public string ProductSale = string.Empty;



    public StageInfo[] ListStages;
    /// <summary>
    /// Field initializers run before the constructor body, so MaxStage is already 50 when
    /// ListStages is sized from it.
    /// </summary>
    public int MaxStage = 50;

    public int CurrentStage;
    public int StarColect;
    public int MissionLevel;
    public int BestKillEnemy;
    public int EnermyKillInLevel;

    public List<QuestInfo> QuestInfos = new List<QuestInfo>();
    /// <summary>
    /// Sized by counting AchieveType names, so every enum value gets an entry.
    /// </summary>
    public AchieveInfo[] AchieveInfos = new AchieveInfo[Enum.GetNames(typeof(AchieveType)).Length];

    public DataGame()
    {
        IsFirstTimeOpen = true;
        IsLoginGG=false;
        NoAds = false;
        IsMusic = true;
        IsSound = true;
        IsVibrate = true;

        CurrentStage = 0;
        ModeControl = 1;
        ListStages=new StageInfo[MaxStage];
        for (int i = 0; i < MaxStage; i++)
        {
            ListStages[i] = new StageInfo();
            ListStages[i].Id = i;
        }
        // A fresh save can play only the first stage.
        ListStages[0].IsOpen = true;
        ReceiveDailyCombo=new bool[3];
        ReceiveLevelReward=new bool[5];
        for (int i = 0; i < AchieveInfos.Length; i++)
        {
            AchieveInfos[i]=new AchieveInfo();
            // The index becomes the type, keeping each entry aligned with AchieveInfo's per-type
            // target tables.
            AchieveInfos[i].AchieveType = (AchieveType)i;
        }
        StarColect = 0;

    }
    
}

public class StageInfo
{
    public int Id;
    public bool IsOpen;
    public int CurrentMode;
    public MissionStatus[] MissionsStatus=new MissionStatus[9];

    public StageInfo()
    {
        for (int i = 0; i < MissionsStatus.Length; i++)
        {
            MissionsStatus[i]=new MissionStatus();
            MissionsStatus[i].Id = i;
            // Task types cycle over three values: missions 0, 3 and 6 get the first, missions 1, 4
            // and 7 the second, and missions 2, 5 and 8 the third.
            MissionsStatus[i].TaskType = (TaskType)(i % 3);
            MissionsStatus[i].IsComplete = false;
        }
    }

    public int StarRequire
    {
        get
        {
            // Only stages 10, 20, 30 and 40 have a star requirement; every other stage returns 0.
            if (Id == 10)
                return 30;
            if (Id == 20)
                return 60;
            if (Id == 30)
                return 100;
            if (Id == 40)
                return 150;
            return 0;
        }
    }
}

public class MissionStatus
{
    public int Id;
    public TaskType TaskType;
    public bool IsComplete;
}

public class TutorialInfo
{
    public bool FirstPowerUp = true;
    public bool FirstDamaged = true;
    public bool FirstPart = true;
    public bool FirstUpgrade = true;
    public bool FirstChangePart = true;
}
