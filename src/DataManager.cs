/*
 * Holds game-wide tuning tables, loaded price data and derived values behind a lazily created
 * singleton, reading and writing saved player state through Preference.Instance.DataGame.
 * ImportData must run before the price, card and product lookups, because those read the assets
 * and the product table it fills. InitDaily drives the daily cycle: when NextDay reports a new
 * calendar day, or no quests exist, it rebuilds the quests and calls RandomDailyOffer, which in
 * turn calls RandomItemOffer. After a match, MatchData feeds UpdateAndGet3QuestInfosAfterPlay and
 * UpdateAchieveAfterPlay. The file also defines MatchData, DroneInfo, MeteoriteInfo and PartInfo,
 * and PartInfo reads card buffs back through the singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager
{
    public PriceUpgradePartData PriceUpgradeShipData;
    public PriceUpgradePartData PriceUpgradeTinyShipData;
    public PriceUpgradePartData PriceUpgradePowerCoreData;
    public CardsData CardsData;
    public PriceUnlockPartData PriceUnlockShipData;
    public PriceUnlockPartData PriceUnlockTinyShipData;
    public PriceUnlockPartData PriceUnlockPowerCoreData;
    /// <summary>
    /// Booster switches. Index 0 makes GetMagnetRange return its constant 10 instead of the
    /// card-based value.
    /// </summary>
    public bool[] ListBoosters = new bool[6];
    /// <summary>
    /// Statistics of the current match, read by quest and achievement updates after play.
    /// </summary>
    public MatchData MatchData = new MatchData();
    public int CurrentShip;
    public int CurrentPowerCore;
    public int CurrentTinyShip;
    public int CurrentModeGame;

    public bool IsShowPremiumOffer;
    public bool IsDailyPremium;
    public int NumLose = 0;
    public bool IsShowOfferEvolution = false;
    public ProductInfo[] ProductInfo;
    public Part CurrentOfferPart;


    public int NumQuest
    {
        // 5 daily quests, or 6 from VIP rank 2. InitDaily adds one video quest plus NumQuest - 1
        // random ones.
        get { return Preference.Instance.DataGame.PlayerProfile.VipRank >= 2 ? 6 : 5; }
    }

    public int PremiumDayRemain;

    public int SecondChange
    {
        get
        {
            // VIP rank 4 and up gives 3, ranks 2-3 give 2, and lower ranks give 1. The checks run
            // from the highest threshold down, so the first match wins.
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 4) return 3;
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 2) return 2;
            return 1;
        }
    }

    public int MaxEnergy
    {
        get
        {

            // Energy cap by VIP rank: 20 below rank 1, then 25, 30 and 35 from ranks 1, 3 and 5.
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 5) return 35;
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 3) return 30;
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 1) return 25;

            return 20;
        }
    }

    public int StarChestRequire
    {
        get
        {
            // Required stars fall as VIP rank rises: 10, then 9 from rank 1, 8 from rank 3 and 7
            // from rank 6.
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 6) return 7;
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 3) return 8;
            if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 1) return 9;
            return 10;
        }
    }


    /// <summary>
    /// Index i is the point total for VIP rank i, as AddVipPoint applies it. So 100 points already
    /// give rank 0, and 500 give rank 1.
    /// </summary>
    public int[] VipPointRequire = { 100, 500, 1000, 2000, 5000, 10000, 20000 };
    public int[] VipRewardCoin = { 0, 1000, 5000, 10000, 20000, 50000, 100000, 200000 };
    public int[] VipRewardGem = { 0, 50, 200, 500, 1000, 2000, 5000, 10000 };
    public int[] VipRewardCard = { -1, 1, 2, 3, 4, 5, 6 };

    private static DataManager _instance;

    public static DataManager Instance
    {
        // Created on first access and reused after that. Its price, card and product fields stay
        // null until ImportData runs.
        get { return _instance ?? (_instance = new DataManager()); }
    }


    #region Public Methods

    public int GetUpgradePriceShip(int id, int level)
    {
        // Params is indexed by level and PriceUpgrade by part id. A level past the table's last
        // entry yields 0 instead of an index error.
        return level < PriceUpgradeShipData.Params.Count ? PriceUpgradeShipData.Params[level].PriceUpgrade[id] : 0;
    }

    public int GetUpgradePriceTinyShip(int id, int level)
    {
        // Same table layout as GetUpgradePriceShip, indexed directly, so level must be below
        // Params.Count and id within PriceUpgrade. The power core lookup below works the same way.
        return PriceUpgradeTinyShipData.Params[level].PriceUpgrade[id];
    }

    public int GetUpgradePricePowercore(int id, int level)
    {
        return PriceUpgradePowerCoreData.Params[level].PriceUpgrade[id];
    }

    public int GetMissionReward(int level, int modeGame)
    {
        // Example: level 2 in mode 1 gives 1000 + 3 * 100 + 500 = 1800.
        return 1000 + (level + modeGame) * 100 + 500 * modeGame;
    }

    public int ConvertGoldToGem(int gold)
    {
        // Integer division at 75 gold per gem, with a floor of 1: 100 gold gives 1, 0 gold also
        // gives 1, and 750 gives 10.
        var gem = gold / 75;
        if (gem < 1) gem = 1;

        return gem;
    }

    public void ImportData()
    {
        // Each Resources.Load reads a ScriptableObject asset under a Resources/Data folder. An
        // asset that is not found leaves its field null.
        PriceUpgradeShipData = Resources.Load<PriceUpgradePartData>("Data/PriceUpgradeShip");

        PriceUpgradeTinyShipData = Resources.Load<PriceUpgradePartData>("Data/PriceUpgradeTinyShip");

        PriceUpgradePowerCoreData = Resources.Load<PriceUpgradePartData>("Data/PriceUpgradePowerCore");

        PriceUnlockShipData = Resources.Load<PriceUnlockPartData>("Data/PriceUpgradeShip");

        PriceUnlockTinyShipData = Resources.Load<PriceUnlockPartData>("Data/PriceUpgradeTinyShip");

        PriceUnlockPowerCoreData = Resources.Load<PriceUnlockPartData>("Data/PriceUpgradePowerCore");

        CardsData = Resources.Load<CardsData>("Data/CardInfo");

        // The tables below are parallel: index i of productIds, gems, vips and prices describes
        // one product. A new product therefore needs an entry in each table plus a larger array
        // size here.
        ProductInfo = new ProductInfo[9];
        string []productIds = {PurchaseController.ProductPremium, PurchaseController.PackageGem1,PurchaseController.PackageGem2,PurchaseController.PackageGem3,PurchaseController.PackageGem4,
            PurchaseController.PackageGem5,PurchaseController.PackageGem6,PurchaseController.OfferPackage,PurchaseController.StarterPackage};
        int[] gems = {1000, 350, 950, 2000, 4100, 12000, 30000, 1000, 2000 };
        int[] vips = { 500, 200, 500, 1000, 2000, 5000, 10000, 1000, 1000 };
        float[] prices = { 4.99f, 0.99f, 1.99f, 3.99f, 7.99f, 19.99f, 49.99f, 4.99f, 2.99f };
        for (int i = 0; i < ProductInfo.Length; i++)
        {
            ProductInfo[i] = new ProductInfo();
            // Id is the table index, not the store id.
            ProductInfo[i].Id = i;
            ProductInfo[i].ProductId = productIds[i];
            ProductInfo[i].Value = gems[i];
            ProductInfo[i].VipPoint = vips[i];
            ProductInfo[i].Price = prices[i];
        }
    }

    public ProductInfo GetProductInfo(string productId)
    {
        // Linear search on store id. Returns the first match, or null when the id is not in the
        // table built by ImportData.
        for (int i = 0; i < ProductInfo.Length; i++)
        {
            if (ProductInfo[i].ProductId.Equals(productId)) return ProductInfo[i];
        }

        return null;
    }

    public int RandomAvailableDrone()
    {
        List<int> unlockedIds = new List<int>();
        for (int i = 0; i < Preference.Instance.DataGame.PlayerProfile.ListDroneInfos.Length; i++)
        {
            if (Preference.Instance.DataGame.PlayerProfile.ListDroneInfos[i].IsUnlock) unlockedIds.Add(Preference.Instance.DataGame.PlayerProfile.ListDroneInfos[i].Id);
        }
        return 2;

    }

    public int RandomShipItemExcept(int id)
    {
        // Collects unlocked ship ids, drops the excluded one and picks uniformly from the rest. At
        // least one unlocked ship other than id must exist, or the pick indexes an empty list.
        List<int> unlockedIds = new List<int>();
        for (int i = 0; i < Preference.Instance.DataGame.PlayerProfile.ShipParts.Length; i++)
        {
            if (Preference.Instance.DataGame.PlayerProfile.ShipParts[i].IsUnlock) unlockedIds.Add(Preference.Instance.DataGame.PlayerProfile.ShipParts[i].Id);
        }
        // Remove deletes only the first occurrence. If id is not unlocked, the pick covers every
        // unlocked ship.
        unlockedIds.Remove(id);
        return unlockedIds[Random.Range(0, unlockedIds.Count)];

    }


    public int RandomTinyShipItemExcept(int id)
    {
        // Same selection as RandomShipItemExcept, over TinyParts.
        List<int> unlockedIds = new List<int>();
        for (int i = 0; i < Preference.Instance.DataGame.PlayerProfile.TinyParts.Length; i++)
        {
            if (Preference.Instance.DataGame.PlayerProfile.TinyParts[i].IsUnlock) unlockedIds.Add(Preference.Instance.DataGame.PlayerProfile.TinyParts[i].Id);
        }
        unlockedIds.Remove(id);
        return unlockedIds[Random.Range(0, unlockedIds.Count)];

    }

    public int[] StarOfStage(int stage)
    {
        // Missions are grouped in threes: result[i] counts completed entries at MissionsStatus[3i]
        // to [3i+2], so a stage needs at least nine statuses.
        var result = new int[3];

        for (int i = 0; i < result.Length; i++)
        {
            // Example: completes at indexes 0, 1 and 4 give {2, 1, 0}.
            for (int j = i * 3; j < i * 3 + 3; j++)
            {
                result[i] += Preference.Instance.DataGame.ListStages[stage].MissionsStatus[j].IsComplete ? 1 : 0;
            }
        }

        return result;
    }

    public float GetTotalBuffCard(CardType cardType)
    {
        // Sums CardValues for each unlocked slot of the given card. The enum value indexes both
        // CardsData.Params and the profile's CardsInfo, so the two must stay in the same order.
        // Callers treat the sum as a percent.
        var value = 0f;

        for (int i = 0; i < CardsData.Params[(int)cardType].CardValues.Length; i++)
        {
            if (Preference.Instance.DataGame.PlayerProfile.CardsInfo[(int)cardType].IsUnlock[i])
                value += CardsData.Params[(int)cardType].CardValues[i];
        }

        return value;
    }

    public float GetMagnetRange()
    {
        // An active booster 0 overrides the cards entirely with a range of 10.
        if (ListBoosters[0]) return 10f;

        // Base 0.7 plus each unlocked card value taken as a percent of 0.7: values 10 and 20 give
        // 0.7 + 0.07 + 0.14 = 0.91.
        var value = 0.7f;

        for (int i = 0; i < CardsData.Params[(int)CardType.MAGNET].CardValues.Length; i++)
        {
            if (Preference.Instance.DataGame.PlayerProfile.CardsInfo[(int)CardType.MAGNET].IsUnlock[i])
                value += CardsData.Params[(int)CardType.MAGNET].CardValues[i]*0.7f/100;
        }

        return value;
    }

    public int CountStars
    {
        get
        {
            // Total of completed missions across every stage, one star per completed mission.
            var result = 0;

            for (int i = 0; i < Preference.Instance.DataGame.ListStages.Length; i++)
            {
                for (int j = 0; j < Preference.Instance.DataGame.ListStages[i].MissionsStatus.Length; j++)
                {
                    result += Preference.Instance.DataGame.ListStages[i].MissionsStatus[j].IsComplete ? 1 : 0;
                }
            }

            return result;
        }
    }

    #endregion

    #region Power

    public int GetAttackMainShipPoint(int id)
    {
        // Base stats come from MainParts[0] of the ship prefab at index id. Level and rank come
        // from the saved profile entry with the same id.
        var partInfo = GameController.PrefabController.PrefabMainFightter[id].GetComponent<Character>().MainParts[0].PartInfo;
        var playerPart = Preference.Instance.DataGame.PlayerProfile.GetShipInfo(id);
        var numBullet = (float)partInfo.MaxBulletAmount;
        // Damage and hp grow linearly with level, and attack cooldown shrinks by
        // IncreaseAttackSpeed per level.
        var damge = (partInfo.Damage + playerPart.Level * partInfo.IncreaseDamage);
        // The card buff adds a percent of the leveled damage, and rank 1 or higher then doubles
        // the total.
        damge += GetTotalBuffCard(CardType.MAIN_SHIP_DAMAGE) * damge / 100f;
        if (playerPart.Rank >= 1) damge *= 2;
        var hp = (partInfo.Hp + playerPart.Level * partInfo.IncreaseHp);
        var cooldown = partInfo.AttackSpeed - playerPart.Level * partInfo.IncreaseAttackSpeed;
        // Ship id 2 counts its bullets 1.5 times.
        if (id == 2) numBullet *= 1.5f;

        // Score = damage per cooldown * 10 * bullets + hp. Example: damage 10, cooldown 0.5, 2
        // bullets and hp 100 give 20 * 10 * 2 + 100 = 500.
        return (int)(damge / cooldown * 10 * numBullet + hp);
    }

    public int GetAttackSubShipPoint(int id)
    {
        // Same formula as the main ship, using the prefab's MainPart and the SUB_SHIP_DAMAGE card,
        // with no rank doubling, and tiny ship id 0 counts its bullets twice.
        var partInfo = GameController.PrefabController.PrefabTinyShip[id].GetComponent<MainPart>().PartInfo;
        var playerPart = Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id);
        var numBullet = (float)partInfo.MaxBulletAmount;
        var damge = (partInfo.Damage + playerPart.Level * partInfo.IncreaseDamage);
        damge += GetTotalBuffCard(CardType.SUB_SHIP_DAMAGE) * damge / 100f;
        var hp = (partInfo.Hp + playerPart.Level * partInfo.IncreaseHp);
        var cooldown = partInfo.AttackSpeed - playerPart.Level * partInfo.IncreaseAttackSpeed;
        if (id == 0) numBullet *= 2;
        return (int)(damge / cooldown * 10 * numBullet + hp);
    }

    public int GetPowerCorePoint(int id)
    {
        var playerPart = Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(id);

        // Example: level 3 and id 2 give 30 + 100 + 10 = 140.
        return (playerPart.Level * 10 + 100 + id * 5);
    }

    #endregion

    public int LastStage()
    {
        // Returns the stage just before the first closed one, ignoring index 0: stages 0-3 open
        // and stage 4 closed give 3. If no stage after 0 is closed, the answer is MaxStage - 1.
        for (int i = 0; i < Preference.Instance.DataGame.ListStages.Length; i++)
        {
            if (!Preference.Instance.DataGame.ListStages[i].IsOpen && i > 0)
            {
                return i - 1;
            }
        }

        return Preference.Instance.DataGame.MaxStage - 1;
    }

    public int LastCompleteStage()
    {
        int result = 0;
        // Keeps the highest index whose first mission is complete. It returns 0 when none is
        // complete, the same answer as when only stage 0 is.
        for (int i = 0; i < Preference.Instance.DataGame.ListStages.Length; i++)
        {
            if (Preference.Instance.DataGame.ListStages[i].MissionsStatus[0].IsComplete)
            {
                result = i;
            }
        }

        return result;
    }

    public bool NextDay()
    {
        // True when no time was ever stored (0), or when the stored ticks fall on a different
        // local calendar date than now. The check is date inequality, so a clock set back also
        // counts.
        return Preference.Instance.DataGame.DailyRewardLastTime == 0 ||
                      !(new System.DateTime(Preference.Instance.DataGame.DailyRewardLastTime).Date ==
                        System.DateTime.Now.Date);
    }

    public void InitDaily()
    {
        // Evaluated before DailyRewardLastTime is overwritten at the end, so it compares against
        // the previous visit.
        var nextDay = NextDay();
        // The OR keeps a bonus pending from an earlier day until something else clears it.
        Preference.Instance.DataGame.IsDailyBonus = Preference.Instance.DataGame.IsDailyBonus || nextDay;
        Preference.Instance.DataGame.IsClaimedGiftDaily = Preference.Instance.DataGame.IsClaimedGiftDaily || nextDay;
        IsDailyPremium = nextDay;
        // Quests are rebuilt on a new day, or whenever the list is empty, as on a first launch.
        if (Preference.Instance.DataGame.QuestInfos.Count == 0 || nextDay)
        {
            Preference.Instance.DataGame.QuestInfos.Clear();
            // NumQuest - 1 distinct picks from 0-10. Adding 1 below turns them into quest type
            // values 1-11, leaving the video quest as the only other entry.
            var questPicks = RandomNumbers(NumQuest - 1, 11);
            QuestInfo info = new QuestInfo();
            // The quest stage window is five stages wide and starts at the last open stage. It is
            // capped so that stage + 4 stays within MaxStage - 1.
            var stage = System.Math.Min(LastStage(), Preference.Instance.DataGame.MaxStage - 5);
            info.Init(QuestType.DAILY_WATCH_VIDEO, stage, stage + 4);
            Preference.Instance.DataGame.QuestInfos.Add(info);
            for (int i = 0; i < questPicks.Length; i++)
            {
                info = new QuestInfo();
                info.Init((QuestType)questPicks[i] + 1, stage, stage + 4);
                Preference.Instance.DataGame.QuestInfos.Add(info);
            }
            
            Preference.Instance.DataGame.ReceiveDailyCombo = new bool[3];

            RandomDailyOffer();
            // Cleared after the OR above, so a rebuild always leaves the daily gift unclaimed.
            Preference.Instance.DataGame.IsClaimedGiftDaily = false;
            // The premium offer shows only when the starter pack is unbought, the first mission of
            // stage 3 or a later stage is complete, and premium is inactive.
            IsShowPremiumOffer = !Preference.Instance.DataGame.StarterPackPurchased && LastCompleteStage() >= 3 && !Preference.Instance.DataGame.IsPremium;
        }
        // Stamped on every call, so a second call on the same day sees NextDay false.
        Preference.Instance.DataGame.DailyRewardLastTime = System.DateTime.Now.Ticks;
    }

    public void RandomItemOffer()
    {
        Preference.Instance.DataGame.OfferInfos = new OfferInfo[3];
        // Three distinct type values below 5, so each offer slot starts with a different type.
        var offerTypes = RandomNumbers(3, 5);
        int shipPiecePrice = 50;
        int keyPrice = 60;

        for (int i = 0; i < Preference.Instance.DataGame.OfferInfos.Length; i++)
        {
            Preference.Instance.DataGame.OfferInfos[i] = new OfferInfo();
            // With 20 or more keys, a key offer becomes ship pieces, which can repeat another
            // slot's type. The swap comes before the branches, so the ship piece branch handles
            // that slot.
            if (offerTypes[i] == (int)OfferType.KEY && Preference.Instance.DataGame.PlayerProfile.NumKey >= 20)
            {
                offerTypes[i] = (int)OfferType.SHIP_PIECES;
            }
            Preference.Instance.DataGame.OfferInfos[i].OfferType = (OfferType) offerTypes[i];
            if (Preference.Instance.DataGame.OfferInfos[i].OfferType == OfferType.AD)
            {
                Preference.Instance.DataGame.OfferInfos[i].Value = 1;
                // Range's int max is exclusive, so the price is 100-140 in steps of 10.
                Preference.Instance.DataGame.OfferInfos[i].Price = UnityEngine.Random.Range(10, 15)*10;
            }

            else if (Preference.Instance.DataGame.OfferInfos[i].OfferType == OfferType.KEY)
            {
                // Tops keys up to 20-22: with 15 keys and a roll of 1, Value is 6 and Price is
                // 360.
                Preference.Instance.DataGame.OfferInfos[i].Value = 20 - Preference.Instance.DataGame.PlayerProfile.NumKey + Random.Range(0, 3);
                Preference.Instance.DataGame.OfferInfos[i].Price = Preference.Instance.DataGame.OfferInfos[i].Value*keyPrice;
            }
            
            if (Preference.Instance.DataGame.OfferInfos[i].OfferType == OfferType.SHIP_PIECES)
            {
                // One offer in three targets the default ship. If that ship already has 40 or more
                // pieces, or the roll misses, a random ship id 0-5 gets 2-4 pieces instead.
                bool isDefault = Random.Range(0, 3) == 0;
                int id = Random.Range(0, 6);
                if (isDefault)
                {
                    id = Preference.Instance.DataGame.PlayerProfile.DefaultShip;
                    if (Preference.Instance.DataGame.PlayerProfile.ShipParts[id].Piece >= 40)
                        isDefault = false;
                    else
                    Preference.Instance.DataGame.OfferInfos[i].Value = 40 - Preference.Instance.DataGame.PlayerProfile.ShipParts[id].Piece +
                            Random.Range(0, 3);
                }

                if (!isDefault)
                {
                    id = Random.Range(0, 6);
                    Preference.Instance.DataGame.OfferInfos[i].Value = UnityEngine.Random.Range(2, 5);
                }
                // Each piece costs 50: a default ship holding 35 pieces, with a roll of 2, gets
                // Value 7 and Price 350.
                Preference.Instance.DataGame.OfferInfos[i].Price = Preference.Instance.DataGame.OfferInfos[i].Value*shipPiecePrice;
                Preference.Instance.DataGame.OfferInfos[i].Id = id;
            }

            // Same rule as ship pieces, over TinyParts and the default tiny ship.
            if (Preference.Instance.DataGame.OfferInfos[i].OfferType == OfferType.TINY_PIECES)
            {
                bool isDefault = Random.Range(0, 3) == 0;
                int id = Random.Range(0, 6);
                if (isDefault)
                {
                    id = Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip;
                    if (Preference.Instance.DataGame.PlayerProfile.TinyParts[id].Piece >= 40)
                        isDefault = false;
                    else
                        Preference.Instance.DataGame.OfferInfos[i].Value = 40 - Preference.Instance.DataGame.PlayerProfile.TinyParts[id].Piece +
                                                                           Random.Range(0, 3);
                }

                if (!isDefault)
                {
                    id = Random.Range(0, 6);
                    Preference.Instance.DataGame.OfferInfos[i].Value = UnityEngine.Random.Range(2, 5);
                }
                Preference.Instance.DataGame.OfferInfos[i].Price = Preference.Instance.DataGame.OfferInfos[i].Value * shipPiecePrice;
                Preference.Instance.DataGame.OfferInfos[i].Id = id;
            }

            // Same rule again for power cores, with ids 0-3 to match the four core parts.
            if (Preference.Instance.DataGame.OfferInfos[i].OfferType == OfferType.CORE_PIECES)
            {
                bool isDefault = Random.Range(0, 3) == 0;
                int id = Random.Range(0, 4);
                if (isDefault)
                {
                    id = Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore;
                    if (Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[id].Piece >= 40)
                        isDefault = false;
                    else
                        Preference.Instance.DataGame.OfferInfos[i].Value = 40 - Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[id].Piece +
                                                                           Random.Range(0, 3);
                }

                if (!isDefault)
                {
                    id = Random.Range(0, 4);
                    Preference.Instance.DataGame.OfferInfos[i].Value = UnityEngine.Random.Range(2, 5);
                }
                Preference.Instance.DataGame.OfferInfos[i].Price = Preference.Instance.DataGame.OfferInfos[i].Value * shipPiecePrice;
                Preference.Instance.DataGame.OfferInfos[i].Id = id;
            }
            

        }
    }

    void RandomDailyOffer()
    {
        // Gift kind 0-3: kind 0 gives 1000-9000 in thousands, kind 1 gives 5-14, kind 2 gives 4-9
        // and kind 3 gives 1. VIP rank 4 or more doubles the value.
        Preference.Instance.DataGame.DailyGiftId = UnityEngine.Random.Range(0, 4);
        if (Preference.Instance.DataGame.DailyGiftId == 0)
        {
            Preference.Instance.DataGame.DailyGiftValue = UnityEngine.Random.Range(1, 10) * 1000;
        }
        else if (Preference.Instance.DataGame.DailyGiftId == 1)
        {
            Preference.Instance.DataGame.DailyGiftValue = UnityEngine.Random.Range(5, 15);
        }
        else if (Preference.Instance.DataGame.DailyGiftId == 2)
        {
            Preference.Instance.DataGame.DailyGiftValue = UnityEngine.Random.Range(4, 10);
        }
        else
        {
            Preference.Instance.DataGame.DailyGiftValue = 1;
        }

        if (Preference.Instance.DataGame.PlayerProfile.VipRank >= 4)
            Preference.Instance.DataGame.DailyGiftValue *= 2;
        string[] products = { PurchaseController.PackageGem1, PurchaseController.PackageGem2,PurchaseController.PackageGem3, PurchaseController.PackageGem4,PurchaseController.PackageGem5,
            PurchaseController.PackageGem6};
        // One of the six gem packages goes on sale with a SaleValue of 2 or 3, and PurchaseSale is
        // reset to false.
        Preference.Instance.DataGame.ProductSale = products[UnityEngine.Random.Range(0, products.Length)];
        Preference.Instance.DataGame.SaleValue = UnityEngine.Random.Range(2, 4);
        Preference.Instance.DataGame.PurchaseSale = false;

        // Called last, so the item offers refresh together with the daily gift.
        RandomItemOffer();
    }

    /// <summary>
    /// Draws size distinct values from 0 to max - 1 by removing each pick from a shrinking pool, so
    /// size must not exceed max. Example: size 2, max 4 and rolls of 1 then 2 give {1, 3}.
    /// </summary>
    public int[] RandomNumbers(int size, int max)
    {
        int[] result = new int[size];
        List<int> remaining = new List<int>();
        for (int i = 0; i < max; i++)
        {
            remaining.Add(i);
        }

        for (int i = 0; i < size; i++)
        {
            var j = UnityEngine.Random.Range(0, max - i);
            result[i] = remaining[j];
            remaining.RemoveAt(j);
        }
        return result;
    }

    /// <summary>
    /// weights are percentages against a roll of 0..99. With {50, 30, 20}, a roll of 60
    /// returns 1. Rolls beyond a total under 100 return 0.
    /// </summary>
    public int RandomId(int[] weights)
    {
        var roll = UnityEngine.Random.Range(0, 100);
        var sum = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            sum += weights[i];
            if (roll < sum)
                return i;
        }

        return 0;
    }


    /// <summary>
    /// Fills up to 3 in priority order: in-game quests still in progress (Status 0), then other
    /// quests in progress, then any quest. Fewer than 3 come back only when fewer quests exist.
    /// </summary>
    public List<QuestInfo> Get3QuestInfos()
    {
        var result = new List<QuestInfo>();
        for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
        {
            if (Preference.Instance.DataGame.QuestInfos[i].Status == 0 && Preference.Instance.DataGame.QuestInfos[i].IsIngame && result.Count < 3)
            {
                result.Add(Preference.Instance.DataGame.QuestInfos[i]);
            }
        }

        if (result.Count < 3)
        {
            for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
            {
                // Contains compares QuestInfo references, so the later passes skip exactly the
                // objects already taken.
                if (Preference.Instance.DataGame.QuestInfos[i].Status == 0 && !result.Contains(Preference.Instance.DataGame.QuestInfos[i]) && result.Count < 3)
                {
                    result.Add(Preference.Instance.DataGame.QuestInfos[i]);
                }
            }
        }

        if (result.Count < 3)
        {
            for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
            {
                if (!result.Contains(Preference.Instance.DataGame.QuestInfos[i]) && result.Count < 3)
                {
                    result.Add(Preference.Instance.DataGame.QuestInfos[i]);
                }
            }
        }

        return result;
    }

    public List<QuestInfo> UpdateAndGet3QuestInfosAfterPlay()
    {
        var result = new List<QuestInfo>();
        // Snapshot of CurrentValue taken before UpdateValue applies MatchData, so the next loop
        // can list the quests that moved in this match first.
        var oldValues = new int[Preference.Instance.DataGame.QuestInfos.Count];
        for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
        {
            oldValues[i] = Preference.Instance.DataGame.QuestInfos[i].CurrentValue;
        }
        for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
        {
            Preference.Instance.DataGame.QuestInfos[i].UpdateValue(MatchData);
        }

        for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
        {
            if (Preference.Instance.DataGame.QuestInfos[i].CurrentValue != oldValues[i] && result.Count < 3)
            {
                result.Add(Preference.Instance.DataGame.QuestInfos[i]);
            }
        }

        // Tops the list up to three with unchanged quests, in list order.
        if (result.Count < 3)
        {
            for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
            {
                if (!result.Contains(Preference.Instance.DataGame.QuestInfos[i]) && result.Count < 3)
                {
                    result.Add(Preference.Instance.DataGame.QuestInfos[i]);
                }
            }
        }

        return result;
    }

    public void UpdateAchieveAfterPlay()
    {
        // Every achievement takes the same MatchData, which must hold the finished match's
        // statistics when this runs.
        for (int i = 0; i < Preference.Instance.DataGame.AchieveInfos.Length; i++)
        {
            Preference.Instance.DataGame.AchieveInfos[i].UpdateValue(MatchData);
        }
    }

    public QuestInfo GetQuestInfo(QuestType questType)
    {
        // Returns the first quest of that type, or null. InitDaily's distinct picks leave one
        // quest per type.
        for (int i = 0; i < Preference.Instance.DataGame.QuestInfos.Count; i++)
        {
            if (Preference.Instance.DataGame.QuestInfos[i].QuestType == questType) return Preference.Instance.DataGame.QuestInfos[i];
        }

        return null;
    }

    public AchieveInfo GetAchieveInfo(AchieveType achieveType)
    {
        for (int i = 0; i < Preference.Instance.DataGame.AchieveInfos.Length; i++)
        {
            if (Preference.Instance.DataGame.AchieveInfos[i].AchieveType == achieveType) return Preference.Instance.DataGame.AchieveInfos[i];
        }

        return null;
    }

    public int MaxShipLevel
    {
        get
        {
            var result = 0;
            // Highest level among all ship parts, or 0 when none is leveled.
            for (int i = 0; i < Preference.Instance.DataGame.PlayerProfile.ShipParts.Length; i++)
            {
                if (result < Preference.Instance.DataGame.PlayerProfile.ShipParts[i].Level) result = Preference.Instance.DataGame.PlayerProfile.ShipParts[i].Level;
            }

            return result;
        }
    }

    public int GetRewardEndless(int level)
    {
        // Level 0 gives 200, and each further level adds 200.
        return (level + 1) * 200;
    }

    public int GetMissionEndless(int level)
    {
        // Level 0 gives 50, and each further level adds 50.
        return (level + 1) * 50;
    }

    public void AddVipPoint(int vipPoint)
    {
        Preference.Instance.DataGame.PlayerProfile.VipPoint += vipPoint;
        // The rank becomes the highest index whose threshold is met: adding 600 points from 0
        // passes 100 and 500, giving rank 1. Below 100 the rank is left unchanged.
        for (int i = 0; i < VipPointRequire.Length; i++)
        {
            if (Preference.Instance.DataGame.PlayerProfile.VipPoint >= VipPointRequire[i])
                Preference.Instance.DataGame.PlayerProfile.VipRank = i;
        }
    }
}

#region Class 

/// <summary>
/// Per-match statistics, read by QuestInfo and AchieveInfo UpdateValue through DataManager.
/// </summary>
public class MatchData
{
    public bool IsUndamaged;
    public float CoinColect;
    public int MissCoinPercent;
    public float AllCoin;
    public int Score;
    public int Stage;
    public int ModeGame;
    public bool IsEndless;
    public float TimePlay;
    public int EnemyDestroy;
    public int TotalEnemy;
    public int BossDestroy;
    public int NumUseSuperBooster;
    public int NumBooster;
    public bool IsWin;

    public int PowerUpColect;
    public int AllPowerUp;
    public int RegenCollect;
    public int AllRegen;
    public int SuperCollect;
    public int AllSuper;
    public int DamagedCount;

    public void Reset()
    {
        // Undamaged starts true for a new match. Stage, ModeGame, IsEndless, MissCoinPercent and
        // NumBooster are not touched here and keep their values.
        IsUndamaged = true;
        CoinColect = 0;
        AllCoin = 0;
        Score = 0;
        EnemyDestroy = 0;
        BossDestroy = 0;
        TotalEnemy = 0;
        NumUseSuperBooster = 0;
        TimePlay = 0;
        IsWin = false;
        PowerUpColect = 0;
        AllPowerUp = 0;
        RegenCollect = 0;
        AllRegen = 0;
        AllSuper = 0;
        SuperCollect = 0;
        DamagedCount = 0;
    }
}

public class DroneInfo
{
    public int Id;
    public int Level;
    public bool IsUnlock;
}

[System.Serializable]
public class MeteoriteInfo
{
    public float Hp;
    protected float MaxHp;
    public int IncreaseHp;
    public float Speed;
    public float Acceleration;
    public float MaxSpeed;
    public int Damage;
    public float IncreaseDamage;
}

[System.Serializable]
public class PartInfo
{
    public int Id;
    public IngameType EnemyTarget;


    public PartType PartType;
    public int Damage;
    public int Hp;
    public int IncreaseHp;
    public float IncreaseDamage;

    public int BulletAmount;
    public float BulletIncreaseAmount;
    public int MaxBulletAmount;
    public int DeadDropRate;

    public int DamagedDropRate;
    public float BulletSpeed;
    public float BulletIncreaseSpeed;
    public float BulletMaxSpeed;
    public float BulletMinSpeed;
    public float BulletAccelSpeed;
    public float AttackSpeed;

    public float IncreaseAttackSpeed;
    public float MaxAttackSpeed;
    public float BulletAccelTurn;
    public bool IsShakeCamBullet;

    public float Value1;
    public float IncreaseValue1;
    public float Value2;
    public float IncreaseValue2;
    public float Value3;
    public float IncreaseValue3;
    public float Power;

    public float GetDeadDropRate()
    {
        // Adds the LUCKY card sum as a percent: a rate of 20 with a buff of 10 gives 22.
        return DeadDropRate + DataManager.Instance.GetTotalBuffCard(CardType.LUCKY)*DeadDropRate/100f;
    }
}

#endregion
