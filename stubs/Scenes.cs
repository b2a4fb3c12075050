// Stands in for the Unity engine's scene manager: a load happens at the next frame, destroying what
// DontDestroyOnLoad did not keep and building the scene the host registered under that name.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Host.scenes.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            Host.pendingScene = sceneName;
            Host.pendingOperation = new AsyncOperation();
            return Host.pendingOperation;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene, buildIndex = new System.Collections.Generic.List<string>(Host.scenes.Keys).IndexOf(Host.activeScene) };
        }
    }
}
