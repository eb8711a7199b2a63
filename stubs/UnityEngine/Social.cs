// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the platform's sign-in and
// leaderboards): a local player whose id and name come from GAME_PLAYER_ID and GAME_PLAYER_NAME
// signs in at once; scores are kept in memory and the leaderboard UI is a line on the log.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName => Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? "Player";
        public string id => Environment.GetEnvironmentVariable("GAME_PLAYER_ID") ?? "local-player";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[social] signed in as " + userName + " (" + id + ")");
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser _localUser = new LocalUser();

        /// <summary>The best score reported to each leaderboard.</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser => _localUser;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = _localUser.authenticated;
            if (ok)
            {
                Scores[board] = Scores.TryGetValue(board, out var best) ? Math.Max(best, score) : score;
            }
            Debug.Log("[social] report " + score + " to " + board + (ok ? string.Empty : " refused: not signed in"));
            callback?.Invoke(ok);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[social] leaderboards: " + string.Join(", ", Scores.Select(s => s.Key + " " + s.Value)));
        }
    }
}
