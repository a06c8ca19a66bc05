// Stand-in for Unity's UnityEngine.SceneManagement: scenes by name and build index, loaded by the stand-in player.
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;

        internal Scene(string name, int buildIndex, int handle)
        {
            this.name = name;
            this.buildIndex = buildIndex;
            this.handle = handle;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return Player.ActiveScene; }

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName) { Player.RequestLoad(sceneName, false); }
        public static void LoadScene(int sceneBuildIndex) { Player.RequestLoad(sceneBuildIndex, false); }

        /// <summary>Loads at the end of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.RequestLoad(sceneName, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Player.RequestLoad(sceneBuildIndex, true); }

        internal static void Loaded(Scene previous, Scene scene)
        {
            activeSceneChanged?.Invoke(previous, scene);
            // The mode is always Single here because no additive load exists, whereas Unity passes
            // Additive for scenes loaded additively.
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void ClearEvents() { sceneLoaded = null; activeSceneChanged = null; }
    }
}
