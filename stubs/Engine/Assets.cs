// Engine stand-in (UnityEngine, UnityEngine.Networking): WWW and UnityWebRequest with real HTTP, the setting
// that points the servers named in the code at the server stand-in, AssetBundle in the stand-in's plain text
// format, JsonUtility, PlayerPrefs in the data folder, Application, Screen, Texture2D (real PNG/JPG), Sprite.
// Settings (environment variables): AR_SERVER the server stand-in (default http://127.0.0.1:5080), AR_DATA the
// data folder (default ./data), AR_SCREEN the screen size "WxH" (default 1080x1920).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace UnityEngine
{
    /// <summary>
    /// One GET, started at once: http(s) to a host that the code names goes to AR_SERVER (path and query kept),
    /// file:// reads a file, any other address fails at once with a network error and sends nothing.
    /// The answer arrives on the frame after the request: from then on, asking waits for it.
    /// </summary>
    internal class Download
    {
        static readonly HttpClient client = new HttpClient();
        static readonly string[] hosts = { "203.0.113.10:8080", "192.168.1.9", "www.redpacket-service.example", "api.redpacket.example", "cdn.example", "assets.example" };
        readonly int frame = Engine.Frame;
        readonly Task<(byte[] bytes, string error)> task;

        public Download(string url)
        {
            var m = Regex.Match(url, @"^https?://([^/?#]+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (url.StartsWith("file://")) task = Task.Run(() => Read(url.Substring(7)));
            else if (m.Success && hosts.Contains(m.Groups[1].Value.ToLowerInvariant()))
            {
                string server = Environment.GetEnvironmentVariable("AR_SERVER") ?? "http://127.0.0.1:5080";
                // Spaces and other bytes outside printable ASCII are escaped (Uri would drop a trailing space).
                string rest = Regex.Replace(m.Groups[2].Value, @"[^\x21-\x7E]+", c => string.Concat(Encoding.UTF8.GetBytes(c.Value).Select(b => $"%{b:X2}")));
                task = Task.Run(() => Get(server.TrimEnd('/') + rest));
            }
            else task = Task.FromResult((new byte[0], "Cannot resolve destination host"));
        }

        static (byte[], string) Read(string path)
        {
            try { return (File.ReadAllBytes(path), null); }
            catch (Exception e) { return (new byte[0], e.Message); }
        }

        static async Task<(byte[], string)> Get(string url)
        {
            try
            {
                using var r = await client.GetAsync(new Uri(url));
                return (await r.Content.ReadAsByteArrayAsync(), r.IsSuccessStatusCode ? null : $"{(int)r.StatusCode} {r.ReasonPhrase}");
            }
            catch (Exception e) { return (new byte[0], e.Message); }
        }

        public bool Arrived
        {
            get
            {
                if (Engine.Frame == frame) return false;
                task.Wait();
                return true;
            }
        }
        public byte[] Bytes => task.Result.bytes;
        public string Error => task.Result.error;
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Download download;
        public WWW(string url) { download = new Download(url); }
        public override bool keepWaiting => !download.Arrived;
        public bool isDone => download.Arrived;
        public string error => download.Error;
        public string text => Encoding.UTF8.GetString(download.Bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(0, 0);
                t.LoadImage(download.Bytes);
                return t;
            }
        }
        public void LoadImageIntoTexture(Texture2D t) => t.LoadImage(download.Bytes);
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(a => a.name == name);
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var a in assets) Engine.DestroyNow(a);
        }

        /// <summary>
        /// Reads the stand-in's bundle format (Unity's own can't be read): UTF-8 JSON describing blank placeholder prefabs.
        ///   {"prefabs":[{"name":"fire","tag":"Untagged","active":true,"position":[0,0,0],"euler":[0,0,0],"scale":[1,1,1],
        ///     "components":[{"type":"AudioSource","fields":{"loop":true,"clip":"fire:3.5"}}],
        ///     "children":[ ...objects of the same shape... ]}]}
        /// Only "name" is required. A component type is found by name (or full name) in every loaded assembly.
        /// Field values go to fields or settable properties (private ones too): numbers, bools, strings; enums by name;
        /// structs of floats (Vector2/3/4, Color, Quaternion, Rect) as arrays [x,y,z]; arrays and List&lt;T&gt; as arrays;
        /// other classes as objects of fields. "@NAME" is the object named NAME in the same prefab tree, given as
        /// GameObject, Transform or its component of the field's type. A plain string in a GameObject field is the prefab
        /// of that name in this bundle; in another asset field (AudioClip, AnimationClip, Sprite, Material...) it makes
        /// a blank asset of that name ("name:seconds" sets the asset's length: an AudioClip's).
        /// Prefab roots are made assets before their components are added, so nothing in a bundle ever wakes.
        /// </summary>
        internal static AssetBundle Load(byte[] bytes)
        {
            var bundle = new AssetBundle();
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
            var made = new List<(GameObject g, JsonElement e)>();
            void Build(JsonElement e, Transform parent)
            {
                var g = new GameObject(e.GetProperty("name").GetString());
                if (parent == null) bundle.assets.Add(Engine.MakeAsset(g)); else g.transform.SetParent(parent, false);
                if (e.TryGetProperty("tag", out var v)) g.tag = v.GetString();
                if (e.TryGetProperty("position", out v)) g.transform.localPosition = (Vector3)bundle.Value(v, typeof(Vector3), null);
                if (e.TryGetProperty("euler", out v)) g.transform.localEulerAngles = (Vector3)bundle.Value(v, typeof(Vector3), null);
                if (e.TryGetProperty("scale", out v)) g.transform.localScale = (Vector3)bundle.Value(v, typeof(Vector3), null);
                if (e.TryGetProperty("active", out v)) g.SetActive(v.GetBoolean());
                made.Add((g, e));
                if (e.TryGetProperty("children", out v)) foreach (var c in v.EnumerateArray()) Build(c, g.transform);
            }
            foreach (var p in JsonDocument.Parse(bytes).RootElement.GetProperty("prefabs").EnumerateArray()) Build(p, null);
            var filled = new List<(Component c, JsonElement fields)>();
            foreach (var (g, e) in made)
                if (e.TryGetProperty("components", out var cs))
                    foreach (var c in cs.EnumerateArray())
                    {
                        string type = c.GetProperty("type").GetString();
                        var comp = g.AddComponent(types.First(t => t.Name == type || t.FullName == type));
                        if (c.TryGetProperty("fields", out var f)) filled.Add((comp, f));
                    }
            foreach (var (c, fields) in filled)
                foreach (var f in fields.EnumerateObject()) bundle.Set(c, f.Name, f.Value, c.transform.root);
            return bundle;
        }

        void Set(object target, string name, JsonElement v, Transform root)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetField(name, all) is FieldInfo f) { f.SetValue(target, Value(v, f.FieldType, root)); return; }
                if (t.GetProperty(name, all) is PropertyInfo p && p.CanWrite) { p.SetValue(target, Value(v, p.PropertyType, root)); return; }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        object Value(JsonElement v, Type type, Transform root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.True: case JsonValueKind.False: return v.GetBoolean();
                case JsonValueKind.Number: return Convert.ChangeType(v.GetDouble(), type);
                case JsonValueKind.Object:
                    object o = Activator.CreateInstance(type, true);
                    foreach (var f in v.EnumerateObject()) Set(o, f.Name, f.Value, root);
                    return o;
                case JsonValueKind.Array when type.IsValueType:
                    object s = Activator.CreateInstance(type);
                    var fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    int i = 0;
                    foreach (var x in v.EnumerateArray()) fs[i++].SetValue(s, x.GetSingle());
                    return s;
                case JsonValueKind.Array:
                    var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var items = v.EnumerateArray().Select(x => Value(x, et, root)).ToArray();
                    var array = Array.CreateInstance(et, items.Length);
                    Array.Copy(items, array, items.Length);
                    return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            string text = v.GetString();
            if (text.StartsWith("@"))
            {
                var g = root.GetComponentsInChildren<Transform>(true).First(t => t.name == text.Substring(1)).gameObject;
                return type == typeof(GameObject) ? g : g.GetComponent(type);
            }
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(GameObject)) return assets.OfType<GameObject>().First(a => a.name == text);
            var parts = text.Split(':');
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = parts[0];
            if (parts.Length > 1) Set(asset, "length", JsonDocument.Parse(parts[1]).RootElement, root);
            assets.Add(asset);
            return asset;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder, read when first asked, written on each Set.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> prefs;
        static Dictionary<string, string> Prefs
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (f != file) prefs = File.Exists(file = f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                return prefs;
            }
        }
        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("AR_DATA") ?? "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string version => "1.0.0";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor => false;
        /// <summary>Set by Quit; the player stops when it sees it.</summary>
        public static bool QuitRequested;
        public static void Quit() => QuitRequested = true;
    }

    public static class Screen
    {
        static int Size(int i) => int.Parse((Environment.GetEnvironmentVariable("AR_SCREEN") ?? "1080x1920").Split('x')[i]);
        public static int width => Size(0);
        public static int height => Size(1);
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }

    /// <summary>Pixels as RGBA bytes, rows from the top.</summary>
    public class Texture2D : Texture
    {
        byte[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = new byte[width * height * 4];
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        public bool LoadImage(byte[] data)
        {
            var image = ImageResult.FromMemory(data, ReadComponents.RedGreenBlueAlpha);
            width = image.Width; height = image.Height; pixels = image.Data;
            return true;
        }

        /// <summary>Reads from the screen, which is blank: the area becomes opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    Array.Copy(new byte[] { 0, 0, 0, 255 }, 0, pixels, (y * width + x) * 4, 4);
        }
        public void Apply() { }

        public byte[] EncodeToPNG() => Encode((w, s) => w.WritePng(pixels, width, height, WriteComponents.RedGreenBlueAlpha, s));
        public byte[] EncodeToJPG() => Encode((w, s) => w.WriteJpg(pixels, width, height, WriteComponents.RedGreenBlueAlpha, s, 75));
        static byte[] Encode(Action<ImageWriter, Stream> write)
        {
            var s = new MemoryStream();
            write(new ImageWriter(), s);
            return s.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        internal Download download;
        public DownloadHandler downloadHandler { get; private set; }
        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest GetAssetBundle(string uri)
        {
            var r = new UnityWebRequest(uri);
            r.downloadHandler = new DownloadHandlerAssetBundle(r);
            return r;
        }
        /// <summary>Starts the request; the operation is done on the frame after.</summary>
        public AsyncOperation Send()
        {
            download = new Download(url);
            return new RequestOperation(download);
        }
        public bool isDone => download != null && download.Arrived;
        public float downloadProgress => isDone ? 1 : 0;
        public void Dispose() { }

        class RequestOperation : AsyncOperation
        {
            readonly Download download;
            public RequestOperation(Download d) { download = d; }
            public override bool isDone => download.Arrived;
        }
    }

    public class DownloadHandler { }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly UnityWebRequest request;
        AssetBundle bundle;
        internal DownloadHandlerAssetBundle(UnityWebRequest r) { request = r; }
        /// <summary>The bundle read from the answer (see AssetBundle.Load), or null when the request failed.</summary>
        public AssetBundle assetBundle => bundle ??= request.download.Error == null ? AssetBundle.Load(request.download.Bytes) : null;
    }
}
