// Stand-in for UnityEngine.SceneManagement and UnityEngine.PlayerLoop: the game keeps one scene,
// so loading a scene only says so on the log.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = "Main", buildIndex = 0 };
        }

        public static void LoadScene(string sceneName)
        {
            Debug.Log("[scene] load " + sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("[scene] load " + sceneBuildIndex);
        }
    }
}

namespace UnityEngine.PlayerLoop
{
    public struct Update
    {
    }
}
