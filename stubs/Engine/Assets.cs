// Engine stand-in (UnityEngine, UnityEngine.Networking): WWW and UnityWebRequest with real HTTP, the setting
// that points the servers named in the code at the server stand-in, AssetBundle in the stand-in's plain text
// format, JsonUtility, PlayerPrefs in the data folder, Application, Screen, Texture2D (real PNG/JPG), Sprite.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
}

namespace UnityEngine.Networking
{
}
