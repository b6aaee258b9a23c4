// Stand-in for Unity's UnityEngine.SceneManagement: loading a scene asks the host (Host.SceneLoader)
// at the end of the frame. Not Unity's code.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex.ToString();
    }
}
