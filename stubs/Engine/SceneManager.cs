// Engine stand-in (UnityEngine.SceneManagement): scenes in build order Login 0, Main 1, Wallet 2;
// loading happens at the end of the frame (see Engine.cs).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => Array.IndexOf(SceneManager.BuildOrder, name);
    }

    public static class SceneManager
    {
        public static readonly string[] BuildOrder = { "Login", "Main", "Wallet" };
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string name) => Engine.LoadScene(name);
        public static void LoadScene(int index) => Engine.LoadScene(BuildOrder[index]);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
}
