/*
 * Shows saved photos as a grid of buttons, opens one full screen and offers to share it through an
 * Android share chooser. ClickMyPhotoes toggles between MeCenter and MyPhotoes; on opening it
 * rebuilds one button per path in GameCon.picAddreess, sizes the grid and starts DelayShowPhoto,
 * which loads each thumbnail through a file URL. A photo button calls ClickPicBtn with its path,
 * and ClickFullScreen then either closes the view or, after a short delay, shows the share prompt.
 * Choosing YesShare in that prompt sends the remembered path to ShareBtnPress. isProcessing and
 * isFocus, the latter fed by OnApplicationFocus, keep a second share from starting until the app
 * regains focus.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 相册中图片的按钮点击事件脚本
/// </summary>
public class MyPicBtnCtrl : MonoBehaviour
{

    public Transform PicEditGridConnent;
    public GameObject BtnPrefabs;
    /// <summary>
    /// Starting size of the texture LoadByIO creates; LoadImage replaces it with the image's own
    /// size.
    /// </summary>
    int width = 88;
    int height = 72;
    int h;
    public GameObject pic_Bottom_Title;
    //判断是被缩小完成后设为false然后截图分享动态图或视频
    public bool isShowShare;
    public GameObject fullScreenBtn;

    public GameObject RemindTxtP;
    /// <summary>
    /// True when the next ClickMyPhotoes call should open the album; it flips after each call.
    /// </summary>
    bool isPhotoOrReturn = true;
    /// <summary>
    /// Path of the photo last opened full screen; YesShare shares this path.
    /// </summary>
    string ClickPicAddress;
    [HideInInspector]
    public List<GameObject> picBtns = new List<GameObject>();
    public GameObject MeCenter;
    public GameObject MyPhotoes;


    FileStream fileStream;
    byte[] bytes;
    Texture2D texture;
    Sprite sprite;

    /// <summary>
    /// Set while ShareScreenshot runs, so ShareBtnPress ignores repeated presses.
    /// </summary>
    bool isProcessing;
    bool isFocus;

    /// <summary>
    /// Reassigned in ClickMyPhotoes to the number of extra three-photo rows beyond the first six
    /// photos.
    /// </summary>
    int h_y = 600;

    object threadLock = new object();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 点击我的照片按钮启动隐藏我的照片列表然后再点击返回
    /// </summary>
    public void ClickMyPhotoes()
    {

        if (isPhotoOrReturn)
        {
            // Buttons from an earlier opening are destroyed first, so the grid holds exactly one
            // button per current path.
            foreach (GameObject b in picBtns) Destroy(b);
            picBtns.Clear();
            MeCenter.SetActive(false);
            MyPhotoes.SetActive(true);
            for (int j = 0; j < gameObject.transform.GetComponent<GameCon>().picAddreess.Count; j++)
            {

                picBtns.Add(Instantiate(BtnPrefabs));
                picBtns[j].transform.SetParent(PicEditGridConnent.transform, false);
                // Copied into a local so that each listener captures its own path rather than the
                // loop variable.
                string address = gameObject.transform.GetComponent<GameCon>().picAddreess[j];
                picBtns[j].GetComponent<Button>().onClick.AddListener(() => ClickPicBtn(address));

            }
            // DelayShowPhoto spreads the loading over frames instead of loading everything at
            // once.
            StartCoroutine(DelayShowPhoto());


            // Fewer than six photos use the base 350 by 600 area. Otherwise each started group of
            // three beyond six adds 300 units: 10 photos give ceil(4/3) = 2 and a height of 1200,
            // while 6 photos give 600.
            if (gameObject.transform.GetComponent<GameCon>().picAddreess.Count < 6)
            {
                PicEditGridConnent.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 600);
            }
            else
            {
                h_y = Mathf.CeilToInt((gameObject.transform.GetComponent<GameCon>().picAddreess.Count - 6) / 3f);
                PicEditGridConnent.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 600 + h_y * 300);

            }

        }
        else
        {
            MeCenter.SetActive(true);
            MyPhotoes.SetActive(false);
        }
        isPhotoOrReturn = !isPhotoOrReturn;
    }

    private void LoadByWWW(GameObject go, string address)
    {
        StartCoroutine(Load(go, address));
    }

    /// <summary>
    /// Reads a local file through a file URL. On error nothing changes and the Image keeps its
    /// current sprite. On success the texture becomes a sprite covering the whole image with its
    /// pivot at the centre, and the elapsed time is logged.
    /// </summary>
    IEnumerator Load(GameObject go, string address)
    {
        // 获得系统时间
        double startTime = Time.time;
        // 读取本地图片
        WWW www = new WWW("file://" + address);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            go.transform.GetComponent<Image>().sprite = sprite;
            startTime = Time.time - startTime;
            Debug.Log("WWW加载用时:" + startTime);
        }
    }

    // 加载本地图片
    // 不编辑器下运行
    private void LoadByIO(GameObject go, string address)
    {
        // 创建文件读取流
        fileStream = new FileStream(address, FileMode.Open, FileAccess.Read);
        // Reads the whole file into memory synchronously and closes the stream before decoding, so
        // the file is not held open.
        fileStream.Seek(0, SeekOrigin.Begin);
        // 创建文件长度缓冲区
        bytes = new byte[fileStream.Length];
        // 读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        // 释放文件读取流
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        // 创建Texture
        texture = new Texture2D(width, height);
        // Decodes the bytes into the texture. The texture, sprite and bytes are fields, so each
        // call replaces the previous ones.
        texture.LoadImage(bytes);
        // 创建Sprite
        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        go.transform.GetComponent<Image>().sprite = sprite;

    }




    /// <summary>
    /// 点击某容器中的相册图片中每个图片的事件
    /// </summary>
    /// <param name="address"></param>
    public void ClickPicBtn(string address)
    {
        fullScreenBtn.SetActive(true);

        // The load is asynchronous, so the full-screen Image keeps its previous sprite until the
        // new file has loaded.
        LoadByWWW(fullScreenBtn, address);

        pic_Bottom_Title.SetActive(false);
        // With isShowShare true, the next ClickFullScreen tap flips it to false and asks about
        // sharing.
        isShowShare = true;
        ClickPicAddress = address;
    }
    /// <summary>
    /// 全屏展示点击缩小后图片显示
    /// </summary>
    public void ClickFullScreen()
    {
        // The first tap on an open photo raises the share prompt after 0.65 s. The next tap, or a
        // tap after NotShare, closes the view and restores the bottom title.
        isShowShare = !isShowShare;
        if (!isShowShare)
        {
            StartCoroutine(RemindTxtPDelay());
        }
        else
        {
            fullScreenBtn.SetActive(false);
            pic_Bottom_Title.SetActive(true);
        }
    }
    /// <summary>
    /// 弹出是否分享
    /// </summary>
    public IEnumerator RemindTxtPDelay()
    {
        yield return new WaitForSeconds(0.65f);
        RemindTxtP.SetActive(true);
    }
    /// <summary>
    /// 分享按钮事件
    /// </summary>
    public void YesShare(string androidPicPath)
    {
        // The argument is replaced by the photo opened in ClickPicBtn, so whatever the caller
        // passes has no effect.
        androidPicPath = ClickPicAddress;
        RemindTxtP.SetActive(false);
        ShareBtnPress(androidPicPath);
    }
    /// <summary>
    /// 全屏图片显示中某图片隐藏remindTxtp提示某图片是否被分享的框
    /// </summary>
    public void NotShare()
    {
        RemindTxtP.SetActive(false);
        isShowShare = false;
    }


    //===========================================分享相册图片=======================================
    public void ShareBtnPress(string androidPicPath)
    {
        if (!isProcessing)
        {
            StartCoroutine(ShareScreenshot(androidPicPath));
        }
    }

    IEnumerator ShareScreenshot(string androidPicPath)
    {
        isProcessing = true;
        // Waits for the end of the frame and then 0.3 s more before building the intent.
        yield return new WaitForEndOfFrame();
        //等待图片保存的时间0.03及更久
        yield return new WaitForSeconds(0.3f);

        // Outside the editor, an ACTION_SEND intent is built with the photo as a file URI stream,
        // a text extra and the image/jpeg type. It is then launched through a chooser from Unity's
        // current activity.
        if (!Application.isEditor)
        {
            //获取Intent：android.content.Intent
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            //创建Intent：android.content.Intent.Intent()
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            //调用Intent.setAction():
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            //获取Uri：android.net.Uri
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + androidPicPath);

            //调用Intent.putExtra(),设置分享图片文件的Uri
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            //调用Intent.putExtra(),设置分享的文字内容
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "arquick?");

            //调用Intent.setType(),设置分享内容的类型：MIME type
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");


            //调用Intent.createChooser()
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "arquick");

            currentActivity.Call("startActivity", chooser);
            // The 1 s wait gives the chooser time to take focus before the focus check below.
            yield return new WaitForSeconds(1);
        }

        //分享结束
        yield return new WaitUntil(() => isFocus);

        // Reached only after focus has returned, as reported by OnApplicationFocus. In the editor
        // no intent runs, so this waits only until the editor window has focus.
        isProcessing = false;
    }

    void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    IEnumerator DelayShowPhoto()
    {
        for (int i = 0; i < gameObject.transform.GetComponent<GameCon>().picAddreess.Count; i++)
        {
            // One frame passes between loads, and a 3 s pause comes before index 12, 18 and every
            // later multiple of six. Index 6 is not delayed, because the test requires i to be
            // above 6.
            if (i > 6 && i % 6 == 0)
            {
                yield return new WaitForSeconds(3f);
            }
            LoadByWWW(picBtns[i], gameObject.transform.GetComponent<GameCon>().picAddreess[i]);
            yield return null;
        }

    }
    void StartThread()
    {

        Thread t = new Thread(goThread);//明确线程要执行的代码
        t.IsBackground = true;
        t.Start();//启动线程
    }
    void Awake()
    {

    }
    void goThread()
    {
        while (true)
        {
            lock (threadLock)
            {
                for (int i = 0; i < gameObject.transform.GetComponent<GameCon>().picAddreess.Count; i++)
                {
                    LoadByWWW(picBtns[i], gameObject.transform.GetComponent<GameCon>().picAddreess[i]);
                    Thread.Sleep(1000);
                }
                break;
            }
        }
    }
}
