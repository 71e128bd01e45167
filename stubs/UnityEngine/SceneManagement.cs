// Stand-in for Unity's API: asynchronous scene loads; the scenes themselves are built by the host's builders.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal bool done;
        internal float progressValue;

        public bool allowSceneActivation { get; set; } = true;

        public float progress { get { return progressValue; } }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>0 is a single load (Unity's Single, which the game never names).</summary>
    public enum LoadSceneMode
    {
        Additive = 1,
    }

    internal sealed class LoadOperation : AsyncOperation
    {
        internal int sceneIndex;
        internal bool additive;
        internal int framesWaited;
    }

    public static class SceneManager
    {
        /// <summary>Progress reaches 0.9 after a frame; the scene activates at the end of a frame once allowed.</summary>
        public static AsyncOperation LoadSceneAsync(int in_sceneBuildIndex, LoadSceneMode in_mode)
        {
            var op = new LoadOperation { sceneIndex = in_sceneBuildIndex, additive = in_mode == LoadSceneMode.Additive };
            Engine.loads.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int in_sceneBuildIndex) { return LoadSceneAsync(in_sceneBuildIndex, (LoadSceneMode)0); }
    }
}
