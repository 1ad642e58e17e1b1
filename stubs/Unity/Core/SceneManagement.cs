// Stand-in for the Unity engine (UnityEngine.SceneManagement): the one scene the host builds; LoadScene starts it
// afresh (destroys the objects not kept by DontDestroyOnLoad) and raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName;
        internal int index;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return sceneName != null; }
        public GameObject[] GetRootGameObjects() { return System.Linq.Enumerable.ToArray(Engine.Roots); }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { sceneName = "Main", index = 0 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene("Scene" + sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Engine.Roots)
                    if (!g.dontDestroyOnLoad) Object.Destroy(g);
                active = new Scene { sceneName = sceneName, index = active.index };
            }
            sceneLoaded?.Invoke(active, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
