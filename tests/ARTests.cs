/*
 * AR page tests driven by the player's command scripts. ARTest adds helpers that log in, pick an
 * effect by id, and fetch or place it with screen taps. ARTests checks the page's flow. An effect
 * is fetched by a first tap and placed by a later one, so the helpers tap the centre and wait
 * briefly before any placing tap. Placed counts cloned root objects, and Capturing reads the
 * EasyAR camera device, so the tests see placement and camera state without reaching into the
 * page.
 */
using System.Linq;
using EasyAR;
using UnityEngine;
using Xunit;
using Engine = UnityEngine.Engine;

public abstract class ARTest : PlayerTest
{
    /// <summary>
    /// Overlay is the path of the AR page's prompt text. Back is a whole click command on the
    /// return button, so it can be joined into a script with newlines.
    /// </summary>
    protected const string Overlay = "Canvas/MainUI/ARPage/clickScreenImg/Text", Back = "click Canvas/MainUI/ARPage/Btn_Return";

    /// <summary>Logs in, makes effect ID; a tap downloads it.</summary>
    protected static void Make(int id)
    {
        LogIn(NewPhone());
        Run("wait 5");
        Pick(id);
        // The centre tap starts the download, and the 0.1 s wait lets it finish, so the caller's
        // next tap places the effect.
        Run("tap 540 960\nwait 0.1");
    }

    /// <summary>Back, then effect ID made, downloaded and placed by a tap at X Y.</summary>
    protected static void Next(int id, int x = 540, int y = 960)
    {
        Run(Back);
        Pick(id);
        Run($"tap 540 960\nwait 0.1\ntap {x} {y}");
    }

    /// <summary>Clicks effect ID's button on the home or detail page, then 开始制作.</summary>
    protected static void Pick(int id) => Run((Obj("Canvas/MainUI/HomePage").activeSelf ? "click Canvas/MainUI/HomePage/HomeList/Content/EffBtn_hp"
        : "click Canvas/MainUI/EffDetailPage/MuList/Content/EffBtn_mu") + $"(Clone)#{id}\nclick Canvas/MainUI/EffDetailPage/Btn_StartMake");

    /// <summary>
    /// Only root objects count, and the name must match exactly: "fire" finds "fire(Clone)" but no
    /// clone parented under another object.
    /// </summary>
    protected static GameObject[] Placed(string name) => Engine.Roots.Where(g => g.name == name + "(Clone)").ToArray();
    protected static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);
    protected static string Tap(Vector3 world) => Run($"tap {(int)Screen(world).x} {(int)Screen(world).y}");
    /// <summary>
    /// Reads the first camera device found in the scene; with none, indexing the empty array
    /// throws.
    /// </summary>
    protected static bool Capturing => ARBuilder.Instance.CameraDeviceBehaviours[0].Capturing;
}

