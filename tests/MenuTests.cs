/*
 * Drives the main menu through scripted taps and waits, then checks the player's profile, the
 * day's data and the screen text against the game's upgrade, card, quest, shop, box, VIP, energy
 * and daily-reward rules. Each test builds a run with GameRun.AtMainMenu, whose optional callback
 * edits the DataGame the run starts from. Expected prices are read from DataManager.Instance, the
 * same tables the game uses, so most of them are not written out as numbers. Run.Do takes
 * newline-separated commands and returns the log, where unpaid store purchases and shown ads
 * appear, while run.Screen lists visible objects as "path: text" lines. Most tests end by
 * expecting Engine.ErrorCount to be zero, and the last group calls the rules directly without
 * taps.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Read on every use, so after a restart or a second AtMainMenu it refers to the newest run's
    /// profile.
    /// </summary>
    private static Profile Player => GameRun.Data.PlayerProfile;

    /// <summary>Everything a box, chest or card can pay, counted together.</summary>
    private static int Goods()
    {
        // Sums every currency, key, booster and part piece, so a random reward can be detected as
        // a rise in this total without knowing which item it was.
        return Player.Coin + Player.Gem + Player.Energy + Player.NumKey + Player.NumBoosters.Sum()
            + Player.ShipParts.Concat(Player.TinyParts).Concat(Player.PowerCoreParts).Sum(part => part.Piece);
    }

    /// <summary>
    /// Opens stages 0 through last inclusive and completes each one's first mission, so last = 3
    /// gives four stages and last = 24 gives twenty-five.
    /// </summary>
    private static void CompleteStages(DataGame data, int last)
    {
        for (int i = 0; i <= last; i++)
        {
            data.ListStages[i].IsOpen = true;
            data.ListStages[i].MissionsStatus[0].IsComplete = true;
        }
    }

    /// <summary>
    /// Level is zero-based here: Price(0, 0) is the coin cost of ship 0's first upgrade.
    /// </summary>
    private static int Price(int ship, int level) => DataManager.Instance.GetUpgradePriceShip(ship, level);

    [Fact]
    public void UpgradeTabUpgradesAndUnlocksPartsAndCountsIt()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            // The second value of each pair is the quest's starting status as these tests use it:
            // 0 open, 1 ready to claim, 2 claimed.
            GameRun.TodaysQuests(data, (QuestType.UPGRADE_SHIP, 0));
            data.PlayerProfile.Coin = 100000;
            data.PlayerProfile.Gem = 10;
            data.TutorialInfo.FirstUpgrade = false;
        });
        // Later assertions read through this reference, including changes made by the script after
        // it is taken.
        var ships = Player.ShipParts;
        // One coin upgrade then one gem upgrade takes ship 0 from level 0 to 2, so the coin cost
        // is Price(0, 0) and the gem cost is the gem conversion of Price(0, 1).
        run.Do("tap TabUpgrade\nwait 1\ntap ShipItems/ButtonUpgradeCoin\nwait 1\ntap ShipItems/ButtonUpgradeGem\nwait 1");
        Assert.Equal(2, ships[0].Level);
        Assert.Equal(100000 - Price(0, 0), Player.Coin);
        Assert.Equal(10 - DataManager.Instance.ConvertGoldToGem(Price(0, 1)), Player.Gem);
        // Both upgrades count, whichever currency paid, so the quest and the achievement each
        // reach 2.
        Assert.Equal(2, DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_SHIP).CurrentValue);
        Assert.Equal(2, DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_MAIN).CurrentValue);
        Assert.Contains("ShipItems/TextCurrentLevel: 2/40", run.Screen());

        // A locked ship costs a hundred times its first level and comes in as a new device.
        int coins = Player.Coin;
        // Part3 is the third entry of the part list, which is ships[2].
        run.Do("tap ShipItems/SelectPart/Part3\nwait 1\ntap ShipItems/ButtonUpgradeCoin\nwait 0.5");
        Assert.True(ships[2].IsUnlock);
        Assert.Equal(coins - 100 * Price(2, 0), Player.Coin);
        Assert.Contains("[DialogNewDevice]", run.Screen());

        // The last level of a rank takes the upgrade buttons away.
        ships[2].Level = 39;
        run.Do("wait 4\ntap ShipItems/SelectPart/Part3\nwait 1\ntap ShipItems/ButtonUpgradeCoin\nwait 1");
        Assert.Equal(40, ships[2].Level);
        Assert.Contains("ShipItems/TextUpgrade: " + TextData.MAX_LEVEL, run.Screen());
        // The closing parenthesis matches the button's own entry and not child paths such as
        // ButtonUpgradeCoin/Text.
        Assert.DoesNotContain("ShipItems/ButtonUpgradeCoin)", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void UpgradeTabSwitchesSetsDefaultEvolvesAndShowsSkills()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Coin = 5000;
            data.PlayerProfile.Gem = 30;
            // Forty pieces are exactly what one evolution takes, so the rank-up below leaves zero.
            data.PlayerProfile.ShipParts[1].Piece = 40;
            data.PlayerProfile.ShipParts[2].IsUnlock = true;
            data.TutorialInfo.FirstUpgrade = false;
        });
        // Ship 1 is not the default: switching to it costs 1000 + 1 x 1000 coins.
        run.Do("tap TabUpgrade\nwait 1\ntap ShipItems/SelectPart/Part2\nwait 1\ntap ShipItems/ButtonSwicth\nwait 1");
        // 5000 coins less the 2000 for the switch leaves 3000.
        Assert.Equal(3000, Player.Coin);
        Assert.Equal(1, DataManager.Instance.CurrentShip);
        Assert.Contains("Home/TextName: " + TextData.SHIP_NAME[1], run.Screen());

        // Making it the default costs 10 + 1 x 10 gems, asked in DialogReplacePlane.
        run.Do("tap TabUpgrade\nwait 1\ntap ShipItems/ButtonDefault\nwait 1\ntap DialogReplacePlane/ButtonOk\nwait 1");
        Assert.Equal(1, Player.DefaultShip);
        // 30 gems less the 20 for making ship 1 the default leaves 10.
        Assert.Equal(10, Player.Gem);

        // Forty pieces buy a rank; without them the offer goes to the store.
        run.Do("tap TabUpgrade\nwait 1\ntap ShipItems/ProgressBarPiece/ButtonUpgradeStar\nwait 1\ntap DialogEvolution/ButtonUpgrade\nwait 1");
        Assert.Equal((1, 0), (Player.ShipParts[1].Rank, Player.ShipParts[1].Piece));
        Assert.Contains("[DialogNewDevice]", run.Screen());
        // Evolving resets the level to 0 and raises the cap from 40 to 60.
        Assert.Contains("ShipItems/TextCurrentLevel: 0/60", run.Screen());
        // With no pieces left the same button leads to the offer, and an unpaid store purchase
        // leaves the rank at 1.
        string log = run.Do("wait 4\ntap ShipItems/ProgressBarPiece/ButtonUpgradeStar\nwait 1\ntap ButtonOffer\nwait 1\ntap ButtonPurchase\nwait 1");
        Assert.Contains(PurchaseController.OfferPackage + " not paid", log);
        Assert.Equal(1, Player.ShipParts[1].Rank);

        // A skill's tooltip shows while it is pressed.
        run.Do("tap DialogInstantEvolution/ButtonBack\nwait 1\ntap ShipItems/Skills0");
        Assert.Contains("SkillDetail/TextDes: " + TextData.GetSkillDescription(Player.ShipParts[1], 0), run.Screen());
        // Half a second after the tap the tooltip must be gone.
        run.Do("wait 0.5");
        Assert.DoesNotContain("SkillDetail/TextDes", run.Screen());

        // A tiny ship made the default leaves the tiny ships' list locked as their own parts are.
        Player.Gem = 20;
        run.Do("tap TabTinyShip\nwait 1\ntap TinyShipItems/SelectPart/Part2\nwait 1\ntap TinyShipItems/ButtonDefault\nwait 1\ntap DialogReplacePlane/ButtonOk\nwait 1");
        // By the same 10 + 1 x 10 rule, the second tiny ship costs the 20 gems set just above.
        Assert.Equal((1, 0), (Player.DefaultTinyShip, Player.Gem));
        var tinyItems = GameController.ScreenManager.MainController.UpgradePanel.TinyShipItems.SelectPart.PartItems;
        // The menu's part items must carry the same unlock flags, in the same order, as the
        // profile's tiny parts.
        Assert.Equal(Player.TinyParts.Select(part => part.IsUnlock), tinyItems.Select(item => item.IsUnlock));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void CardsUnlockForCoinsOrGemsWithinTheirStarAndVipRequirements()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Coin = 2500;
            data.PlayerProfile.Gem = 20;
        });
        run.Do("tap TabCards\nwait 1\ntap ButtonCoin\nwait 1");
        Assert.True(Player.CardsInfo[0].IsUnlock[0]);
        // The first level of the first card costs 2000 of the 2500 coins.
        Assert.Equal(500, Player.Coin);
        // That one level alone gives a magnet bonus of 20, shown on screen as 20%.
        Assert.Equal(20f, DataManager.Instance.GetTotalBuffCard(CardType.MAGNET));
        Assert.Contains("TotalValue: Total: 20%", run.Screen());
        Assert.Contains("CardsPanel/GoPurchased: PURCHASED", run.Screen());

        // Level 1 wants 10 stars: without them only gems are taken, and 133 are too many.
        run.Do("tap CardItems1/Button\nwait 1\ntap ButtonGem\nwait 1");
        Assert.Contains("REQUIRE 10 STAR", run.Screen());
        // The coin button is hidden, so gems are the only way in, and the 20 gems set up are
        // short.
        Assert.DoesNotContain("CardsPanel/ButtonCoin)", run.Screen());
        Assert.Contains("TextContent: NOT ENOUGHT GEM.", run.Screen());
        Assert.False(Player.CardsInfo[0].IsUnlock[1]);

        // The legend level of card 2 waits for VIP 3.
        run.Do("tap DialogNoti/ButtonClose\nwait 1\ntap ButtonCards2\nwait 1\ntap CardItems2/Button\nwait 1");
        Assert.Contains("RequireVip/TextRequireVip: REQUIRE VIP 3", run.Screen());
        Assert.DoesNotContain("CardsPanel/ButtonGem)", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void QuestsAreClaimedTheirCombosPayOnceGoButtonsLeadOnAndMidnightDealsAfresh()
    {
        var run = GameRun.AtMainMenu(data => GameRun.TodaysQuests(data, (QuestType.DAILY_WATCH_VIDEO, 0), (QuestType.UPGRADE_SHIP, 2),
            (QuestType.WIN_GAME, 1), (QuestType.KILL_ENEMY, 2), (QuestType.DESTROY_BOSS, 2)));
        var quests = GameRun.Data.QuestInfos;
        run.Do("tap TabQuests\nwait 1\ntap ButtonClaim\nwait 1");
        // The start's coins are 500, and the claimed quest's own reward is added to them.
        Assert.Equal(500 + quests[2].Reward, Player.Coin);
        // Only quests[2] starts at status 1, so the first Claim button is its own and moves it to
        // 2.
        Assert.Equal(2, quests[2].Status);

        // Four done quests pay the 2 and 4 combos once: 5 + 10 gems.
        run.Do("tap ButtonBonusQuests0\nwait 1\ntap ButtonBonusQuests1\nwait 1\ntap ButtonBonusQuests1\ntap ButtonBonusQuests2\nwait 1");
        Assert.Equal(15, Player.Gem);

        // The video quest's Go plays a rewarded ad.
        string log = run.Do("tap ButtonGo\nwait 1\ntap ButtonClaim\nwait 1");
        Assert.Contains("[ads] show rewardedVideo: watched", log);
        Assert.Equal(2, quests[0].Status);

        // An upgrade quest's Go opens the upgrade tab, a play quest's the stage map.
        quests[1].Status = 0;
        run.Do("tap TabHome\nwait 1\ntap TabQuests\nwait 1\ntap ButtonGo\nwait 1");
        // Tab option 1 is the upgrade tab that the upgrade quest's Go opens.
        Assert.Equal(1, GameController.ScreenManager.MainController.TabOption.Value);
        (quests[1].Status, quests[3].Status) = (2, 0);
        run.Do("tap TabQuests\nwait 1\ntap ButtonGo\nwait 1");
        Assert.True(GameController.ScreenManager.MainController.SelectStage.gameObject.activeSelf);

        // At midnight the open panel deals new quests and the combos can be paid again.
        run.Do("tap SelectStage/ButtonBack\nwait 1\ntap TabQuests\nwait 1");
        // A time a day back is enough for the check to see a new day; this field holds Ticks, not
        // a ToBinary value.
        GameRun.Data.DailyRewardLastTime = DateTime.Now.AddDays(-1).Ticks;
        // A wait of just over a second gives the open panel time to notice the new day.
        run.Do("wait 1.1");
        Assert.All(GameRun.Data.QuestInfos, quest => Assert.Equal(0, quest.Status));
        // The new day's list also starts with the video quest.
        Assert.Equal(QuestType.DAILY_WATCH_VIDEO, GameRun.Data.QuestInfos[0].QuestType);
        Assert.DoesNotContain(true, GameRun.Data.ReceiveDailyCombo);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void AchievementsPayGemsOverThreeLevels()
    {
        // A value of 150 is enough for all three levels to be claimed in a row.
        var run = GameRun.AtMainMenu(data => data.AchieveInfos[(int)AchieveType.UPGRADE_MAIN].CurrentValue = 150);
        run.Do("tap TabQuests\nwait 1\ntap TabAchievements\nwait 1");
        for (int level = 0; level < 3; level++)
        {
            run.Do("tap UPGRADE_MAIN/ButtonClaim\nwait 1");
        }
        var achievement = DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_MAIN);
        Assert.Equal((2, 2), (achievement.Level, achievement.Status));
        // The three levels pay 10, 20 and 50 gems, 80 in all, on top of the zero gems at the
        // start.
        Assert.Equal(10 + 20 + 50, Player.Gem);
        // With the last level claimed, no button remains and the row shows DONE instead.
        Assert.DoesNotContain("UPGRADE_MAIN/Button", run.Screen());
        Assert.Contains("UPGRADE_MAIN/GameObjectDone: DONE", run.Screen());
        Assert.Contains("Achievements/KILL_ENEMY/ButtonGo", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ShopGivesTheDailyGiftOnceSellsCoinsAndOffersForGemsAndSendsPacksToTheStore()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Coin = 0;
            data.PlayerProfile.Gem = 150;
        });
        var data = GameRun.Data;
        (data.IsClaimedGiftDaily, data.DailyGiftId, data.DailyGiftValue) = (false, 1, 7);
        data.OfferInfos = new[]
        {
            new OfferInfo { OfferType = OfferType.KEY, Value = 5, Price = 30 },
            new OfferInfo { OfferType = OfferType.SHIP_PIECES, Id = 3, Value = 4, Price = 200 },
            new OfferInfo { OfferType = OfferType.AD, Value = 1, Price = 100 },
        };
        // The second tap on the free gift must pay nothing more.
        run.Do("tap TabShop\nwait 1\ntap ButtonFreeGift\nwait 1\ntap ButtonFreeGift\nwait 1\ntap ButtonBuyCoin1\nwait 1");
        Assert.True(data.IsClaimedGiftDaily);
        Assert.Contains("ShopPanel/GoClaimedGift: CLAIMED", run.Screen());
        // 150 gems plus the gift's 7, less the 100 that buying 5000 coins takes, leaves 57.
        Assert.Equal((5000, 57), (Player.Coin, Player.Gem));

        run.Do("tap ItemOfferProducts0/Button\nwait 1");
        // The confirm button shows the offer's price of 30 gems before anything is taken.
        Assert.Contains("ButtonOk/Text: 30", run.Screen());
        run.Do("tap DialogConfirmPurchase/ButtonOk\nwait 1");
        // The key offer adds its 5 keys and takes 30 of the 57 gems.
        Assert.Equal((5, 27), (Player.NumKey, Player.Gem));
        Assert.Contains("ItemOfferProducts0/GoPurchased: PURCHASED", run.Screen());

        // The 200-gem piece offer is more than the 27 gems left, so the notice shows and the offer
        // stays unbought.
        run.Do("tap ItemOfferProducts1/Button\nwait 1\ntap DialogConfirmPurchase/ButtonOk\nwait 1");
        Assert.Contains("TextContent: NOT ENOUGHT GEM.", run.Screen());
        Assert.False(data.OfferInfos[1].IsPurchased);

        string log = run.Do("tap DialogNoti/ButtonClose\nwait 1\ntap GemPack3/Button\nwait 1\ntap ProductItemSale/Button\nwait 1");
        Assert.Contains(PurchaseController.PackageGem3 + " not paid", log);
        Assert.Contains(data.ProductSale + " not paid", log);
        // Gem packs go through the store, which does not pay here, so the gems stay at 27.
        Assert.Equal(27, Player.Gem);

        run.Do("tap ButtonVipInfo\nwait 1");
        Assert.Contains("TextVip: VIP 2", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void PaidStorePurchasesGrantTheirPacks()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            CompleteStages(data, 3);
            data.PlayerProfile.Coin = 0;
        });
        var data = GameRun.Data;
        // Makes store purchases succeed, and the finally block below turns this off again so the
        // other tests still see unpaid purchases.
        LocalStore.PayForTests = true;
        try
        {
            run.Do("tap DialogStarterPackage/ButtonBuy\nwait 1");
            Assert.True(data.StarterPackPurchased);
            // The starter pack pays 100000 coins, 2000 gems and 1000 VIP points, which is enough
            // for rank 2.
            Assert.Equal((100000, 2000, 1000, 2), (Player.Coin, Player.Gem, Player.VipPoint, Player.VipRank));
            Assert.DoesNotContain("ButtonStarterPackage", run.Screen());

            // The sale pack pays its multiplier once, the same pack later its plain gems.
            (data.ProductSale, data.SaleValue, data.PurchaseSale) = (PurchaseController.PackageGem1, 3, false);
            run.Do("tap DialogPurchaseSuccess/ButtonOk\nwait 1\ntap TabShop\nwait 1\ntap ProductItemSale/Button\nwait 1");
            // The sale pack pays the first gem pack's 350 gems times the sale value of 3, shown as
            // 1,050.
            Assert.Contains("TextValue: +1,050", run.Screen());
            Assert.True(data.PurchaseSale);
            run.Do("tap DialogPurchaseSuccess/ButtonOk\nwait 1\ntap GemPack1/Button\nwait 1");
            Assert.Contains("TextValue: +350", run.Screen());
            // 2000 + 1050 + 350 gives 3400 gems, while VIP points go from 1000 to 1400 over the
            // two packs.
            Assert.Equal((3400, 1400), (Player.Gem, Player.VipPoint));

            run.Do("tap DialogPurchaseSuccess/ButtonOk\nwait 1\ntap ProductPremium/Button\nwait 1\ntap DialogPremium/ButtonBuy\nwait 1");
            Assert.True(data.IsPremium);
            // Premium adds 1000 gems to the 3400.
            Assert.Equal(4400, Player.Gem);

            // The offer package evolves the part on offer and pays gems and coins.
            run.Do("tap DialogPurchaseSuccess/ButtonOk\nwait 1\ntap DialogDailyPremium/ButtonClaim\nwait 1\ntap TabUpgrade\nwait 1"
                + "\ntap ShipItems/ProgressBarPiece/ButtonUpgradeStar\nwait 1\ntap ButtonOffer\nwait 1\ntap ButtonPurchase\nwait 1");
            Assert.Equal(1, Player.ShipParts[0].Rank);
            Assert.Equal((350000, 4400 + 400 + 1000), (Player.Coin, Player.Gem));
            Assert.Contains("[DialogNewDevice]", run.Screen());
        }
        finally
        {
            // Turned off even when an assertion fails, because the flag is static and outlives
            // this test.
            LocalStore.PayForTests = false;
        }
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void BoxesOpenWithOwnedBoxesKeysCoinsGemsOrAnAdAndPayWhatTheyRoll()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.NumNormalBox = 1;
            data.PlayerProfile.NumKey = 20;
            data.PlayerProfile.Coin = 0;
            data.PlayerProfile.Gem = 200;
        });
        int goods = Goods();
        // The box in stock is spent before any coins, keys or gems are taken.
        run.Do("tap ButtonBox\nwait 1\ntap ButtonOpenBoxNormal\nwait 1\ntap ButtonOpen\nwait 3");
        Assert.Equal(0, Player.NumNormalBox);
        Assert.True(Goods() > goods);
        Assert.Contains("BoxItems2/TextAmount", run.Screen());

        // None left: 10000 coins are short, and an ad opens one instead.
        Player.Coin = 9999;
        run.Do("tap ButtonOpen\nwait 1");
        Assert.Contains("TextContent: NOT ENOUGHT COIN.", run.Screen());
        goods = Goods();
        string log = run.Do("tap DialogNoti/ButtonClose\nwait 1\ntap ButtonWatchAd\nwait 3");
        Assert.Contains("[ads] show rewardedVideo: watched", log);
        Assert.True(Goods() > goods);

        // A super box for 200 gems, a mega box for 20 keys: five items each.
        run.Do("tap DialogOpenBox/ButtonClose\nwait 1\ntap ButtonOpenBoxRare\nwait 1\ntap ButtonOpen\nwait 4");
        Assert.Contains("BoxItems4/TextAmount", run.Screen());
        int keys = Player.NumKey;
        run.Do("tap DialogOpenBox/ButtonClose\nwait 1\ntap ButtonOpenMega\nwait 1\ntap ButtonOpen\nwait 4");
        Assert.Equal(keys - 20, Player.NumKey);
        Assert.Contains("BoxItems4/TextAmount", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void StarChestOpensAtItsStarsAndPaysThreePrizes()
    {
        // One star short of the 10 that the chest needs at the start's VIP rank.
        var run = GameRun.AtMainMenu(data => data.StarColect = 9);
        run.Do("tap ButtonPlay\nwait 1\ntap StarChest\nwait 0.5");
        Assert.Contains("Text: Collect 10 stars to open chest", run.Screen());

        GameRun.Data.StarColect = 10;
        int goods = Goods();
        // The script waits 3 seconds before tapping again, after the first tap's notice.
        run.Do("wait 3\ntap StarChest\nwait 1\ntap DialogOpenChest/ButtonOpen\nwait 4");
        // All three prize cards must be face up before the claim.
        Assert.All(GameController.DialogManager.DialogOpenChest.Cards, card => Assert.True(card.gameObject.activeSelf));
        run.Do("tap ButtonClaim\nwait 1");
        // Claiming spends the collected stars, so the progress starts again at 0/10.
        Assert.Equal(0, GameRun.Data.StarColect);
        Assert.True(Goods() > goods);
        Assert.Contains("StarChest/TextProgress: 0/10", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void DailyBonusPaysOnePickedCardOnceADayAndPremiumItsDailyGems()
    {
        var run = GameRun.AtMainMenu();
        int goods = Goods();
        run.Do("tap ButtonDailyBonus\nwait 1");
        // No card shows its value until one is picked.
        Assert.DoesNotContain("TextValue", run.Screen());
        run.Do("tap Card2/Button\nwait 2\ntap DialogDailyBonus/ButtonClaim\nwait 1");
        Assert.True(Goods() > goods);
        // The bonus is spent for the day, and the restart below keeps its button hidden.
        Assert.False(GameRun.Data.IsDailyBonus);
        run.Do("quit");
        // Restart reloads from what the quit saved, so the second run checks that the day's state
        // was kept.
        var next = run.Restart();
        next.Do("wait 2");
        Assert.DoesNotContain("ButtonDailyBonus", next.Screen());

        var premium = GameRun.AtMainMenu(data =>
        {
            data.IsPremium = true;
            // This field holds a ToBinary value, unlike DailyRewardLastTime, which holds Ticks;
            // 2.5 days after buying is shown as day 3.
            data.TimeBuyPremium = DateTime.Now.AddDays(-2.5).ToBinary();
        });
        Assert.Contains("TextDay: DAY 3", premium.Screen());
        Assert.Equal(400, Player.Gem);
        premium.Do("tap DialogDailyPremium/ButtonClaim\nquit");
        var again = premium.Restart();
        again.Do("wait 2");
        // After the restart the gems are still 400 and the dialog is not shown again.
        Assert.Equal(400, Player.Gem);
        Assert.DoesNotContain("[DialogDailyPremium]", again.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void VipTierRewardIsClaimedOnce()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            // With rank 2, the dialog's text reads VIP 3.
            data.PlayerProfile.VipPoint = 1200;
            data.PlayerProfile.VipRank = 2;
            data.PlayerProfile.Coin = 0;
        });
        run.Do("tap ButtonVip\nwait 1");
        Assert.Contains("TextVip: VIP 3", run.Screen());
        run.Do("tap DialogVip/GoBenefit/ButtonClaim\nwait 1");
        Assert.Equal((5000, 200), (Player.Coin, Player.Gem));
        // The reward flag is indexed by the rank, which is why the reopened dialog has no Claim
        // button.
        Assert.True(Player.VipRewardReceiver[2]);
        run.Do("tap DialogVip/ButtonClose\nwait 1\ntap ButtonVip\nwait 1");
        Assert.DoesNotContain("ButtonClaim", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void PlaySpendsEnergyGemsRefillItAndPremiumMakesItUnlimitedUntilItEnds()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Energy = 0;
            // Set to now, so no energy has refilled with time before the first play.
            data.PlayerProfile.TimeEnergy = DateTime.Now.ToBinary();
            data.PlayerProfile.Gem = 30;
        });
        run.Do("tap ButtonPlay\nwait 1\ntap Stage1/Button\nwait 1\ntap StartGame/ButtonPlay\nwait 1\ntap DialogBuyEnergy/ButtonBuy\nwait 1");
        // The refill takes all 30 gems and fills energy to the maximum.
        Assert.Equal((DataManager.Instance.MaxEnergy, 0), (Player.Energy, Player.Gem));
        run.Do("tap StartGame/ButtonPlay\nwait 1");
        // The play itself costs one energy.
        Assert.Equal(DataManager.Instance.MaxEnergy - 1, Player.Energy);

        var premium = GameRun.AtMainMenu(data =>
        {
            data.IsPremium = true;
            data.TimeBuyPremium = DateTime.Now.AddDays(-5.5).ToBinary();
            // Set to now so that this start is not a new day.
            data.DailyRewardLastTime = DateTime.Now.Ticks;
        });
        Assert.Contains("TextEnergy: " + TextData.UNLIMITED, premium.Screen());
        // 5.5 days after buying, the remaining time is shown as 2 days.
        Assert.Contains("TextRemainPremium: 2 day left", premium.Screen());

        var ended = GameRun.AtMainMenu(data =>
        {
            data.IsPremium = true;
            data.TimeBuyPremium = DateTime.Now.AddDays(-8.5).ToBinary();
        });
        // 8.5 days after buying, premium has already ended once the run is at the menu.
        Assert.False(GameRun.Data.IsPremium);
        Assert.DoesNotContain(TextData.UNLIMITED, ended.Screen());
        Assert.DoesNotContain("TextRemainPremium", ended.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void DronesOpenOnlyAfterStage25()
    {
        var run = GameRun.AtMainMenu();
        run.Do("tap ButtonDrone\nwait 0.5");
        // A fresh save has no stages complete, so the drone button gives only the requirement
        // notice.
        Assert.Contains(TextData.REQUIRE_DRONE, run.Screen());

        var later = GameRun.AtMainMenu(data =>
        {
            CompleteStages(data, 24);
            // Twenty-five completed stages would otherwise bring up the starter package dialog, as
            // in the starter test, in front of the drone panel.
            data.StarterPackPurchased = true;
        });
        later.Do("tap ButtonDrone\nwait 1\ntap DroneItems2\nwait 0.5");
        Assert.Contains("DroneDetail/TextName: " + TextData.DRONE_NAME[2], later.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void StarterPackageShowsOnANewDayAfterStage3AndPacksGoToTheStore()
    {
        var run = GameRun.AtMainMenu(data => CompleteStages(data, 3));
        Assert.Contains("[DialogStarterPackage]", run.Screen());
        string log = run.Do("tap DialogStarterPackage/ButtonBuy\nwait 1\ntap DialogStarterPackage/ButtonClose\nwait 1");
        // Without PayForTests the store does not pay, so the button to buy later stays on the home
        // screen.
        Assert.Contains(PurchaseController.StarterPackage + " not paid", log);
        Assert.Contains("Home/ButtonStarterPackage", run.Screen());

        log = run.Do("tap ButtonAddEnergy\nwait 1\ntap ButtonPremium\nwait 1\ntap DialogPremium/ButtonBuy\nwait 1");
        Assert.Contains(PurchaseController.ProductPremium + " not paid", log);
        Assert.False(GameRun.Data.StarterPackPurchased || GameRun.Data.IsPremium);

        run.Do("quit");
        var next = run.Restart();
        next.Do("wait 2");
        // The dialog shows once a day, so the restart on the same day does not bring it back.
        Assert.DoesNotContain("[DialogStarterPackage]", next.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    // ---- The rules they rest on ----

    [Fact]
    public void UpgradePricesComeFromTheTablesLessFifteenPercentForPremiumAndAHundredFoldWhenLocked()
    {
        foreach (bool premium in new[] { false, true })
        {
            var run = GameRun.AtMainMenu(data =>
            {
                (data.IsPremium, data.TimeBuyPremium, data.DailyRewardLastTime) = (premium, DateTime.Now.ToBinary(), DateTime.Now.Ticks);
            });
            int price = Price(0, 0), gems = DataManager.Instance.ConvertGoldToGem(price);
            run.Do("tap TabUpgrade\nwait 1");
            // The discount uses integer division: a price of 333 loses 333 * 15 / 100 = 49 and
            // shows 284.
            Assert.Contains("ShipItems/ButtonUpgradeCoin/Text: " + (premium ? price - price * 15 / 100 : price), run.Screen());
            Assert.Contains("ShipItems/ButtonUpgradeGem/Text: " + (premium ? gems - gems * 15 / 100 : gems), run.Screen());
            run.Do("tap ShipItems/SelectPart/Part3\nwait 1");
            // A locked ship's price is 100 times its first level with no premium discount,
            // formatted as money.
            Assert.Contains("ShipItems/ButtonUpgradeCoin/Text: " + FormatUtil.FormatMoneyDetail(100 * Price(2, 0)), run.Screen());
            // Changing ship is free for premium players.
            run.Do("tap ShipItems/SelectPart/Part2\nwait 1");
            // The closing parenthesis keeps ButtonSwicthFree from matching the plain switch
            // button.
            Assert.Contains(premium ? "ShipItems/ButtonSwicthFree" : "ShipItems/ButtonSwicth)", run.Screen());
        }
    }

    [Fact]
    public void PurchaseShortOfCoinsOrGemsShowsTheNoticeAndTakesNothing()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Coin = 99;
            data.PlayerProfile.Gem = 5;
        });
        // The first argument picks coins when true and gems when false; 100 coins against 99 must
        // fail.
        Assert.False(GameController.Instance.Purchase(true, 100));
        Assert.Contains("TextContent: NOT ENOUGHT COIN.", run.Do("wait 0.5\nscreen"));
        Assert.False(GameController.Instance.Purchase(false, 6));
        Assert.Contains("TextContent: NOT ENOUGHT GEM.", run.Do("wait 0.5\nscreen"));
        Assert.Equal((99, 5), (Player.Coin, Player.Gem));
        // An amount equal to the balance is enough, leaving exactly 0.
        Assert.True(GameController.Instance.Purchase(false, 5));
        Assert.Equal(0, Player.Gem);
    }

    [Fact]
    public void DailyGiftComboAndBonusRenewOnlyOnANewDay()
    {
        GameRun.AtMainMenu();
        var data = GameRun.Data;
        // Copied into a new list, so the comparison below is against the quests from before the
        // renewal.
        var quests = data.QuestInfos.ToList();
        (data.IsClaimedGiftDaily, data.IsDailyBonus, data.ReceiveDailyCombo[0]) = (true, false, true);
        // On the same day nothing is renewed, whatever the flags say.
        DataManager.Instance.InitDaily();
        Assert.True(data.IsClaimedGiftDaily && data.ReceiveDailyCombo[0] && !data.IsDailyBonus);
        Assert.Equal(quests, data.QuestInfos);

        data.DailyRewardLastTime = DateTime.Now.AddDays(-1).Ticks;
        DataManager.Instance.InitDaily();
        Assert.False(data.IsClaimedGiftDaily || data.ReceiveDailyCombo[0]);
        Assert.True(data.IsDailyBonus && DataManager.Instance.IsDailyPremium);
        Assert.Equal(DataManager.Instance.NumQuest, data.QuestInfos.Count);
        // The new quests include none of the earlier quest objects.
        Assert.DoesNotContain(data.QuestInfos, quest => quests.Contains(quest));
    }

    [Fact]
    public void VipRankIsTheHighestTierThePointsReachAndSetsItsPerks()
    {
        GameRun.AtMainMenu();
        foreach (var (points, rank) in new[] { (50, 0), (600, 1), (1000, 2), (19999, 5), (25000, 6) })
        {
            (Player.VipPoint, Player.VipRank) = (0, 0);
            DataManager.Instance.AddVipPoint(points);
            // The rank is the highest tier the points reach: 600 gives 1, 19999 still only 5, and
            // 25000 gives 6.
            Assert.Equal(rank, Player.VipRank);
        }
        Player.VipRank = 3;
        // At rank 3 the star chest needs 8 stars instead of the 10 needed at the start.
        Assert.Equal((30, 8, 6, 2), (DataManager.Instance.MaxEnergy, DataManager.Instance.StarChestRequire,
            DataManager.Instance.NumQuest, DataManager.Instance.SecondChange));
    }
}
