// Engine stand-in: plain replacement of UnityEngine.SceneManagement. A load takes effect at the end
// of the frame (World.LoadPendingScene).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            int i = World.activeScene;
            return new Scene { buildIndex = i, name = i >= 0 ? World.scenes[i].name : "" };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            World.LoadScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            World.LoadScene(World.scenes.FindIndex(s => s.name == sceneName), sceneName);
        }

        internal static void RaiseLoaded(Scene scene)
        {
            // The mode passed is always Single, unlike Unity, which passes the mode the load used.
            if (sceneLoaded != null)
                sceneLoaded(scene, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            sceneLoaded = null;
        }
    }
}
