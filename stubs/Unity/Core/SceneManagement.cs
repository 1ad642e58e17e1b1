// Stand-in for the Unity engine (UnityEngine.SceneManagement): the one scene the host builds.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects() { return System.Linq.Enumerable.ToArray(Engine.Roots); }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
