/*
 * Checks that the game's save survives a restart: each test points PlayerPrefs at a new file,
 * edits the data through a Preference, saves, and then builds a second Preference that reads the
 * file again. One test saves a full set of changed fields and reads them back. The other saves a
 * 30-stage list and expects it padded to 50 on load, keeping the saved stages.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveGameTests
{
    private static Preference LoadFresh()
    {
        // A new Preference reads the save as the game does at start.
        return (Preference)Activator.CreateInstance(typeof(Preference), true);
    }

    private static Preference StartWithEmptySave()
    {
        // A new save path for each test, so no test reads another's save.
        PlayerPrefs.FilePath = GameRun.NewSavePath();
        return LoadFresh();
    }

    [Fact]
    public void SavedDataIsReadBackOnTheNextStart()
    {
        var preference = StartWithEmptySave();
        var data = preference.DataGame;
        Assert.True(data.IsFirstTimeOpen);
        data.IsFirstTimeOpen = false;
        data.IsSound = false;
        data.PlayerProfile.Coin = 4321;
        data.ListStages[3].IsOpen = true;
        data.ListStages[3].MissionsStatus[2].IsComplete = true;
        data.AchieveInfos[(int)AchieveType.UPGRADE_TINY].CurrentValue = 7;
        var quest = new QuestInfo();
        quest.Init(QuestType.DAILY_WATCH_VIDEO, 0, 4);
        data.QuestInfos.Add(quest);
        preference.SaveData();

        var loaded = LoadFresh().DataGame;
        Assert.False(loaded.IsFirstTimeOpen);
        Assert.False(loaded.IsSound);
        Assert.Equal(4321, loaded.PlayerProfile.Coin);
        Assert.True(loaded.ListStages[3].MissionsStatus[2].IsComplete);
        Assert.Equal(7, loaded.AchieveInfos[(int)AchieveType.UPGRADE_TINY].CurrentValue);
        Assert.Equal(QuestType.DAILY_WATCH_VIDEO, Assert.Single(loaded.QuestInfos).QuestType);
    }

    [Fact]
    public void AShortStageListIsPaddedToFiftyKeepingTheSavedStages()
    {
        var preference = StartWithEmptySave();
        var stages = preference.DataGame.ListStages.Take(30).ToArray();
        stages[29].IsOpen = true;
        stages[29].MissionsStatus[0].IsComplete = true;
        preference.DataGame.ListStages = stages;
        preference.SaveData();

        var loaded = LoadFresh().DataGame;
        Assert.Equal(50, loaded.ListStages.Length);
        Assert.True(loaded.ListStages[29].MissionsStatus[0].IsComplete);
        // The padded stages carry ids 0 to 49 in order.
        Assert.Equal(Enumerable.Range(0, 50), loaded.ListStages.Select(s => s.Id));
        Assert.False(loaded.ListStages[30].IsOpen);
    }
}
