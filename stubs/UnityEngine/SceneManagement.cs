// Engine stand-in (not Unity): scenes are built by builders that the host registers with
// Engine.RegisterScene; loading one clears the objects not kept by DontDestroyOnLoad at the end of
// the frame, as Unity does, then runs the builder.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string path) { this.path = path; }
        public string path { get; }
        public static bool operator ==(Scene a, Scene b) => a.path == b.path;
        public static bool operator !=(Scene a, Scene b) => a.path != b.path;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => path?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static Scene s_Active = new Scene("");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
    }
}
