// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy), which needs a
// phone, written from the scripts' calls. Every call is recorded (Calls). The Java side it answers: an
// Intent keeps its action, type and extras (the setters return the intent, as in Java), Uri.parse,
// Intent.createChooser, the activity's startActivity (the intents started: Started), and the screenshot
// plugin's scanMedia, which adds an existing file to the album (Scanned, once) and says whether it exists.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();
        public static readonly List<AndroidJavaObject> Started = new List<AndroidJavaObject>();
        public static readonly List<string> Scanned = new List<string>();
        static readonly Dictionary<string, object> statics = new Dictionary<string, object>
        {
            ["android.content.Intent.ACTION_SEND"] = "android.intent.action.SEND",
            ["android.content.Intent.EXTRA_STREAM"] = "android.intent.extra.STREAM",
            ["android.content.Intent.EXTRA_TEXT"] = "android.intent.extra.TEXT",
        };

        public readonly string ClassName;
        public string Action, Type, Text;
        public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) : this(className) => Record("new", args);
        protected AndroidJavaObject(string className) { ClassName = className; }

        public void Call(string method, params object[] args) => Answer(method, args);
        public T Call<T>(string method, params object[] args) => Answer(method, args) is T t ? t : default;
        public T CallStatic<T>(string method, params object[] args) => Answer(method, args) is T t ? t : default;
        public T GetStatic<T>(string field)
        {
            Record(field, null);
            string key = ClassName + "." + field;
            if (key == "com.unity3d.player.UnityPlayer.currentActivity" && !statics.ContainsKey(key))
                statics[key] = new AndroidJavaObject("android.app.Activity");
            return (T)statics[key];
        }

        void Record(string member, object[] args) =>
            Calls.Add($"{ClassName}.{member}" + (args == null ? "" : $"({string.Join(", ", args)})"));

        object Answer(string method, object[] args)
        {
            Record(method, args);
            switch (method)
            {
                case "setAction": Action = (string)args[0]; return this;
                case "setType": Type = (string)args[0]; return this;
                case "putExtra": Extras[(string)args[0]] = args[1]; return this;
                case "parse": return new AndroidJavaObject("android.net.Uri") { Text = (string)args[0] };
                case "createChooser":
                    var chooser = new AndroidJavaObject("android.content.Intent") { Action = "android.intent.action.CHOOSER" };
                    chooser.Extras["android.intent.extra.INTENT"] = args[0];
                    chooser.Extras["android.intent.extra.TITLE"] = args[1];
                    return chooser;
                case "startActivity": // the app loses the focus to the activity and gets it back when the user returns
                    Started.Add((AndroidJavaObject)args[0]);
                    Engine.Broadcast("OnApplicationFocus", false);
                    Engine.Broadcast("OnApplicationFocus", true);
                    return null;
                case "scanMedia":
                    string path = (string)args[0];
                    if (File.Exists(path) && !Scanned.Contains(path)) Scanned.Add(path);
                    return File.Exists(path);
            }
            return null;
        }

        public override string ToString() => Text ?? $"{ClassName}{{action={Action}, type={Type}, extras={{{string.Join(", ", Extras.Select(e => e.Key + "=" + e.Value))}}}}}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Java calls the proxy's method by name, as Unity does when the interface is called.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args) =>
            GetType().GetMethod(methodName).Invoke(this, args) as AndroidJavaObject;
    }
}
