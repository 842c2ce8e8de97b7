/*
 * Checks the AR page's capture features: shutter photos, the timed screenshot, video recording
 * from the held slider and from the button, the My photos grid, full-screen view and sharing.
 * Tests load Main directly, skipping log-in, and reach the AR page through the bottom bar. Results
 * outside the UI are read from AndroidJavaObject, ScreenshotManager and ShareREC; their counts are
 * taken before an action, so only that action's own entries are checked. GameCon keeps the saved
 * photo paths, and the My photos grid is built from them.
 */
using System.IO;
using System.Linq;
using cn.sharerec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityEngine.Engine;

public class PhotoTests : PlayerTest
{
    const string AR = "Canvas/MainUI/ARPage/CameraPage/", Me = "Canvas/MainUI/MePage/";
    /// <summary>
    /// GameCon holds picAddreess, the saved photo paths in shot order.
    /// </summary>
    static GameCon Con => Obj("GO").GetComponent<GameCon>();
    static Slider Slider => Obj(AR + "RecordSlider").GetComponent<Slider>();

    /// <summary>The Main scene (no log-in needed here), on the AR page.</summary>
    static void OnArPage() { Engine.LoadScene("Main"); Run("wait 1.5\nclick Canvas/MainUI/Bottom_Title/Btn_AR"); }

    /// <summary>Takes photos on the AR page, then opens My photos from the me page.</summary>
    static void MyPhotos(int shots)
    {
        // Return from AR lands on the detail page, which needs its own Return before the Me tab is
        // reachable.
        OnArPage();
        for (int i = 0; i < shots; i++) Run($"click {AR}CameraBtn\nwait 0.2");
        Run($@"click Canvas/MainUI/ARPage/Btn_Return
click Canvas/MainUI/EffDetailPage/Btn_Return
click Canvas/MainUI/Bottom_Title/Btn_Me
click {Me}MeCenter/Btn_MyPhotoes
wait 0.5");
    }

    [Fact]
    public void ShutterSavesAScreenSizedJpgInTheDataFolderAndTheAlbumEachOnce()
    {
        OnArPage();
        // Counts scanMedia calls made through the Android bridge, so three shots can be shown to
        // add exactly three.
        static int Scans() => AndroidJavaObject.Calls.Count(c => c.Contains(".scanMedia("));
        int scans = Scans();
        // Three clicks before any wait still give three distinct files, and each is scanned once.
        Run($"click {AR}CameraBtn\nclick {AR}CameraBtn\nclick {AR}CameraBtn\nwait 0.2");
        var audio = Obj("GO").GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.clip.name == "Camera_Clip");
        Run("wait 1");
        Assert.Equal(3, Con.picAddreess.Distinct().Count());
        Assert.All(Con.picAddreess, p => Assert.Contains(p, AndroidJavaObject.Scanned));
        Assert.Equal(scans + 3, Scans());
        string pic = Con.picAddreess[0];
        // A photo is saved directly inside the persistent data folder, not in a subfolder.
        Assert.Equal(Application.persistentDataPath, Path.GetDirectoryName(pic));
        byte[] jpg = File.ReadAllBytes(pic);
        // FF D8 is the JPEG start-of-image marker.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
        // LoadImage resizes the texture to the decoded image, so its size is the size of the saved
        // picture.
        var t = new Texture2D(0, 0);
        t.LoadImage(jpg);
        Assert.Equal((Screen.width, Screen.height), (t.width, t.height));
    }

    [Fact]
    public void ModesSwapShutterAndSliderAndPhotoModeClearsTheSlider()
    {
        OnArPage();
        Run($"click {AR}Btn_Record");
        Assert.False(Obj(AR + "CameraBtn").activeSelf);
        Assert.True(Slider.gameObject.activeSelf);
        Assert.Equal("<color=#FD0000FF>AR录像</color>", TextOf(AR + "Btn_Record/Text"));
        // Holding the slider for a second and then switching to photo mode must reset it to zero;
        // the save notice shows about two seconds later.
        Run($"press {AR}RecordSlider\nwait 1\nclick {AR}Btn_Camera");
        Assert.True(Obj(AR + "CameraBtn").activeSelf);
        Assert.False(Slider.gameObject.activeSelf);
        Assert.Equal("<color=#FD0000FF>AR拍照</color>", TextOf(AR + "Btn_Camera/Text"));
        Assert.Equal(0, Slider.value);
        Run("wait 2.1");
        Assert.True(Obj("Canvas/MainUI/ARPage/Img_SavePic").activeSelf);
    }

