// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): a load ends the scene's objects at the frame's end
// and raises sceneLoaded, where the host builds the new scene's objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        private readonly string sceneName;
        public Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { StandIn.RequestLoad(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return new AsyncOperation(sceneName); }

        internal static void RaiseLoaded(Scene scene) { if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single); }
    }
}

namespace UnityEngine
{
    // Loads in the background: progress stops at 0.9 until allowSceneActivation is set, then the scene loads at a frame's end.
    public class AsyncOperation : YieldInstruction
    {
        private readonly string scene;
        private readonly int startFrame = Time.frameCount;
        private bool activation = true, requested;

        internal AsyncOperation(string scene) { this.scene = scene; }

        public float progress { get { return isDone ? 1f : Time.frameCount > startFrame ? 0.9f : 0f; } }
        public bool isDone { get { return requested && SceneManagement.SceneManager.GetActiveScene().name == scene; } }
        public bool allowSceneActivation
        {
            get { return activation; }
            set { activation = value; if (value && !requested) { requested = true; StandIn.RequestLoad(scene); } }
        }
    }
}
