// Stand-in for Unity's scene management (UnityEngine.SceneManagement): loads a scene the host registered, at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host._pendingScene = sceneName; }
    }
}