    [Fact]
    public void TimedPhotoCountsDownHidesTheUiSavesAndShowsItAgain()
    {
        OnArPage();
        int saved = ScreenshotManager.Saved.Count;
        const string count = "Canvas/MainUI/ARPage/Im_A_Fc/Tx_A_Ct";
        // The waits land at 0.3, 0.8 and 1.4 seconds, one inside each count, and at 2.6 seconds,
        // after the save.
        Run($"click {AR}Btn_Screenshot\nwait 0.3");
        Assert.Equal("3", TextOf(count));
        Assert.False(Obj("Canvas/MainUI/ARPage/CameraPage").activeSelf);
        Run("wait 0.5");
        Assert.Equal("2", TextOf(count));
        Run("wait 0.6");
        Assert.Equal("1", TextOf(count));
        Run("wait 1.2");
        Assert.False(Obj("Canvas/MainUI/ARPage/Im_A_Fc").activeSelf);
        Assert.True(Obj("Canvas/MainUI/ARPage/CameraPage").activeSelf);
        Assert.Equal(saved + 1, ScreenshotManager.Saved.Count);
        Assert.StartsWith(Application.persistentDataPath, ScreenshotManager.Saved.Last());
        Assert.True(File.Exists(ScreenshotManager.Saved.Last()));
    }

    [Fact]
    public void MyPhotosShowEachPhotoFullScreenAndShareIt()
    {
        MyPhotos(2);
        Run($"click {Me}MyPhotoes/Btn_Return\nclick {Me}MeCenter/Btn_MyPhotoes\nwait 0.5");
        var grid = Obj(Me + "MyPhotoes/PicEditGridConnent").transform;
        Assert.Equal(2, grid.childCount);
        Assert.All(grid.Cast<Transform>(), b => Assert.Equal(Screen.width, b.GetComponent<Image>().sprite.texture.width));
        // Two photos keep the base grid size of 350 by 600; the theory below shows when the grid
        // grows.
        Assert.Equal(new Vector2(350, 600), ((RectTransform)grid).sizeDelta);
        string pic = Con.picAddreess[1];
        // The picture opened is the one at picAddreess[1]; clicking it in full screen opens the
        // share prompt and hides the bottom bar, and the 0.7-second wait lets the image load.
        Run($"click {Me}MyPhotoes/PicEditGridConnent/PicBtn(Clone)#2\nwait 0.1\nclick {Me}fullScreenBtn\nwait 0.7");
        Assert.NotNull(Obj(Me + "fullScreenBtn").GetComponent<Image>().sprite);
        Assert.False(Obj("Canvas/MainUI/Bottom_Title").activeSelf);
        Assert.True(Obj(Me + "RemindTxtP").activeSelf);
        int started = AndroidJavaObject.Started.Count;
        Run($"click {Me}RemindTxtP/Btn_Yes\nwait 1.5");
        // Yes starts exactly one activity: a chooser wrapping a SEND intent whose stream is the
        // picture's file URI.
        var chooser = Assert.Single(AndroidJavaObject.Started.Skip(started));
        var intent = (AndroidJavaObject)chooser.Extras["android.intent.extra.INTENT"];
        Assert.Equal("android.intent.action.SEND", intent.Action);
        Assert.Equal("file://" + pic, intent.Extras["android.intent.extra.STREAM"].ToString());
        Run($"click {Me}fullScreenBtn");
        Assert.False(Obj(Me + "fullScreenBtn").activeSelf);
        Assert.True(Obj("Canvas/MainUI/Bottom_Title").activeSelf);
    }

