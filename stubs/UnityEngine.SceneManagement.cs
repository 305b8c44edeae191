// Stand-in for Unity's scene manager: scenes are the host's build settings (Host.AddScene), and a
// load is carried out at the start of the next Host.Frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Host.active;
        }

        public static void LoadScene(string sceneName)
        {
            Host.pending = Host.SceneIndex(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pending = sceneBuildIndex;
        }
    }
}
