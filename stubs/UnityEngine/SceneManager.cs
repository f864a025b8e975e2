// Stand-in for Unity's SceneManager: scenes are not written, so loading one records and logs its name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string activeSceneName { get; private set; }

        public static void LoadScene(string sceneName)
        {
            activeSceneName = sceneName;
            Debug.Log("Scene: " + sceneName);
        }
    }
}
