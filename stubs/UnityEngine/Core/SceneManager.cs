// Stand-in for UnityEngine.SceneManagement: scenes are build actions registered by the host, loaded at the end of the frame.
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(int index, string name) { buildIndex = index; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(Scene s) { if (sceneLoaded != null) sceneLoaded(s, LoadSceneMode.Single); }
        internal static void ClearHandlers() { sceneLoaded = null; }

        /// <summary>
        /// Invalid until a scene loads, unlike Unity, which always has an active scene.
        /// </summary>
        public static Scene GetActiveScene() { return Engine.s_ActiveScene; }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(Engine.FindScene(sceneBuildIndex, null), null); }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(Engine.FindScene(-1, sceneName), null); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(Engine.FindScene(sceneBuildIndex, null), op);
            return op;
        }
    }
}
