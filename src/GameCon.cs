/*
 * Captures the camera view to a JPEG, registers it with the Android media scanner, and switches
 * the capture UI between photo and video modes. CaptureShot plays the shutter clip and starts
 * CaptureCamera over the full-screen rect. CaptureCamera renders into a temporary RenderTexture,
 * reads the pixels back, writes a timestamp-named file and records its path in picAddreess. It
 * then polls a native scanMedia call until that returns true. CameraClick and RecordClick swap the
 * visible control and the red label, and CameraClick also resets a moved recording slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCon : MonoBehaviour {
    public Camera camera;
    public AudioClip Camera_Clip;
    public GameObject RemindTxtP;
    bool photoSaved;
    public string androidPath;
    string path;
    string pathonly;
    public GameObject CameraBtn;
    public GameObject RecordSlider;
    public Text CameraTxt, RecordTxt;

    public List<string> picAddreess = new List<string>();

    // Use this for initialization
    void Start() {
        // On Android the DCIM/Camera folder is created at startup so the later write there finds
        // an existing directory.
        if (Application.platform == RuntimePlatform.Android) {

            //存在Camera文件夹里面
            System.IO.DirectoryInfo newdir = new System.IO.DirectoryInfo("/storage/emulated/0/DCIM/Camera/");
            if (!newdir.Exists) {
                System.IO.Directory.CreateDirectory("/storage/emulated/0/DCIM/Camera/");// 不存在则创建目录 
            }

        }


    }


    // Update is called once per frame
    void Update() {

    }

    IEnumerator CaptureCamera(Camera camera, Rect rect) {

        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机   
        camera.targetTexture = rt;
        camera.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        // RGB24 keeps no alpha; the texture and rt share the rect's size, so the read covers the
        // whole render.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        RenderTexture.active = null; // added to avoid errors  


        // rt is destroyed only after both targetTexture and RenderTexture.active have stopped
        // pointing at it.
        Destroy(rt);



        // 最后将这些纹理数据，成一个jpg图片文件  
        byte[] bytes = screenShot.EncodeToJPG();
        // The bytes are already encoded, so the texture can be freed before the file is written.
        Destroy(screenShot);
        string path_root = Application.persistentDataPath + "/";
        if (Application.platform == RuntimePlatform.Android) {
            path_root = "/storage/emulated/0/DCIM/Camera/";

        }
        // The name is pic followed by whole milliseconds since the Unix epoch in UTC, so two
        // captures in the same millisecond would get the same name.
        androidPath = path_root + "pic" + System.Math.Floor((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds) + ".jpg";
        System.IO.File.WriteAllBytes(androidPath, bytes);
        picAddreess.Add(androidPath);
        path = androidPath;
        pathonly = System.IO.Path.GetDirectoryName(path);
        System.IO.Directory.CreateDirectory(pathonly);

        AndroidJavaClass ajc = new AndroidJavaClass("com.ryanwebb.androidscreenshot.MainActivity");

        // photoSaved is reset so the loop below polls at least once for this capture.
        photoSaved = false;
        // Polls every 0.1 s until scanMedia returns true; while it keeps returning false the
        // coroutine keeps running.
        while (!photoSaved) {
            photoSaved = ajc.CallStatic<bool>("scanMedia", androidPath);
            yield return new WaitForSeconds(0.1f);
        }


    }
    public void CaptureShot() {

        this.gameObject.GetComponent<AudioSource>().clip = Camera_Clip;
        this.gameObject.GetComponent<AudioSource>().pitch = 1;
        this.gameObject.GetComponent<AudioSource>().volume = 0.5f;
        this.gameObject.GetComponent<AudioSource>().Play();
        // The rect starts at the screen origin and spans the full screen, so the image is
        // Screen.width by Screen.height pixels.
        StartCoroutine(CaptureCamera(camera, new Rect(Screen.width * 0.0f, Screen.height * 0.0f, Screen.width * 1.0f, Screen.height * 1.0f)));

    }

    public void CameraClick() {
        CameraBtn.SetActive(true);
        RecordSlider.SetActive(false);
        // Rich-text color tags show the active mode in red and the other in white.
        CameraTxt.text = "<color=#FD0000FF>AR拍照</color>";
        RecordTxt.text = "<color=#FFFFFFFF>AR录像</color>";
        // Only a slider moved off 0 is reset: the press flag, elapsed time and value return to
        // zero before Img_SavePicFalse is started.
        if (RecordSlider.GetComponent<OnButtonPressed>().mSlider.value > 0) {
            RecordSlider.GetComponent<OnButtonPressed>().isDown = false;
            RecordSlider.GetComponent<OnButtonPressed>().curTime = 0;
            RecordSlider.GetComponent<OnButtonPressed>().mSlider.value = 0;
            StartCoroutine(RecordSlider.GetComponent<OnButtonPressed>().Img_SavePicFalse());
        }
    }
    public void RecordClick() {
        CameraBtn.SetActive(false);
        RecordSlider.SetActive(true);
        CameraTxt.text = "<color=#FFFFFFFF>AR拍照</color>";
        RecordTxt.text = "<color=#FD0000FF>AR录像</color>";
    }
}
