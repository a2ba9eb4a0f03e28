// Stand-in for the Unity engine (UnityEngine.SceneManagement): a load destroys every root object not
// kept by DontDestroyOnLoad at the start of the next frame (an async one at the end of its frame), then
// builds the scene that the start registered under that name (Engine.AddScene, in place of scene files).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        /// <summary>The scene switches at the end of the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestSceneAsync(sceneName); }
    }
}
