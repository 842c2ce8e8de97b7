// Engine stand-in (UnityEngine): camera projection, colliders as world boxes, raycasts, rigidbodies,
// trigger and collision messages, OnMouseDown from taps; Animator, Animation, AudioSource state; meshes,
// renderers and render textures; the immediate-mode GUI, shader globals. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>A plain perspective camera over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;
        public RenderTexture targetTexture;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float Tan => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        static float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(l.x / (l.z * Tan * Aspect) / 2 + 0.5f, l.y / (l.z * Tan) / 2 + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        /// <summary>A screen point at depth s.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float x = (s.x / Screen.width * 2 - 1) * Tan * Aspect * s.z, y = (s.y / Screen.height * 2 - 1) * Tan * s.z;
            return transform.position + transform.rotation * new Vector3(x, y, s.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(p, p - transform.position);
        }
        /// <summary>Draws nothing: a target texture stays blank.</summary>
        public void Render() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Hooked into the frame loop when the stand-in loads, before any scene exists.
#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Engine.FixedStep += Step; Engine.BeforeUpdate += Tap; }

        /// <summary>The nearest collider box that the ray enters ahead of its origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
            {
                var (min, max) = c.Box();
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!(near <= far) || near < 0 || near >= best) continue; // a ray along a face (NaN) misses
                best = near;
                hit = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
            }
            return hit.collider != null;
        }

        // A tap not over UI sends OnMouseDown to the object of the collider under it.
        static void Tap()
        {
            if (!Input.GetMouseButtonDown(0) || EventSystem.current.IsPointerOverGameObject() || !(Camera.main is Camera cam)) return;
            if (Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit)) Engine.Send(hit.collider.gameObject, "OnMouseDown", null, true);
        }

        // The fixed step: bodies move, then each pair of boxes that starts to overlap raises its message once.
        static void Step()
        {
            foreach (var b in Object.FindObjectsOfType<Rigidbody>()) b.Step();
            var cs = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).OrderBy(c => c.GetInstanceID()).ToArray();
            var boxes = cs.Select(c => c.Box()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    bool overlap = a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
                    if (overlap && now.Add((cs[i], cs[j])) && !touching.Contains((cs[i], cs[j]))) Enter(cs[i], cs[j]);
                }
            touching = now;
        }

        static void Enter(Collider a, Collider b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Engine.Send(a.gameObject, message, trigger ? b : new Collision(b), false);
            Engine.Send(b.gameObject, message, trigger ? a : new Collision(a), false);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    /// <summary>An axis-aligned box in world space: the shape's center and size, scaled by the object.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal virtual (Vector3 center, Vector3 size) Shape => (Vector3.zero, Vector3.one);
        internal (Vector3 min, Vector3 max) Box()
        {
            var (center, size) = Shape;
            Vector3 p = transform.TransformPoint(center), h = Vector3.Scale(size, transform.lossyScale) / 2;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            return (p - h, p + h);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3 center, Vector3 size) Shape => (center, size);
    }

    /// <summary>The box around the mesh's vertices (a unit box without a mesh).</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override (Vector3 center, Vector3 size) Shape
        {
            get
            {
                Vector3[] v = sharedMesh?.vertices;
                if (v == null || v.Length == 0) return base.Shape;
                Vector3 lo = new Vector3(v.Min(p => p.x), v.Min(p => p.y), v.Min(p => p.z)), hi = new Vector3(v.Max(p => p.x), v.Max(p => p.y), v.Max(p => p.z));
                return ((lo + hi) / 2, hi - lo);
            }
        }
    }

    public class Collision
    {
        public readonly Collider collider;
        public Collision(Collider other) { collider = other; }
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>Moves its object in the fixed step: velocity from gravity, forces and drag (mass 1, no rotation).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool useGravity = true;
        Vector3 change;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            change += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        internal void Step()
        {
            float dt = Time.fixedDeltaTime;
            velocity = (velocity + change + (useGravity ? Physics.gravity * dt : Vector3.zero)) * Mathf.Clamp01(1 - drag * dt);
            transform.position += velocity * dt;
            change = Vector3.zero;
        }
    }

    public class Renderer : Component { public bool enabled = true; }

    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0], normalArray = new Vector3[0];
        int[][] subMeshes = { new int[0] };
        internal MeshFilter owner;
        public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])normalArray.Clone(); set => normalArray = (Vector3[])value.Clone(); }
        public int subMeshCount
        {
            get => subMeshes.Length;
            set => subMeshes = Enumerable.Range(0, value).Select(i => i < subMeshes.Length ? subMeshes[i] : new int[0]).ToArray();
        }
        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();
        public void SetTriangles(int[] triangles, int submesh)
        {
            var s = (int[][])subMeshes.Clone();
            s[submesh] = (int[])triangles.Clone();
            subMeshes = s;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>This filter's own copy of the shared mesh, made at the first access.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh.owner != this) sharedMesh = sharedMesh == null ? new Mesh() : Instantiate(sharedMesh);
                sharedMesh.owner = this;
                return sharedMesh;
            }
        }
    }

    public class AudioClip : Object { public float length; }

    /// <summary>Plays a clip in game time: playing until the clip's length (at its pitch) passes, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        AudioClip playing;
        float start;
        public bool isPlaying => playing != null && (loop || Time.time < start + playing.length / pitch);
        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay) { playing = clip; start = Time.time + delay; }
        public void Stop() => playing = null;
        void OnDisable() => Stop();
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
    }

    /// <summary>The legacy player: plays one of its clips by name for the clip's length, unless it loops.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        AnimationClip playing;
        public AnimationClip clip => isPlaying ? playing : null;
        float start;
        public bool isPlaying => playing != null && (playing.isLooping || Time.time < start + playing.length);
        public bool IsPlaying(string name) => isPlaying && playing.name == name;
        public bool Play(string name)
        {
            var c = Array.Find(clips, x => x.name == name);
            if (c == null) return false;
            if (!IsPlaying(name)) start = Time.time;
            playing = c;
            return true;
        }
        public void CrossFade(string name, float fadeLength) => Play(name);
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string n) => n == name;
    }

    /// <summary>
    /// Keeps the parameters. The controller's graph isn't known, so states are named after parameters: the
    /// animator rests in restState (a bool set true becomes it); a trigger plays the state of its own name for
    /// triggerSeconds, then the animator returns to rest.
    /// </summary>
    public class Animator : Behaviour
    {
        public string restState = "Idle";
        public float triggerSeconds = 1;
        public readonly Parameters parameters = new Parameters();
        string triggered;
        float triggeredUntil;
        public string state => Time.time < triggeredUntil ? triggered : restState;

        public void SetTrigger(string name) { triggered = name; triggeredUntil = Time.time + triggerSeconds; }
        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1 : 0;
            if (value) restState = name;
        }
        public void SetFloat(string name, float value) => parameters[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);

        /// <summary>Parameter values by name (a bool is 0 or 1); each copy of the object gets its own.</summary>
        public class Parameters : Dictionary<string, float>, ICopyable
        {
            public Parameters() { }
            Parameters(Parameters p) : base(p) { }
            public object CopyWith(Func<Object, Object> remap) => new Parameters(this);
        }
    }

    /// <summary>Shader globals and keywords, kept for whoever reads them.</summary>
    public static class Shader
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        static readonly HashSet<string> keywords = new HashSet<string>();
        public static void SetGlobalFloat(string name, float value) => floats[name] = value;
        public static float GetGlobalFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    /// <summary>The immediate-mode GUI: a button is pressed when the player asked for its label this frame.</summary>
    public static class GUI
    {
        static string pressed;
        static int pressedFrame;
        public static Color color = Color.white;
        public static bool Button(Rect position, string text)
        {
            if (text != pressed || Engine.Frame != pressedFrame) return false;
            pressed = null;
            return true;
        }
        /// <summary>The player's side: the button with this label is pressed in the next frame's OnGUI.</summary>
        public static void Press(string label) { pressed = label; pressedFrame = Engine.Frame + 1; }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
