// The Main scene: photos, video and the small parts.
using UnityEngine;
using UnityEngine.UI;
using Engine = UnityEngine.Engine;

public static partial class Scenes
{
    /// <summary>
    /// MainScene runs this last. Camera.main returns the camera tagged MainCamera, which MainAR
    /// created, and GO's UIManager already has MeCenter and Bottom_Title from MainHome.
    /// </summary>
    static void MainPhoto()
    {
        // The player runs on Linux: GameCon saves its photos in the data folder (on Android it would write
        // to /storage/emulated/0/DCIM/Camera, outside it).
        Application.platform = RuntimePlatform.LinuxPlayer;
        // Player.Find throws an ArgumentException when a name is missing, so a renamed object
        // stops the build here.
        var canvas = Player.Find("Canvas");
        var go = Player.Find("GO");
        var ui = go.GetComponent<UIManager>();
        var cam = Camera.main;
        // GameCon and GalleryScreenshot share this one shutter clip.
        var shutter = new AudioClip { name = "Camera_Clip", length = 0.5f };

        // The AR page's photo and video modes: shutter, record slider, timed photo (GalleryScreenshot).
        var ar = Player.Find("Canvas/MainUI/ARPage").transform;
        var con = B.Add<GameCon>(go, c => { c.camera = cam; c.Camera_Clip = shutter; });
        var page = B.Ui("CameraPage", ar).transform;
        // The mode buttons hand GameCon their labels; each Text is a child of its button, and the
        // page is inactive.
        con.CameraTxt = B.Btn(page, "Btn_Camera", "AR拍照", con, "CameraClick").GetComponentInChildren<Text>(true);
        con.RecordTxt = B.Btn(page, "Btn_Record", "AR录像", con, "RecordClick").GetComponentInChildren<Text>(true);
        con.CameraBtn = B.Btn(page, "CameraBtn", "拍照", con, "CaptureShot").gameObject;
        con.RecordSlider = B.Off(B.Ui("RecordSlider", page, typeof(Slider)));
        // RecordSlider starts off; OnButtonPressed reads the Slider on its own object.
        var press = B.Add<OnButtonPressed>(con.RecordSlider, p => p.mSlider = p.GetComponent<Slider>());
        press.Img_SavePic = B.Off(B.Ui("Img_SavePic", ar, typeof(Image)));
        // GoUI holds only CameraPage.
        var gallery = B.Add<GalleryScreenshot>(go, g => { g.Camera_Clip = shutter; g.GoUI = new[] { page.gameObject }; });
        B.Btn(page, "Btn_Screenshot", "定时拍照", gallery, "Screenshots");
        gallery.Im_A_Fc = B.Off(B.Ui("Im_A_Fc", ar, typeof(Image)));
        gallery.Tx_A_Ct = B.Label(gallery.Im_A_Fc.transform, "Tx_A_Ct");

        // Video (RecordVideo): start/stop with its icon, then the community prompt.
        var video = B.Add<RecordVideo>(go, v => { v.expan = new Sprite { name = "expan" }; v.back = new Sprite { name = "back" }; });
        video.btnObj = B.Btn(page, "btnObj", "", video, "RecordBtnClick").gameObject;
        // The record button starts with the expan sprite; RecordVideo keeps back as its other
        // sprite.
        video.btnObj.GetComponent<Image>().sprite = video.expan;
        video.RemindGO = B.Off(B.Ui("RemindGO", ar, typeof(Image)));
        B.Btn(video.RemindGO.transform, "Btn_Yes", "分享", video, "LoginCommunity");
        B.Btn(video.RemindGO.transform, "Btn_No", "取消", video, "NotLoginCommunity");

        // My photos (MyPicBtnCtrl): from the me page to the photo grid, full screen and the share prompt.
        var pics = B.Add<MyPicBtnCtrl>(go, p => { p.MeCenter = ui.MeCenter; p.pic_Bottom_Title = ui.Bottom_Title; });
        // me is MePage, MeCenter's parent, so the photo grid, the full-screen button and the share
        // prompt sit beside MeCenter and start hidden.
        var me = ui.MeCenter.transform.parent;
        B.Btn(ui.MeCenter.transform, "Btn_MyPhotoes", "我的照片", pics, "ClickMyPhotoes");
        pics.MyPhotoes = B.Off(B.Ui("MyPhotoes", me));
        // The return button calls ClickMyPhotoes, the same method as the button that opens the
        // grid.
        B.Btn(pics.MyPhotoes.transform, "Btn_Return", "返回", pics, "ClickMyPhotoes");
        pics.PicEditGridConnent = B.Ui("PicEditGridConnent", pics.MyPhotoes.transform).transform;
        pics.BtnPrefabs = Engine.MakeAsset(B.Ui("PicBtn", null, typeof(Image), typeof(Button)));
        pics.fullScreenBtn = B.Off(B.Btn(me, "fullScreenBtn", "", pics, "ClickFullScreen").gameObject);
        pics.RemindTxtP = B.Off(B.Ui("RemindTxtP", me, typeof(Image)));
        B.Btn(pics.RemindTxtP.transform, "Btn_Yes", "分享", pics, "YesShare");
        B.Btn(pics.RemindTxtP.transform, "Btn_No", "取消", pics, "NotShare");

        SmallParts(canvas, cam);
    }

    static void SmallParts(GameObject canvas, Camera cam)
    {
        // ScreenAdaptation goes on the Canvas root, and the FOV shader component on the main
        // camera's object.
        B.Add<ScreenAdaptation>(canvas);
        B.Add<VolumetricLines.SetFovGlobalShaderVariable>(cam.gameObject);
        var root = B.Go("SmallParts").transform;
        B.Add<LitJsonTest>(root.gameObject);

        var demo = B.Ui("TestDemo", root);
        // Three cells, ImageCell0 to ImageCell2, each with an Image, a Button and ImageCellData.
        for (int i = 0; i < 3; i++) B.Ui("ImageCell" + i, demo.transform, typeof(Image), typeof(Button), typeof(ImageCellData));
        // The input field is made inside the callback, as a child of TestDemo, and stored on
        // TestDemo at once.
        B.Add<TestDemo>(demo, d => d.textInput = B.Field(demo.transform, "textInput"));
    }
}
