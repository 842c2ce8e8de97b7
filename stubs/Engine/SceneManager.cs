// Engine stand-in (UnityEngine.SceneManagement): scenes in build order Login 0, Main 1, Wallet 2;
// loading happens at the end of the frame (see Engine.cs), then sceneLoaded fires.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => Array.IndexOf(SceneManager.BuildOrder, name);
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }

    public static class SceneManager
    {
        public static readonly string[] BuildOrder = { "Login", "Main", "Wallet" };
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string name) => Engine.LoadScene(name);
        public static void LoadScene(int index) => Engine.LoadScene(BuildOrder[index]);
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.LoadScene(name);
        public static AsyncOperation LoadSceneAsync(string name)
        {
            Engine.LoadScene(name);
            return new AsyncOperation { isDone = true };
        }
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
}