public class ARTests : ARTest
{
    [Fact]
    public void FirstTapDownloadsWithOverlayLaterTapPlacesBackClears()
    {
        LogIn(NewPhone());
        Run("wait 5");
        Assert.False(Capturing);
        Pick(1);
        // Picking an effect starts capture and renders the camera image, with the EasyAR engine
        // left running.
        Assert.True(Capturing && Camera.main.GetComponent<ARCameraBaseBehaviour>().RenderReality && !EasyAR.Engine.Paused);
        Assert.Equal("点击屏幕生成特效！", TextOf(Overlay));
        // The first tap only downloads: progress shows but nothing is placed yet.
        Run("tap 540 960");
        Assert.Equal("正在实例化......100%", TextOf(Overlay));
        Assert.Empty(Placed("fire"));
        Run("wait 0.6");
        Assert.Equal("实例化完成，点击屏幕加入特效！", TextOf(Overlay));
        // Three seconds after the completion message the overlay is hidden and fully transparent,
        // so later taps place.
        Run("wait 3");
        Assert.False(Obj(Overlay).activeInHierarchy);
        Assert.Equal(0, Alpha(Overlay));
        Run("tap 540 1200");
        // 10 nearer than GO (the origin, 40 below the camera) on the tap's ray
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(540, 1200, 30)), Assert.Single(Placed("fire")).transform.position);
        Run("mouse 540 1200"); // a mouse alone, as on a desktop
        Assert.Equal(2, Placed("fire").Length);
        // Back removes every placed effect, stops capture and pauses the engine; after the next
        // pick the overlay shows at full opacity again.
        Run(Back + "\nwait 0.1");
        Assert.Empty(Placed("fire"));
        Assert.True(!Capturing && EasyAR.Engine.Paused);
        Pick(2);
        Run("tap 540 960");
        Assert.Equal("正在实例化......100%", TextOf(Overlay));
        Assert.Equal(1, Alpha(Overlay));
        // The AR tab after a detail page: the effect viewed is fetched once and placed.
        Run($"{Back}\nclick Canvas/MainUI/EffDetailPage/Btn_Return\nclick Canvas/MainUI/HomePage/HomeList/Content/EffBtn_hp(Clone)#4\nwait 0.2");
        Run("click Canvas/MainUI/EffDetailPage/Btn_Return\nclick Canvas/MainUI/Bottom_Title/Btn_AR\ntap 540 960\nwait 0.1\ntap 540 960");
        // Only the viewed effect is in the fetched list, and it places the same 192-brick wall as
        // id 4.
        Assert.Equal(new[] { "红砖" }, MainScreen.GetInstance.AllEffGoesName);
        Assert.Equal(192, Placed("brick").Length);
    }

    [Fact]
    public void AFailedDownloadSaysSoAndTheNextTapFetchesItAgain()
    {
        LogIn(NewPhone());
        Run("wait 5");
        Pick(1);
        // Offline runs the tap and wait with the network cut, so the download fails and the
        // overlay reports it.
        Offline(() => Run("tap 540 960\nwait 0.6"));
        Assert.Equal("网络错误,请重新点击屏幕", TextOf(Overlay));
        // Once the error has shown for 3 s, the next tap fetches again and the one after places a
        // single fire.
        Run("wait 3\ntap 540 960\nwait 0.1\ntap 540 1200");
        Assert.Single(Placed("fire"));
    }

    [Fact]
    public void EachOfThe36IdsPlacesItsEffect()
    {
        Make(1);
        Run(Back);
        for (int id = 1; id <= 36; id++)
        {
            Pick(id);
            Run("tap 540 960\nwait 0.1\ntap 540 960\nwait 1.2");
            // The root name comes from the file name at the end of MainScreen's url: a url ending
            // in "/fire.x" splits to "fire".
            Assert.NotEmpty(Placed(MainScreen.GetInstance.url.Split('/').Last().Split('.')[0]));
            Run(Back);
        }
        // After the last Back nothing of id 36's effect is left among the roots.
        Assert.DoesNotContain(Engine.Roots, g => g.name == "stormcoming(Clone)");
    }

    [Fact]
    public void SingleEffectsArePlacedOnceUntilBack()
    {
        Make(3);
        Run("tap 540 960\ntap 300 500\ntap 700 1500");
        // Further taps on a single effect add no second copy; after Back and Next the new one is
        // again the only one.
        Assert.Single(Placed("carrier"));
        Next(3);
        Assert.Single(Placed("carrier"));
    }

    [Fact]
    public void BrickWallThenABulletPerTapThatHitsSomething()
    {
        Make(4);
        Run("tap 540 960");
        Assert.Equal(192, Placed("brick").Length);
        var plane = Obj("Ball_Plane");
        Assert.True(plane.activeSelf && plane.transform.position == new Vector3(0, -12, 48));
        var audio = Obj("GO").GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.loop && audio.clip.name == "BruceLi");
        // Of these two taps only one yields a bullet, with a positive z velocity.
        Run("tap 540 1700\ntap 540 100");
        Assert.True(Assert.Single(Placed("prefabBullet")).GetComponent<Rigidbody>().velocity.z > 0);
        Run("wait 3");
        Assert.Empty(Placed("brick"));
        Run(Back + "\nwait 0.1");
        Assert.True(Placed("prefabBullet").Length == 0 && !plane.activeSelf && audio.clip == null);
    }

    [Fact]
    public void SwordsFlyWithOneSoundMissileAimsAtATargetAtTheTapAllGoIn5s()
    {
        Make(11);
        Run("tap 540 960\nwait 1");
        var swords = Placed("sword");
        // After 1 s there are 54 swords, only one with its AudioSource enabled, all below z 10; 4
        // s later all are gone.
        Assert.Equal(54, swords.Length);
        Assert.Single(swords, s => s.GetComponent<AudioSource>().enabled);
        Assert.All(swords, s => Assert.True(s.transform.position.z < 10));
        Run("wait 4");
        Assert.Empty(Placed("sword"));
        Next(12);
        var missile = Placed("trackmissiles")[0];
        var target = missile.GetComponent<EffectSettings>().Target;
        // The missile's target sits on the centre tap's ray at depth 22 from the camera.
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(540, 960, 22)), target.transform.position);
        Run("wait 5");
        Assert.True(target == null && missile == null);
    }

    [Theory]
    [InlineData(24, "shotplate")]
    [InlineData(27, "helicopter")]
    public void TargetsComeInTwosAfterRandomDelays(int id, string name)
    {
        Make(id);
        Run("tap 540 960");
        // Nothing appears at once; both targets are there within 2 s, whatever their random
        // delays.
        Assert.Empty(Placed(name));
        Run("wait 2");
        Assert.Equal(2, Placed(name).Length);
    }
}
