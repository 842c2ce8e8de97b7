/*
 * Runs the AR red-packet reward flow. While the scan frame is shown it spins, and RedPackActive
 * swaps it for the red packet, plays a one-shot clip and fades a prompt before switching to
 * looping background audio. Opening the packet spawns one to four coins and points the camera at
 * the last one; two seconds later a panel pops up with the running coin total. HideRedScoreBtn
 * shrinks that panel and brings the scan frame back, closing the loop. InstRedPack can replace the
 * coin prefab, the packet and the panel with objects loaded from three asset bundles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyAR;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Networking;
using UnityEngine.Sprites;

public class FuCardMannger : MonoBehaviour {

    //识别成功时展示的模型
    public GameObject TargetFuCard;

    public Camera mCamera;
    public GameObject coinPrefabs;
    public GameObject[] goldCoins;

    public GameObject redPack;
    public bool isClickPack = true;

    Vector3 worldPos;

    public GameObject PromptTxt;
    private int number = 0;
    public Text ScroreTxt;
    public GameObject ScanFrame;

    AudioSource mAudioSource;
    public AudioClip bgClip;
    public AudioClip hahaClip;
    private string regInfo;
    public Text RCountTxt;

    public GameObject Img_Bounced;
    public bool isScanning = false;

    public List<GameObject> AllRedPackGoes = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {


        // Turns the frame by one degree per frame, so its spin speed follows the frame rate.
        if (ScanFrame.activeSelf)
        {
            ScanFrame.transform.Rotate(new Vector3(0, 0, -1));
        }

    }


    public void RedPackActive()
    {

        //扫描指示框激活的时候才激活红包
        if (ScanFrame.activeSelf)
        {
            // The scan frame acts as a gate: it is hidden here and shown again only by
            // DelaySetActive, so repeat calls do nothing until then.
            redPack.SetActive(true);//激活红包
            ScanFrame.SetActive(false);
            mAudioSource = this.gameObject.GetComponent<AudioSource>();
            mAudioSource.clip = hahaClip;
            mAudioSource.loop = false;
            mAudioSource.Play();
            StartCoroutine(DelayHidden());
        }
    }

    IEnumerator DelayHidden()
    {
        PromptTxt.SetActive(true);
        foreach (Graphic item in PromptTxt.GetComponentsInChildren<Graphic>())
        {
            // Resets alpha to fully visible at once, undoing the fade left over from the previous
            // run.
            item.CrossFadeAlpha(1f, 0f, true);
        }
        yield return new WaitForSeconds(2.8f);
        PlayBgAudio();
        Component[] comps = PromptTxt.GetComponentsInChildren<Component>();
        foreach (var item in comps)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0f, 2f, true);
            }
        }
        // The prompt is hidden 1.5 seconds into a 2-second fade, so it disappears before it is
        // fully transparent.
        yield return new WaitForSeconds(1.5f);
        PromptTxt.SetActive(false);

    }

    /// <summary>
    /// 激活语音播放器
    /// </summary>
    public void PlayBgAudio()
    {
        mAudioSource = this.gameObject.GetComponent<AudioSource>();
        mAudioSource.clip = bgClip;
        mAudioSource.volume = 1;//设置音量0-1
        mAudioSource.pitch = 1;//声音高低，0-1
        mAudioSource.loop = true;
        mAudioSource.Play();
    }

    /// <summary>
    /// 停止语音播放器
    /// </summary>
    public void StopBgAudio()
    {
        if (mAudioSource != null)
        {
            mAudioSource.Stop();
        }

    }



    //找到目标执行的方法
    public void FoundTarget(string imgId)
    {

    }
    //初始化5G币
    public void InitCoin()
    {
        // The integer overload excludes its upper bound, so the count is 1 to 4, and the last
        // index used below always exists.
        goldCoins = new GameObject[Random.Range(1, 5)];
        RCountTxt.text = goldCoins.Length + "个";
        // number is never reset in this class, so the total shown keeps growing across openings;
        // for example, 3 coins and then 2 shows 5.
        number += goldCoins.Length;
        for (int i = 0; i < goldCoins.Length; i++)
        {
            goldCoins[i] = Instantiate(coinPrefabs, worldPos, Quaternion.identity);
            Destroy(goldCoins[i], 3f);
        }

        // Places the camera 10 units above and 10 units along +z from the last coin, then aims it
        // at that coin.
        mCamera.transform.position = new Vector3(goldCoins[goldCoins.Length - 1].transform.position.x, goldCoins[goldCoins.Length - 1].transform.position.y + 10, goldCoins[goldCoins.Length - 1].transform.position.z + 10);
        mCamera.transform.LookAt(goldCoins[goldCoins.Length - 1].transform);

        // Started by name, so renaming RedTxtDelayShow also requires changing this string.
        StartCoroutine("RedTxtDelayShow");
    }


    IEnumerator RedTxtDelayShow()
    {

        yield return new WaitForSeconds(2f);
        Img_Bounced.SetActive(true);
        Img_Bounced.transform.localScale = new Vector3(0, 0, 0);
        Img_Bounced.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        ScroreTxt.text = "恭喜您已获得" + number + "个5G币！";


    }

    //未找到目标执行的方法
    public void NotFoundTarget()
    {

    }

    //这个是返回按钮，用场景跳转回去就可以
    public void ReturnBtn()
    {
        SceneManager.LoadScene("Login");
    }

    //这个是退出按钮，退出整个程序
    public void ExitBtn()
    {
        Application.Quit();
    }

    public void OpenRedPackBtn()
    {
        redPack.SetActive(false);
        InitCoin();
    }

    ///世界坐标转到UGUI坐标
    public static Vector3 WorldToUI(Camera camera, Vector3 pos)
    {
        // Depends on a GameObject named "Canvas" that carries a CanvasScaler.
        CanvasScaler cs = GameObject.Find("Canvas").GetComponent<CanvasScaler>();

        float resX = cs.referenceResolution.x;
        float resY = cs.referenceResolution.y;

        Vector3 viewPos = camera.WorldToViewportPoint(pos);
        // Maps the 0–1 viewport onto the reference resolution with its centre at 0; for example,
        // at 1080×1920 the viewport point (0.75, 0.5) becomes (270, 0).
        Vector3 uiPos = new Vector3((viewPos.x * resX) - (resX * 0.5f), (viewPos.y * resY) - (resY * 0.5f), 0);

        return uiPos;
    }

    public void HideRedScoreBtn()
    {
        StartCoroutine("DelaySetActive");
        isClickPack = true;
    }

    IEnumerator DelaySetActive()
    {
        Img_Bounced.transform.DOScale(new Vector3(0, 0, 0), 0.4f);
        yield return new WaitForSeconds(1f);
        Img_Bounced.SetActive(false);
        // Showing the scan frame again lets the next RedPackActive call go through.
        ScanFrame.SetActive(true);
    }

    public void ResetCameraPos()
    {
        mCamera.transform.localPosition = Vector3.zero;
        mCamera.transform.localEulerAngles = Vector3.zero;
        // With the camera zeroed locally, the parent sets the view: 20 units up and turned 90
        // degrees about x, so the camera looks straight down.
        mCamera.transform.parent.localPosition = new Vector3(0f, 20f, 0);
        mCamera.transform.parent.localEulerAngles = new Vector3(90, 0, 0);


    }

    string path = "http://cdn.example/{0}.unity3d";  //资源加载路径
    private string uri;//资源路径
    private UnityWebRequest request;
    AssetBundle ab;

    /// <summary>
    /// Loads three bundles in a fixed order, and that order sets the list indices used at the end:
    /// 0 is the coin, 1 the red packet, 2 the score panel. If any bundle fails to load, the request
    /// is disposed and the coroutine stops before the prefabs are replaced.
    /// </summary>
    public IEnumerator InstRedPack()
    {
        //加载5G币
        Debug.Log("实例化5G币");
        uri = string.Format(path, "5gcoin");
        request = UnityWebRequest.GetAssetBundle(uri);
        yield return request.Send();
        ab = (request.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
        if (ab == null) { request.Dispose(); yield break; }
        //下载后将模型存入到列表里面去
        AllRedPackGoes.Add(ab.LoadAsset<GameObject>("5gcoin"));
        // Unload(false) frees the bundle but keeps the asset just loaded from it.
        ab.Unload(false);
        // Yields a bool, which only waits one frame.
        yield return request.isDone;
        request.Dispose();

        //加载喷射动画
        Debug.Log("实例化动画");
        uri = string.Format(path, "redpack");
        request = UnityWebRequest.GetAssetBundle(uri);
        yield return request.Send();
        ab = (request.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
        if (ab == null) { request.Dispose(); yield break; }
        //下载后将模型存入到列表里面去
        AllRedPackGoes.Add(ab.LoadAsset<GameObject>("redpack"));
        ab.Unload(false);
        yield return request.isDone;
        request.Dispose();

        //加载红包
        Debug.Log("实例化红包");
        uri = string.Format(path, "imgbounced");
        request = UnityWebRequest.GetAssetBundle(uri);
        yield return request.Send();
        ab = (request.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
        if (ab == null) { request.Dispose(); yield break; }
        //下载后将模型存入到列表里面去
        AllRedPackGoes.Add(ab.LoadAsset<GameObject>("imgbounced"));
        ab.Unload(false);
        yield return request.isDone;
        request.Dispose();


        //将加载的模型瞬间赋值
        coinPrefabs = AllRedPackGoes[0];
        redPack = Instantiate(AllRedPackGoes[1]);
        Img_Bounced = Instantiate(AllRedPackGoes[2]);

    }



}
