// Stand-in for Unity's scene manager (UnityEngine.SceneManagement), not the engine's own: a load
// takes effect at the end of the frame, when Engine lays out the new scene.
using System;

namespace UnityEngine.SceneManagement {

    public struct Scene {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) {
            Engine.Pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) {
            LoadScene(Array.IndexOf(Engine.Scenes, sceneName));
        }

        public static Scene GetActiveScene() {
            return new Scene { buildIndex = Engine.Active, name = Engine.Scenes[Engine.Active] };
        }
    }
}
