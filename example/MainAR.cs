// The Main scene: AR effect making: the AR camera, MainScreen and ARCameraCtrl (on GO), the ground plane,
// the bullet of the brick wall and the progress overlay (on the AR page). The camera looks down from the
// pose that FuCardMannger.ResetCameraPos restores (its parent 20 up in the rig, turned 90 about x); the
// rig stands at (0,20,-15), so GO (the origin, MainScreen's depth reference) lies 40 ahead and every tap
// placement (35 nearer to 200 farther) lands in front, and the effects placed near z = -15 are in view.
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Engine = UnityEngine.Engine;

public static partial class Scenes
{
    static void MainAR()
    {
        var go = Engine.Find("GO", true);
        var rig = B.Go("EasyAR_Startup");
        rig.transform.position = new Vector3(0, 20, -15);
        var pose = B.Go("CameraPose", rig.transform);
        pose.transform.localPosition = new Vector3(0, 20, 0);
        pose.transform.localEulerAngles = new Vector3(90, 0, 0);
        var cam = B.Go("ARCamera", pose.transform, typeof(Camera), typeof(CameraDeviceBehaviour), typeof(ARCameraBaseBehaviour), typeof(ImageTrackerBaseBehaviour));
        cam.tag = "MainCamera";
        B.Add<ARCameraCtrl>(go, c => c.ar_camera = cam);
        go.GetComponent<UIManager>().ArCamera = cam;

        var ms = go.AddComponent<MainScreen>();
        ms.LookAtPoint = B.Go("LookAtPoint");
        ms.BruceLi_Clip = new AudioClip { name = "BruceLi", length = 30 };
        ms.Ball_Plane = B.Off(B.Go("Ball_Plane", null, typeof(BoxCollider)));
        ms.Ball_Plane.tag = "Ground";
        ms.Ball_Plane.GetComponent<BoxCollider>().size = new Vector3(10, 0, 10);
        ms.start_Transform = B.Go("start_Transform", cam.transform).transform;
        ms.prefabBullet = Engine.MakeAsset(B.Go("prefabBullet", null, typeof(Rigidbody)));
        var page = Engine.Find("Canvas/MainUI/ARPage", true).transform;
        ms.clickScreenImg = B.Off(B.Ui("clickScreenImg", page, typeof(Image)));
        B.Label(ms.clickScreenImg.transform, "Text");
    }
}
