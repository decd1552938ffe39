// Stand-in for UnityEngine.SceneManagement: the load happens at the end of the frame, with the
// builder that the start gave to Engine.Reset.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
