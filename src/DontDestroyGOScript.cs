/*
 * Keeps a persistent object alive across scene loads and exposes this component through a static
 * accessor set in Awake. It fetches the home-page banner list as JSON, parses it with LitJson into
 * Root and hands that to a callback; LoadImgFromUrl then downloads each listed image, one after
 * another, into spriteList. When the reply has no list, it shows an error message through the
 * LoginBtnCtrl on the "UIManger" object and stops; otherwise isLoadFinish_PicLb becomes true once
 * every image request has returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class DontDestroyGOScript : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the accessor returns whichever of these components woke last.
    /// </summary>
    private static DontDestroyGOScript _instance;

    string jsonPath;//本地json文件路径
    private string jsonPath_Eff;//特效本地json文件路径
    public List<Sprite> spriteList;//webim图片精灵集

    /// <summary>
    /// 首页要轮播的图片url的集合
    /// </summary>
    private string toRoastUrl = "http://203.0.113.10:8080/ar/app/queryBannerList.do?place={0}";

    public static DontDestroyGOScript GetInstance
    {
        get { return _instance; }
    }
    private string homePage = "home_page";
    public GameObject DontDestroyGO;

    public bool isLoadFinish_PicLb = false;
    private void Awake()
    {
        _instance = this;
        // Keeps the DontDestroyGO object across scene loads; this component survives only if it
        // sits on that object or one of its children.
        DontDestroyOnLoad(DontDestroyGO);

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 获取网络文本
    /// </summary>
    /// <param name="_cmd"></param>
    /// <returns></returns>
    private IEnumerator LoadJsonString(Action<Root> _cmd)
    {
        //获取网络json数据
        string jsonStr = string.Format(toRoastUrl, homePage);  //通过json网络地址加载json
        Debug.Log("轮播图············" + jsonStr);
        WWW www = new WWW(jsonStr);
        yield return www;
        // 检查网络链接 是否正常
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // The callback runs only when the request succeeded and the trimmed body is not empty;
            // otherwise the caller hears nothing.
            jsonStr = www.text;
            jsonStr = jsonStr.Trim();
            if (!string.IsNullOrEmpty(jsonStr))
            {
                Root root = JsonMapper.ToObject<Root>(jsonStr);
                _cmd(root);
            }
        }
        www.Dispose();

    }

    /// <summary>
    /// 从网址加载图片精灵
    /// </summary>
    /// <param name="root"></param>
    /// <returns></returns>
    private IEnumerator LoadImgFromUrl(Root root)
    {
        spriteList.Clear();
        //获取json文本数据中的图片地址集

        List<ListItem> imgsInfo = root.list;
        // A missing list ends the coroutine before isLoadFinish_PicLb is set, so that flag stays
        // false.
        if (imgsInfo == null)
        {
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.SetActive(true);
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.transform.GetChild(0).GetComponent<Text>().text = "网络错误,请重新登录";
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().cursorInt = 6;
            yield break;
        }

        try
        {
            //游戏轮播精灵图的数量
            for (int i = 0; i < imgsInfo.Count; i++)
            {
            }
        }
        catch (System.Exception E)
        {
            Debug.Log("抛出异常：" + E.Message);
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.SetActive(true);
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.transform.GetChild(0).GetComponent<Text>().text = "网络错误,请重新登录";
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().cursorInt = 6;
        }

        // Images are requested one at a time, each waiting for the previous one, so the sprites
        // keep the list's order minus any that failed.
        for (int i = 0; i < imgsInfo.Count; i++)
        {
            //根据地址创建图片纹理
            WWW www = new WWW(imgsInfo[i].imageUrl);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                //判断链接是否存在且正常
                Texture2D texture = new Texture2D(0, 0);
                // The zero-size texture is resized to the image's own dimensions when the data is
                // loaded into it.
                www.LoadImageIntoTexture(texture);
                //读取成功后添加texture2d到集合里面去
                Rect rect = new Rect(0, 0, texture.width, texture.height);
                // Vector2.zero puts the sprite's pivot at its bottom-left corner.
                Sprite sprite = Sprite.Create(texture, rect, Vector2.zero);
                spriteList.Add(sprite);
                Debug.Log("轮播的数量：：：" + spriteList.Count);

                // Failed downloads are skipped, so the counts match only when every image
                // succeeded; for example, 5 entries with one failure end at 4.
                if (spriteList.Count == imgsInfo.Count)
                {
                    Debug.Log("轮播图集的总长度：：；；" + spriteList.Count + "-----返回信息的数量-------" + imgsInfo.Count);
                }
            }
            www.Dispose();

        }
        isLoadFinish_PicLb = true;//每张图片的请求都已返回（失败的或空列表也算加载结束）
        yield return new WaitForEndOfFrame();
    }
}