    [Fact]
    public void CancelClosesThePromptThenTheNextClickClosesThePictureAndSharingAgainWorks()
    {
        MyPhotos(1);
        int started = AndroidJavaObject.Started.Count;
        Run($"click {Me}MyPhotoes/PicEditGridConnent/PicBtn(Clone)\nclick {Me}fullScreenBtn\nwait 0.7\nclick {Me}RemindTxtP/Btn_Yes\nwait 1.5\nclick {Me}fullScreenBtn");
        // No closes only the prompt; the picture stays until the next click on it.
        Run($"click {Me}MyPhotoes/PicEditGridConnent/PicBtn(Clone)\nclick {Me}fullScreenBtn\nwait 0.7\nclick {Me}RemindTxtP/Btn_No");
        Assert.False(Obj(Me + "RemindTxtP").activeSelf);
        Run($"click {Me}fullScreenBtn");
        Assert.False(Obj(Me + "fullScreenBtn").activeSelf);
        Run($"click {Me}MyPhotoes/PicEditGridConnent/PicBtn(Clone)\nclick {Me}fullScreenBtn\nwait 0.7\nclick {Me}RemindTxtP/Btn_Yes\nwait 1.5");
        // Two shares were started, by the first and the last round; the cancelled round started
        // none.
        Assert.Equal(started + 2, AndroidJavaObject.Started.Count);
    }

    [Theory]
    [InlineData(5, 600)]
    [InlineData(7, 900)]
    [InlineData(9, 900)]
    public void PhotoGridGrowsARowOf300PerThreePhotosPastSix(int photos, float height)
    {
        OnArPage();
        // Paths are added directly, so no shots are taken, and ClickMyPhotoes builds one button
        // per path; heights show that up to six photos keep 600 and seven to nine add one 300 row,
        // giving 900.
        Con.picAddreess.AddRange(Enumerable.Repeat("none.jpg", photos));
        Run("send GO ClickMyPhotoes");
        Assert.Equal(photos, Obj(Me + "MyPhotoes/PicEditGridConnent").transform.childCount);
        Assert.Equal(height, ((RectTransform)Obj(Me + "MyPhotoes/PicEditGridConnent").transform).sizeDelta.y);
    }

    [Fact]
    public void HoldingTheSliderRecordsUntilFullThenTheSavedNoticeShows()
    {
        OnArPage();
        int videos = ShareREC.Videos.Count;
        // Pressing the slider starts recording and fills it: about halfway at five seconds, then
        // it stops by itself when full, giving one video of 10 to 11.5 seconds.
        Run($"click {AR}Btn_Record\npress {AR}RecordSlider\nwait 5");
        Assert.True(ShareREC.IsRecording);
        Assert.InRange(Slider.value, 0.3f, 0.6f);
        Run("wait 6.5");
        Assert.Equal(0, Slider.value);
        Assert.False(ShareREC.IsRecording);
        Assert.InRange(ShareREC.Videos.Skip(videos).Single(), 10, 11.5f);
        Run("wait 2");
        Assert.True(Obj("Canvas/MainUI/ARPage/Img_SavePic").activeSelf);
    }

    [Fact]
    public void RecordButtonStartsAndStopsWithItsIconsThenSharesWithItsText()
    {
        OnArPage();
        var icon = Obj(AR + "btnObj").GetComponent<Image>();
        // btnObj toggles recording and its icon; stopping opens RemindGO, where Yes shares the
        // latest video with a fixed text and No shares nothing.
        Run($"click {AR}btnObj\nwait 3");
        Assert.True(ShareREC.IsRecording);
        Assert.Equal("back", icon.sprite.name);
        Run($"click {AR}btnObj");
        Assert.False(ShareREC.IsRecording);
        Assert.Equal("expan", icon.sprite.name);
        Assert.True(Obj("Canvas/MainUI/ARPage/RemindGO").activeSelf);
        Run("click Canvas/MainUI/ARPage/RemindGO/Btn_Yes");
        Assert.False(Obj("Canvas/MainUI/ARPage/RemindGO").activeSelf);
        Assert.Equal($"video {ShareREC.Videos.Count}: Alex分享：-------", ShareREC.Shared.Last());
        int shared = ShareREC.Shared.Count;
        Run($"click {AR}btnObj\nclick {AR}btnObj\nclick Canvas/MainUI/ARPage/RemindGO/Btn_No");
        Assert.False(Obj("Canvas/MainUI/ARPage/RemindGO").activeSelf);
        Assert.Equal(shared, ShareREC.Shared.Count);
    }
}
