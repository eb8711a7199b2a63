// Stand-in for Unity Ads (UnityEngine.Advertisements, legacy API): a video is always ready and,
// when shown, is reported as watched to the end (Finished), with a line on the log.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("[ads] initialize " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ads] show " + placementId + ": watched");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
