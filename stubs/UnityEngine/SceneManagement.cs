// Stand-in for UnityEngine.SceneManagement (the Unity engine is not on this machine). Scenes are
// not files here: the Player builds each scene's root objects through StandInEngine.SceneBuilder.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;

        public string name
        {
            get { return sceneName; }
        }
    }

    public static class SceneManager
    {
        internal static string activeName = string.Empty;

        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.sceneName = activeName;
            return scene;
        }

        /// <summary>
        /// At the end of this frame every root object not kept by DontDestroyOnLoad is destroyed and
        /// the named scene is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            StandInEngine.pendingScene = sceneName;
        }
    }
}
