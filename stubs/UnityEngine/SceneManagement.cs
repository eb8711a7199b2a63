// Stand-in for the namespaces UnityEngine.SceneManagement and UnityEngine.PlayerLoop: game files
// import them but call nothing in them, so each holds one empty type for its using line to compile.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.PlayerLoop
{
    public struct Update
    {
    }
}
