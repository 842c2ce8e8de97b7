/*
 * On start, fetches the home-page banner list as JSON, parses it with LitJson into Root, and then
 * downloads each listed image in turn into spriteList. Awake first reads the stored "mToken" value
 * from PlayerPrefs into MTokenCode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class HomePage_Inrerface : MonoBehaviour
{
    //轮播图
    string jsonPath;//本地json文件路径
    string MTokenCode;//令牌
    public List<Sprite> spriteList;//webim图片精灵集
    /// <summary>
    /// 首页要轮播的图片url的集合
    /// </summary>
    private string toRoastUrl = "http://203.0.113.10:8080/ar/app/queryBannerList.do?place={0}";

    private string homePage = "home_page";
    public Image[] RoastImgs;

    private void Awake()
    {

        MTokenCode = PlayerPrefs.GetString("mToken");//根据Key取值

    }
    void Start()
    {
        // The image coroutine is started from inside the JSON coroutine's callback, so image
        // loading begins only after a successful, non-empty reply.
        StartCoroutine(LoadJsonString((Root v) =>
        {

            StartCoroutine(LoadImgFromUrl(v));
        }));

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
        Debug.Log(jsonStr);
        WWW www = new WWW(jsonStr);
        yield return www;
        // 检查网络链接 是否正常
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            jsonStr = www.text;
            jsonStr = jsonStr.Trim();
            if (!string.IsNullOrEmpty(jsonStr))
            {
                Debug.Log(jsonStr);
                Root root = JsonMapper.ToObject<Root>(jsonStr);
                // The callback starts LoadImgFromUrl, which runs up to its first yield (clearing
                // spriteList and issuing the first image request) before the log below executes.
                _cmd(root);
                // The log shows only the first entry and is skipped when the list is empty.
                if (root.list.Count > 0)
                Debug.Log(string.Format("图片ID号：{0}, 图片加载路径：{1}, 图片加载的状态信息:{2},图片状态码：{3}",
                    root.list[0].id,
                    root.list[0].imageUrl,
                    root.statusMsg,
                    root.statusCode));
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
        // Requests run one after another and a failed download is skipped, so spriteList can end
        // shorter than the list, and index i of the list need not match index i of spriteList.
        for (int i = 0; i < imgsInfo.Count; i++)
        {

            //根据地址创建图片纹理
            WWW www = new WWW(imgsInfo[i].imageUrl);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                //判断链接是否存在且正常
                Texture2D texture = new Texture2D(0, 0);
                www.LoadImageIntoTexture(texture);
                //读取成功后添加texture2d到集合里面去
                Rect rect = new Rect(0, 0, texture.width, texture.height);
                Sprite sprite = Sprite.Create(texture, rect, Vector2.zero);
                spriteList.Add(sprite);
            }
            www.Dispose();

        }
        yield return new WaitForEndOfFrame();
    }



}
