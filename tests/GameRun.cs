using System.Reflection;
using UnityEngine;

/// <summary>
/// One run of the game in this process, as the start command makes it: a fresh scene on a save
/// file of its own. Statics that a new process would start without are cleared first.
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
        return new GameRun(Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".json"));
    }

    /// <summary>A launch on a save that has finished the tutorial, booted to the main menu.</summary>
    public static GameRun AtMainMenu(Action<DataGame> setUp = null)
    {
        string path = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".json");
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
}
