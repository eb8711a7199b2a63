using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// One run of the game in this process, as the start command makes it: a fresh scene on a save
/// file of its own. Statics that a new process would start without are cleared first, and the
/// engine's random numbers start from one seed, so that a test plays the same each time.
/// </summary>
public sealed class GameRun
{
    public readonly string SavePath;
    public readonly GameHost Host;
    private readonly StringWriter _log = new StringWriter();

    private GameRun(string savePath)
    {
        SavePath = savePath;
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Reset(typeof(Preference), "_instance");
        Reset(typeof(DataManager), "_instance");
        Reset(typeof(PurchaseController), "m_StoreController");
        Reset(typeof(PurchaseController), "m_StoreExtensionProvider");
        PlayerPrefs.FilePath = savePath;
        Host = new GameHost(_log);
        Host.Start();
    }

    private static void Reset(Type type, string field)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>A first launch, on an empty save.</summary>
    public static GameRun Fresh()
    {
        return new GameRun(NewSavePath());
    }

    /// <summary>A save file of its own, removed when the test process ends.</summary>
    public static string NewSavePath()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".json");
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(path);
        return path;
    }

    /// <summary>A launch on a save that has finished the tutorial, booted to the main menu.</summary>
    public static GameRun AtMainMenu(Action<DataGame> setUp = null)
    {
        string path = NewSavePath();
        Reset(typeof(Preference), "_instance");
        PlayerPrefs.FilePath = path;
        Preference.Instance.DataGame.IsFirstTimeOpen = false;
        setUp?.Invoke(Preference.Instance.DataGame);
        Preference.Instance.SaveData();
        var run = new GameRun(path);
        run.Do("wait 2");
        return run;
    }

    /// <summary>The next launch on the same save.</summary>
    public GameRun Restart()
    {
        return new GameRun(SavePath);
    }

    public static DataGame Data => Preference.Instance.DataGame;

    /// <summary>The hints of the first hit, power-up and ship were seen: none stops the play.</summary>
    public static void NoHints(DataGame data)
    {
        data.TutorialInfo.FirstDamaged = data.TutorialInfo.FirstPowerUp = data.TutorialInfo.FirstPart = false;
    }

    /// <summary>Every ship, tiny ship and power core at the level and rank.</summary>
    public static void PartsAt(DataGame data, int level, int rank)
    {
        var profile = data.PlayerProfile;
        foreach (var part in profile.ShipParts.Concat(profile.TinyParts).Concat(profile.PowerCoreParts))
        {
            (part.Level, part.Rank) = (level, rank);
        }
    }

    /// <summary>Today's quests, already dealt, with their statuses.</summary>
    public static void TodaysQuests(DataGame data, params (QuestType type, int status)[] quests)
    {
        data.DailyRewardLastTime = DateTime.Now.Ticks;
        foreach (var (type, status) in quests)
        {
            var quest = new QuestInfo();
            quest.Init(type, 0, 4);
            quest.Status = status;
            quest.CurrentValue = status > 0 ? quest.Value : 0;
            data.QuestInfos.Add(quest);
        }
    }

    public string Log => _log.ToString();

    /// <summary>Runs the player's commands, one a line; what they print is returned.</summary>
    public string Do(string commands)
    {
        int start = _log.GetStringBuilder().Length;
        foreach (var line in commands.Split('\n'))
        {
            Host.Execute(line);
        }
        return _log.ToString().Substring(start);
    }

    public string Screen()
    {
        return Host.ScreenText();
    }

    /// <summary>From the main menu through the stage map and the pre-match to the play stage.</summary>
    public void StartStage(int stage, string preMatch = "")
    {
        Do("tap ButtonPlay\nwait 1\ntap Stage" + stage + "/Button\nwait 1\n" + preMatch + "\ntap StartGame/ButtonPlay\nwait 1");
    }

    /// <summary>Runs the game half a second at a time until done, at most the given seconds.</summary>
    public void WaitFor(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            Do("wait 0.5");
        }
        Assert.True(done(), "not done after " + seconds + " s");
    }
}
