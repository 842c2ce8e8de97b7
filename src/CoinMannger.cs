/*
 * Runs the treasure hunt. On start it loops the background clip, reads the saved token and asks
 * the server for the player's coin total and scans so far. When an image is found, FoundTarget
 * asks for that image's scan count and then shows either the red packet or a no-coins or all-found
 * prompt. Opening the packet spawns 1 to 4 coins, aims the camera at them and, 2 s later, reports
 * the count and shows the reward panel. Prompts go through DelayHidden, which returns to Login
 * after a '422' reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using DG.Tweening;

/// <summary>
/// 寻宝模式
/// 红包、金币逻辑处理
/// </summary>
public class CoinMannger : MonoBehaviour {

    /// <summary>
    /// Objects that HideAllGameObject deactivates together once every red packet has been found.
    /// </summary>
    public GameObject[] AllGoes;

    public Camera mCamera;
    public GameObject coinPrefabs;//金币预设体
    public GameObject[] goldCoins;

    public GameObject redPack;

    private Vector3 worldPos;

    public GameObject PromptTxt;

    /// <summary>
    /// Running coin total shown in ScroreTxt. The list reply replaces it with the server's
    /// gbNumber, and each InitCoin adds to it.
    /// </summary>
    private int number = 0;
    public Text ScroreTxt;

    public GameObject ScanFrame;//扫描动画 

    private AudioSource mAudioSource;
    public AudioClip bgClip;
    public AudioClip hahaClip;
    public AudioClip noCoinClip;
    public AudioClip foundAllClip;

    /// <summary>
    /// Makes NotFoundTarget use the all-found clip and prompt instead of the no-coins ones. The
    /// all-found replies set it.
    /// </summary>
    public bool isPlayFoundAll = false;

    /// <summary>
    /// While true, NotFoundTarget does nothing and the scan-finish '88' case skips its handling.
    /// </summary>
    public bool notFoud = false;

    private string regInfo;

    /// <summary>
    /// A '422' reply sets this to false, and DelayHidden then loads the Login scene after its
    /// prompt fades.
    /// </summary>
    private bool isTokenUseless = true;
    public bool isClickPack = true;

    /// <summary>
    /// Read from PlayerPrefs key "mToken" in Start and put into every request URL.
    /// </summary>
    private string mToken;

    /// <summary>
    /// Image id from the last FoundTarget, reused when the collected coins are reported.
    /// </summary>
    private string scanImgId;

    public Text RCountTxt;
    public GameObject Img_Bounced;

    #region 请求服务器，获取红包数据状态
    /// <summary>
    /// {0} is the token. The reply is parsed as JsonRedList and carries code, gbNumber and
    /// scanCount.
    /// </summary>
    private string getListRedUrl = "http://www.redpacket-service.example/app/ar/arRedPacket/listRed?token={0}";//红包列表

    /// <summary>
    /// {0} is the image id and {1} the token. The reply (JsonImgCount) gives that image's
    /// scanCount.
    /// </summary>
    private string getScanRedUrl = "http://www.redpacket-service.example/app/ar/arRedPacket/imgCount?imgId={0}&token={1}";//扫描某一图片多次

    /// <summary>
    /// {0} is the image id, {1} the number of coins just spawned and {2} the token.
    /// </summary>
    private string sendScanRedUrl = "http://www.redpacket-service.example/app/ar/arRedPacket/scanningRed?imgId={0}&gbNumber={1}&token={2}";//扫描到某一图片

    #endregion

    #region 分模块，根据接口，顺次请求服务器，更新状态

    // Use this for initialization
    void Start()
    {
        mAudioSource = gameObject.GetComponent<AudioSource>();
        // The looping background clip plays until a one-shot clip replaces it, and DelayHidden
        // switches back to it.
        mAudioSource.clip = bgClip;
        mAudioSource.volume = 1;
        mAudioSource.pitch = 1;
        mAudioSource.loop = true;
        mAudioSource.Play();

        mToken = PlayerPrefs.GetString("mToken");
        // The list request embeds mToken, so the token has to be read first.
        GetRedStatus_OnGetRedPackStatus(mToken);

        worldPos = new Vector3(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // While shown, the scan frame turns one degree per frame about its Z axis.
        if (ScanFrame.activeSelf)
        {
            ScanFrame.transform.Rotate(new Vector3(0, 0, -1));
        }
    }

    /// <summary>
    /// Called when a tracked image appears; TargetCoinCtrl passes its parent's tag as imgId.
    /// </summary>
    public void FoundTarget(string imgId)
    {

        // Stops every coroutine on this object, including a running DelayHidden, RedTxtDelayShow
        // or pending request, so their later steps and callbacks never run.
        StopAllCoroutines();

        ScanFrame.SetActive(false);
        scanImgId = imgId;
        GetRedStatus_OnScanForwardRedPackStatus(scanImgId,mToken);
    }

    //红包内金币数
    public void InitCoin()
    {
        // Random.Range on ints excludes the upper bound, giving 1 to 4 coins. For example, a roll
        // of 2 with number at 3 shows "2个" and raises number to 5.
        goldCoins = new GameObject[Random.Range (1,5)];
		RCountTxt.text = goldCoins.Length + "个";
		number += goldCoins.Length;
        for (int i = 0; i < goldCoins.Length; i++)
        {
            // Every coin spawns at worldPos, the origin, and is destroyed 5 s later.
            goldCoins[i] = Instantiate(coinPrefabs, worldPos, Quaternion.identity);
            //5秒后销毁金币
            Destroy(goldCoins[i], 5.0f);
        }

        //摄像机对准金币
        mCamera.transform.position = new Vector3(goldCoins[goldCoins.Length - 1].transform.position.x, goldCoins[goldCoins.Length - 1].transform.position.y + 10, goldCoins[goldCoins.Length - 1].transform.position.z + 10);
        // The camera is first placed 10 units above and 10 along +Z from the last coin, then
        // turned to face that coin.
        mCamera.transform.LookAt(goldCoins[goldCoins.Length - 1].transform);
        // Started by name; StopAllCoroutines in FoundTarget can cancel it before the report is
        // sent.
        StartCoroutine("RedTxtDelayShow");
    }

    IEnumerator RedTxtDelayShow()
    {

        yield return new WaitForSeconds(2f);

        // After 2 s, reports this packet's coin count for scanImgId, then pops the reward panel in
        // from scale 0 to 1 over 0.5 s.
        GetRedStatus_OnScanFinishRedPackStatus(scanImgId, goldCoins.Length, mToken);

        Img_Bounced.SetActive(true);

        //动态缩放
        Img_Bounced.transform.localScale = new Vector3(0, 0, 0);
        Img_Bounced.transform.DOScale(new Vector3(1, 1, 1), 0.5f);

        ScroreTxt.text = "恭喜您已获得" + number + "个5G币！";
    }

    //没有绑定目标
    public void NotFoundTarget()
    {
        // Chooses the clip and prompt from isPlayFoundAll, so any clip a caller set just before is
        // replaced. It plays that clip once, then hands over to DelayHidden.
        if (!notFoud)
        {
            if (isPlayFoundAll)
            {
                mAudioSource.clip = foundAllClip;
                PromptTxt.transform.GetComponent<Text>().text = "恭喜您已经抢到所有红包!";
            }
            else
            {
                mAudioSource.clip = noCoinClip;
                PromptTxt.transform.GetComponent<Text>().text = "这里已经没有5G币了···"; 
            }
            mAudioSource.volume = 1;
            mAudioSource.pitch = 1;
            mAudioSource.loop = false;
            mAudioSource.Play();
            StartCoroutine(DelayHidden());
        }
    }

    /// <summary>
    /// Shows PromptTxt for 3.5 s and restores the looping background clip. It then fades every
    /// Graphic under the prompt to transparent over 2 s and deactivates the prompt after another
    /// 1.5 s.
    /// </summary>
    IEnumerator DelayHidden()
    {
        PromptTxt.SetActive(true);
        foreach (Graphic item in PromptTxt.GetComponentsInChildren<Graphic>())
        {
            // Alpha is reset to 1 at once because a previous run left these graphics faded to 0.
            item.CrossFadeAlpha(1, 0, true);
        }
        yield return new WaitForSeconds(3.5f);
        
        mAudioSource.clip = bgClip;
        mAudioSource.volume = 1;
        mAudioSource.pitch = 1;
        mAudioSource.loop = true;
        mAudioSource.Play();

        //渐变
        Component[] comps = PromptTxt.GetComponentsInChildren(typeof(Component));
        foreach (Component comp in comps)
        {
            if (comp is Graphic)
            {
                (comp as Graphic).CrossFadeAlpha(0, 2, true);
            }
        }

        yield return new WaitForSeconds(1.5f);

        PromptTxt.SetActive(false);

        

        // isTokenUseless becomes false only on a '422' scan-finish reply, and Login loads once the
        // prompt is hidden.
        if (!isTokenUseless)
        {
            SceneManager.LoadScene("Login");
        }
    }

    public void ReturnBtn()
    {
        SceneManager.LoadScene("Login");
    }

    public void ExitBtn()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opening the packet hides it and spawns its coins through InitCoin.
    /// </summary>
    public void HideRedPack()
    {
        redPack.SetActive(false);
        InitCoin();
    }

    public void GetRedStatus_OnGetRedPackStatus(string token)
    {
        string url = string.Format(getListRedUrl,token);

        StartCoroutine(GetFromUrl_RedPack(url, (v) =>
        {
            regInfo = v.code + v.imgIdTags + v.message + v.gbNumber + v.scanCount;
            // Code "1" means success; any other code shows the server-error prompt.
            if (v.code == "1")
            {
                number = v.gbNumber;

                ScroreTxt.text = "您已获得" + number+ "个5G币！";
                // scanCount 0 shows the five-chance prompt. Any other value except 5 shows 5 −
                // scanCount chances left, so 2 gives 3. Exactly 5 hides everything and marks all
                // packets found.
                if (v.scanCount==0)
                {
                    PromptTxt.transform.GetComponent<Text>().text = "恭喜你，你有5次寻宝机会哦·";
                }
                else if (v.scanCount != 5)
                {
                    PromptTxt.transform.GetComponent<Text>().text = "来，来，来，你还有" + (5-v.scanCount) + "次寻宝机会哦·";
                }
                else
                {
                    PromptTxt.transform.GetComponent<Text>().text = "恭喜您已经抢到所有红包!";
                    HideAllGameObject();
                    redPack.SetActive(false);
                    isPlayFoundAll = true;
                }
                StartCoroutine(DelayHidden());
            }
            else
            {
                PromptTxt.transform.GetComponent<Text>().text = "服务器内部错误，稍后再试";
                StartCoroutine(DelayHidden());

            }
        }));
    }

    /// <summary>
    /// Waits for the request, then parses the trimmed body into JsonRedList and passes it to
    /// callback, skipping that step when callback is null. A request error shows the network-error
    /// prompt instead. The request is disposed in both cases.
    /// </summary>
    IEnumerator GetFromUrl_RedPack(string url,System.Action<JsonRedList> callback)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (null != callback)
            {
                string result = www.text.Trim();
                JsonRedList jsonRed = JsonUtility.FromJson<JsonRedList>(result);
                callback(jsonRed);
            }
        }
        else
        {
            Debug.Log("网络错误" + www.error);
            PromptTxt.transform.GetComponent<Text>().text = "网络错误,请重新登录"; 
            StartCoroutine(DelayHidden());
        }
        www.Dispose();
    }

    /// <summary>
    /// Code "1" with scanCount under 5 plays hahaClip and shows the red packet. A higher scanCount,
    /// "10" or "88" runs NotFoundTarget and brings the scan frame back for another scan.
    /// </summary>
    public void GetRedStatus_OnScanForwardRedPackStatus(string imgId, string token)
    {
        string url = string.Format(getScanRedUrl,imgId,token);

        StartCoroutine(GetFromUrl_ScanForwardRedPack(url, (v) =>
        {
            regInfo = v.code + v.imgId + v.scanCount + v.message;
            if (v.code == "1")
            {
                if (v.scanCount < 5)
                {
                    mAudioSource.clip = hahaClip;
                    mAudioSource.volume = 1;
                    mAudioSource.pitch = 1;
                    mAudioSource.loop = false;
                    mAudioSource.Play();

                    PromptTxt.transform.GetComponent<Text>().text = "哈哈，这都被你找到了···";
                    StartCoroutine(DelayHidden());

                    //显示红包
                    redPack.SetActive(true);

                }
                else
                {
                    NotFoundTarget();

                    ScanFrame.SetActive(true);
                }
            }
            else if (v.code == "10")
            {
                mAudioSource.clip = noCoinClip;
                NotFoundTarget();

                ScanFrame.SetActive(true);
            }
            else if (v.code == "88")
            {
                mAudioSource.clip = foundAllClip;
                isPlayFoundAll = true;

                HideAllGameObject();

                redPack.SetActive(false);

                NotFoundTarget();

                PromptTxt.transform.GetComponent<Text>().text = "恭喜您已经抢到所有红包了!";
                // NotFoundTarget already starts DelayHidden unless notFoud is set, so here it is
                // started only in that case.
                if (notFoud)
                {
                    StartCoroutine(DelayHidden());
                }

                ScanFrame.SetActive(true);
            }
            else
            {
                PromptTxt.transform.GetComponent<Text>().text = "网络错误,请重新登录"; 
                StartCoroutine(DelayHidden());

                ScanFrame.SetActive(true);
            }
        }));
    }

    /// <summary>
    /// Same flow as GetFromUrl_RedPack, parsing a JsonImgCount.
    /// </summary>
    IEnumerator GetFromUrl_ScanForwardRedPack(string url, System.Action<JsonImgCount> callback)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (null != callback)
            {
                string result = www.text.Trim();
                JsonImgCount jsonImgCount = JsonUtility.FromJson<JsonImgCount>(result);
                callback(jsonImgCount);
            }
        }
        else
        {
            Debug.Log("网络错误" + www.error);
            PromptTxt.transform.GetComponent<Text>().text = "网络错误,请重新登录"; 
            StartCoroutine(DelayHidden());
        }
        www.Dispose();
    }

    /// <summary>
    /// Reports the coins taken from an image. Only '422', '88' and unknown codes change the UI; the
    /// other listed codes just log.
    /// </summary>
    public void GetRedStatus_OnScanFinishRedPackStatus(string imgId,int gbNumber,string token)
    {
        string url = string.Format(sendScanRedUrl,imgId,gbNumber,token);

        StartCoroutine(GetFromUrl_ScanFinishRedPack(url, (v) =>
        {
            regInfo = v.code + v.message;

            switch (v.code)
            {
                case "1":
                    {
                        break;
                    }
                case "422":
                    {
                        PromptTxt.transform.GetComponent<Text>().text = "你手机在别处登录···";
                        // Makes DelayHidden load the Login scene once this prompt fades.
                        isTokenUseless = false;
                        StartCoroutine(DelayHidden());

                        break;
                    }
                case "0":
                    {
                        Debug.Log("图片参数id不能为空");
                        break;
                    }
                case "2":
                    {
                        Debug.Log("用户token不能为空！");
                        break;
                    }
                case "10":
                    {
                        Debug.Log("您已经抢到红包，您还可以寻找另外的红包点！");
                        break;
                    }
                case "88":
                    {
                        if (!notFoud)
                        {
                            HideAllGameObject();
                            PromptTxt.transform.GetComponent<Text>().text = "恭喜您已经抢到所有红包了!";
                            isPlayFoundAll = true;
                            NotFoundTarget();
                        }

                        break;
                    }
                case "500":
                    {
                        Debug.Log("服务器内部错误！");
                        break;
                    }
                default:
                    {
                        PromptTxt.transform.GetComponent<Text>().text = "服务器内部错误，稍后再试";
                        StartCoroutine(DelayHidden());
                        break;
                    }
            }
        }));

    }

    /// <summary>
    /// Same flow as GetFromUrl_RedPack, parsing a JsonSend.
    /// </summary>
    IEnumerator GetFromUrl_ScanFinishRedPack(string url, System.Action<JsonSend> callback)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (null != callback)
            {
                string result = www.text.Trim();
                JsonSend jsonFinish = JsonUtility.FromJson<JsonSend>(result);
                callback(jsonFinish);
            }
        }
        else
        {
            Debug.Log("网络错误" + www.error);
            PromptTxt.transform.GetComponent<Text>().text = "网络错误,请重新登录"; 
            StartCoroutine(DelayHidden());
        }
        www.Dispose();
    }
    #endregion

    public void HideAllGameObject()
    {
        for (int i = 0; i < AllGoes.Length; i++)
        {
            AllGoes[i].SetActive(false);
        }
    }

    //3d空间坐标转换为UI坐标
    public static Vector3 WorldToUI(Camera camera, Vector3 pos)
    {

        //CanvasScaler
        CanvasScaler Scaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();

        // Needs an object named Canvas with a CanvasScaler. Its reference resolution, not the
        // screen size, sets the scale.
        float widthRadio = Scaler.referenceResolution.x;
        float heightRadio = Scaler.referenceResolution.y;

        Vector3 temp = camera.WorldToViewportPoint(pos);
        // Viewport coordinates run 0 to 1, and subtracting half the size centres them. For
        // example, 1920×1080 with viewport (0.75, 0.5) gives (480, 0).
        Vector3 result = new Vector3(temp.x * widthRadio - widthRadio * 0.5f, temp.y * heightRadio - heightRadio * 0.5f,0);

        return result;
    }

    /// <summary>
    /// 隐藏红包领取按钮(SetActive)
    /// </summary>
    public void HideRedScoreBtn()
    {

        // DelaySetActive shrinks the reward panel over 0.4 s, hides it after 1 s and shows the
        // scan frame again for the next target.
        StartCoroutine("DelaySetActive");

        isClickPack = true;

    }

    IEnumerator DelaySetActive()
    {
        Img_Bounced.transform.DOScale(new Vector3(0, 0, 0), 0.4f);

        yield return new WaitForSeconds(1f);

        Img_Bounced.SetActive(false);

        ScanFrame.SetActive(true);
    }
}
