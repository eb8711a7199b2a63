// Stand-in for the Facebook Unity SDK (Facebook.Unity): initialises at once, and a login always
// succeeds for a local player whose id and name come from GAME_PLAYER_ID and GAME_PLAYER_NAME
// (defaults "local-player" and "Player"); the Graph API answers "/me" with that name.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal sealed class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        private static string PlayerName
        {
            get { return Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? "Player"; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // permissions are ignored and no dialog appears, so the user can never cancel or
            // refuse this login as they can a login through the SDK.
            var result = new Result();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else
            {
                string id = Environment.GetEnvironmentVariable("GAME_PLAYER_ID") ?? "local-player";
                AccessToken.CurrentAccessToken = new AccessToken { UserId = id };
                result.ResultDictionary["user_id"] = id;
                UnityEngine.Debug.Log("[facebook] logged in as " + PlayerName + " (" + id + ")");
            }
            callback?.Invoke(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            // method is ignored, and only "/me" queries get an answer, with id and name alone,
            // unlike the Graph API.
            var result = new Result();
            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
            }
            else if (query.StartsWith("/me"))
            {
                result.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId;
                result.ResultDictionary["name"] = PlayerName;
            }
            else
            {
                result.Error = "unknown query " + query;
            }
            callback?.Invoke(result);
        }
    }
}
