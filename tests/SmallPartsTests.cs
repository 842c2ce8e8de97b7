/*
 * Checks small parts of the Main scene: the canvas scaler's match chosen by screen aspect, the log
 * output of the LitJson test and TestDemo, the volumetric-lines FOV global and line-width scale,
 * normal reversal on a placed effect, the demo GUI explosions, WorldToUI in both managers, and the
 * Android activity listener. Most tests only load Main. Place is the shared path for the tests
 * that need a placed effect: the first tap loads the effect's bundle, the caller may then change
 * the loaded prefab, and the second tap instantiates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VolumetricLines.Utils;
using Xunit;
using Engine = UnityEngine.Engine;

public class SmallPartsTests : PlayerTest
{
    /// <summary>Loads the Main scene (no log-in needed here) and returns what it logs while it starts.</summary>
    static List<string> LoadMain(string commands = "wait 0.1") =>
        Logged(() => { Engine.LoadScene("Main"); Run(commands); });

    [Theory]
    [InlineData("1080x1920", 0)]
    [InlineData("1920x1080", 1)]
    public void ScreenAdaptationMatchesByAspect(string screen, float match)
    {
        // AR_SCREEN gives the screen as width x height. It is cleared in finally so later tests
        // get the default size; portrait expects a match of 0, landscape 1.
        Environment.SetEnvironmentVariable("AR_SCREEN", screen);
        try { LoadMain(); }
        finally { Environment.SetEnvironmentVariable("AR_SCREEN", null); }
        Assert.Equal(match, Obj("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    [Fact]
    public void LitJsonTestPrintsHeroes()
    {
        var log = LoadMain();
        // Starting at the first "TiGa", the next four log lines must be each hero's name followed
        // by its number.
        int at = log.IndexOf("TiGa");
        Assert.Equal(new[] { "TiGa", "90", "BatMan", "80" }, log.GetRange(at, 4));
    }

    [Fact]
    public void TestDemoNamesCellsAndFindsByName()
    {
        // Each line of the verbatim string is one command: two searches by name, then a click on
        // the second cell.
        var log = LoadMain(@"wait 0.1
type SmallParts/TestDemo/textInput name1
type SmallParts/TestDemo/textInput nobody
click SmallParts/TestDemo/ImageCell2");
        Assert.Contains("你查找的图片名：name1--点赞数：11--收藏数：21", log);
        Assert.Contains("没有：nobody 这张图的信息", log);
        Assert.Contains("图片名：name2--点赞数：12--收藏数：22-被点击的按钮名称：ImageCell2", log);
    }

    [Fact]
    public void FovGlobalIsSetBeforeEachCull()
    {
        LoadMain();
        var cam = UnityEngine.Object.FindObjectOfType<VolumetricLines.SetFovGlobalShaderVariable>().GetComponent<Camera>();
        Assert.True(Shader.IsKeywordEnabled("FOV_SCALING_ON"));
        cam.fieldOfView = 45;
        // One short frame is enough, because the global is written before each cull rather than
        // only at startup.
        Run("wait 0.02");
        Assert.Equal(45, Shader.GetGlobalFloat("_CAMERA_FOV"));
    }

    [Fact]
    public void LineWidthScaleIsTheMeanOfTheLossyScale()
    {
        var parent = new GameObject("p");
        parent.transform.localScale = new Vector3(2, 2, 2);
        var child = new GameObject("c");
        child.transform.SetParent(parent.transform, false);
        child.transform.localScale = new Vector3(0.5f, 1, 1.5f);
        // The lossy scale is 2 × (0.5, 1, 1.5) = (1, 2, 3), whose mean is 6 / 3 = 2, checked to
        // four decimals.
        Assert.Equal(2, child.transform.GetGlobalUniformScaleForLineWidth(), 4);
    }

    /// <summary>Logs in and places effect ID of the home list (MainScreen's ids): the first tap loads its bundle,
    /// then prepare gets the loaded prefab, then the second tap places it.</summary>
    static void Place(int id, Action<GameObject> prepare = null)
    {
        LogIn(NewPhone());
        Run("wait 1.5");
        // HomeList children start at index 0, so id 1 clicks the first child.
        EventSystem.Click(Obj("Canvas/MainUI/HomePage/HomeList/Content").transform.GetChild(id - 1).gameObject);
        Run("wait 0.1\nclick Canvas/MainUI/EffDetailPage/Btn_StartMake\ntap 540 900\nwait 0.5");
        // effGoAb is read after the first tap's wait, once the bundle has loaded; prepare is
        // optional.
        prepare?.Invoke(Obj("GO").GetComponent<MainScreen>().effGoAb);
        Run("tap 540 900\nwait 0.1");
    }

    [Fact]
    public void ReverseNormalsFlipsNormalsAndWindingOfItsOwnCopy()
    {
        // A quad whose normals all face back, wound as triangles (0,1,2) and (0,2,3).
        var quad = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.one, Vector3.right }, normals = new[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back } };
        quad.SetTriangles(new[] { 0, 1, 2, 0, 2, 3 }, 0);
        Place(5, prefab => prefab.GetComponent<MeshFilter>().sharedMesh = quad);
        var placed = Obj("solarsystem(Clone)");
        var mesh = placed.GetComponent<MeshFilter>().sharedMesh;
        Assert.All(mesh.normals, n => Assert.Equal(Vector3.forward, n));
        // Each triangle has its first two indices swapped: (0,1,2) becomes (1,0,2) and (0,2,3)
        // becomes (2,0,3).
        Assert.Equal(new[] { 1, 0, 2, 2, 0, 3 }, mesh.GetTriangles(0));
        Assert.Same(mesh, placed.GetComponent<MeshCollider>().sharedMesh);
        // The quad set on the prefab keeps its back normals, so the flip happened on a copy, which
        // the collider also uses.
        Assert.Equal(Vector3.back, quad.normals[0]);
    }

    [Fact]
    public void DemoGuiButtonsSpawnTheirExplosions()
    {
        Place(35);
        Run("gui Explosion1\ngui Explosion2");
        Assert.Equal(new Vector3(0, 2, 0), Obj("Explosion1(Clone)").transform.position);
        Assert.Equal(new Vector3(0, 2, 0), Obj("Explosion2(Clone)").transform.position);
    }

    [Fact]
    public void WorldToUiMapsThroughTheReferenceResolution()
    {
        var cam = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
        // The world point at the right edge of the screen, halfway up, 10 units in front of the
        // camera.
        var right = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 10));
        foreach (var map in new Func<Camera, Vector3, Vector3>[] { CoinMannger.WorldToUI, FuCardMannger.WorldToUI })
        {
            Assert.Equal(Vector3.zero, map(cam, new Vector3(0, 0, 10)));
            // The screen centre maps to the origin and the right edge to x = 400, so both managers
            // give centred UI coordinates with a half-width of 400.
            Assert.Equal(400, map(cam, right).x, 2);
        }
    }

    [Fact]
    public void UniActivityListenerHandsTheResultToItsDelegate()
    {
        var data = new AndroidJavaObject("android.content.Intent");
        (int, int, AndroidJavaObject) got = default;
        var listener = new UniActivityListener { onActivityResultListener = (r, c, d) => got = (r, c, d) };
        // Calls the method by name with the arguments a Java-side result would carry: request
        // code, result code and intent.
        listener.Invoke("onActivityResult", new object[] { 7, -1, data });
        Assert.Equal((7, -1, data), got);
    }
}
