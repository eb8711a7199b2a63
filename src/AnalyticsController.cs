using Firebase.Analytics;

/// <summary>
/// Sends the game's events to Firebase Analytics. Event names are snake_case; callers append the
/// game mode to the start, win and lose names, such as "win_game_normal".
/// </summary>
public class AnalyticsController : BaseController
{
    public const string STAR_GAME_NORMAL = "start_game";
    public const string STAR_GAME_ENDLESS = "start_game_endless";
    public const string USE_SECOND_CHANGE = "use_second_chance";
    public const string LOSE_GAME = "lose_game";
    public const string WIN_GAME = "win_game";

    public void LogEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public void LogEvent(string eventName, string parameterName, int value)
    {
        FirebaseAnalytics.LogEvent(eventName, parameterName, value);
    }

    public void LogEvent(string eventName, string parameterName, float value)
    {
        FirebaseAnalytics.LogEvent(eventName, parameterName, (double)value);
    }

    public void LogEvent(string eventName, string parameterName, string value)
    {
        FirebaseAnalytics.LogEvent(eventName, parameterName, value);
    }

    /// <summary>
    /// An end-of-match event: the one-based stage it was played on, then the match figures.
    /// </summary>
    public void LogEvent(string eventName, string stage, params EventParam[] eventParams)
    {
        Parameter[] parameters = new Parameter[eventParams.Length + 1];
        parameters[0] = new Parameter("stage", stage);
        for (int i = 0; i < eventParams.Length; i++)
        {
            parameters[i + 1] = new Parameter(eventParams[i].Name, eventParams[i].Value);
        }
        FirebaseAnalytics.LogEvent(eventName, parameters);
    }

    /// <summary>
    /// A store purchase, with its product id and its listed price rounded to a whole number.
    /// </summary>
    public void LogEventPurchase(string productId, int price)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPurchase,
            new Parameter(FirebaseAnalytics.ParameterItemId, productId),
            new Parameter(FirebaseAnalytics.ParameterValue, price));
    }
}
