// Stand-in for UnityEngine.SceneManagement (the engine is not here): loads build the scenes registered with EngineLoop.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public class SceneManager
    {
        /// <summary>The scene is built at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineLoop.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return EngineLoop.QueueLoad(sceneName, mode);
        }
    }
}
