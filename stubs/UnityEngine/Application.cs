// Stand-in for Unity's Application: the host answers ExternalCall as the web page and ends on quitting.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static bool runInBackground { get; set; }

        public static event Action quitting;
        public static event Action<string, object[]> externalCall;

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static void Quit()
        {
            if (quitting != null) quitting();
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            if (externalCall != null) externalCall(functionName, args);
        }
    }
}
