// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are not written, so a load only
// records the requested scene, which then becomes the active one.
namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode {
        Single,
        Additive
    }

    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        static string activeScene = "";
        static AsyncOperation loading;

        public static Scene GetActiveScene() {
            return new Scene { name = activeScene };
        }

        public static void LoadScene(string sceneName) {
            loading = null;
            activeScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            loading = new AsyncOperation { sceneName = sceneName };
            return loading;
        }

        /// <summary>Once a frame: the load reaches 0.9, and finishes when activation is allowed.</summary>
        internal static void Advance() {
            if (loading == null) return;
            if (loading.progress < 0.9f) {
                loading.progress = 0.9f;
            } else if (loading.allowSceneActivation) {
                loading.progress = 1f;
                loading.isDone = true;
                activeScene = loading.sceneName;
                loading = null;
            }
        }

        internal static void Reset() {
            activeScene = "";
            loading = null;
        }
    }
}
