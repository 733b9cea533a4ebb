// Stand-in for UnityEngine.SceneManagement: there are no scene files, so a load is an operation
// whose progress stops at 0.9 until allowSceneActivation is true; on a later frame the old scene's
// objects (not DontDestroyOnLoad) go and sceneLoaded is raised with the new scene's name.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneLoad : AsyncOperation
    {
        internal string sceneName;
    }

    public static class SceneManager
    {
        public static System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new SceneLoad { sceneName = sceneName };
            Player.loads.Add(op);
            return op;
        }

        internal static void Step()
        {
            foreach (var op in Player.loads.ToList())
            {
                if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                Player.loads.Remove(op);
                Player.UnloadScene();
                op.progress = 1;
                op.isDone = true;
                sceneLoaded?.Invoke(new Scene { name = op.sceneName }, LoadSceneMode.Single);
            }
        }
    }
}
