// Engine stand-in (UnityEngine): Input, set by the player (mouse, touch 0, keys, axes and buttons).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), downNow = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseHeld, mouseDown, mouseUp;
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Touch GetTouch(int i) => touchList[i];
        public static int touchCount => touchList.Count;
        /// <summary>
        /// Only button 0 is tracked in this stub, so any other button always gives false, unlike
        /// Unity, which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
        public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
        public static bool GetKey(KeyCode k) => held.Contains(k.ToString());
        public static bool GetKey(string k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => downNow.Contains(k.ToString());
        public static bool GetKeyDown(string k) => downNow.Contains(k);
        public static bool GetButtonDown(string b) => downNow.Contains(b);
        /// <summary>
        /// A name that was never held gives 0 here, whereas Unity throws for an axis that is not
        /// set up in its input settings.
        /// </summary>
        public static float GetAxis(string a) => axes.TryGetValue(a, out var v) ? v : 0;

        // ---- the player's side ----
        /// <summary>Touch 0 (unless a mouse alone clicks: touch false) and the left button go down at a screen point for this frame.</summary>
        public static void Press(Vector2 p, bool touch = true)
        {
            mousePosition = p; mouseHeld = true; mouseDown = true;
            touchList.Clear();
            if (touch) touchList.Add(new Touch { position = p, phase = TouchPhase.Began });
        }
        public static void Release(Vector2 p, bool touch = true)
        {
            mousePosition = p; mouseHeld = false; mouseUp = true;
            touchList.Clear();
            if (touch) touchList.Add(new Touch { position = p, phase = TouchPhase.Ended });
        }
        /// <summary>Holds a key, button or axis (axes take a value) until Lift.</summary>
        public static void Hold(string name, float axis = 1)
        {
            if (held.Add(name)) downNow.Add(name);
            axes[name] = axis;
        }
        public static void Lift(string name) { held.Remove(name); axes.Remove(name); }

        internal static void EndFrame()
        {
            mouseDown = false; downNow.Clear();
            if (mouseUp) { mouseUp = false; touchList.Clear(); }
            for (int i = 0; i < touchList.Count; i++) { var t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; }
        }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, Backspace, Tab,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Mouse0, Mouse1, LeftShift, LeftControl, Home, Menu
    }
}
