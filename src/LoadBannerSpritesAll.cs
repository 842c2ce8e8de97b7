/*
 * Reloads the home-page banner carousel. ReLoadBannerSprites destroys the current sprites, their
 * textures and the existing banner and page-indicator objects, then fetches the banner list as
 * JSON and downloads each image in turn. Because the reload sets isUpDateBanner, each sprite is
 * shown as soon as it arrives through LoadBannerSprite, which adds a banner image and a page
 * toggle at the same index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
using UnityEngine.UI;

public class LoadBannerSpritesAll : MonoBehaviour
{
    //当前类的静态实例
    private static LoadBannerSpritesAll Instance;

    string jsonPath;//本地json文件路径
    private string jsonPath_Eff;//特效本地json文件路径
    public List<Sprite> spriteList;//webim图片精灵集

    //获取图片集合
    public GameObject[] RoastImgs;//轮播的图片集合
    public GameObject OriginRoastImgObject;//原始游戏物体容器
    public Transform ParentTransform;//父物体容器
    //页码集合
    public GameObject[] PageImgs;//显示页码信息的数组
    public GameObject OriginPageObject;//显示页码原始游戏物体容器
    public GameObject OriginPageObjectDf;//显示页码默认大小单位
    public Transform ParentTransformPageNums;//显示页码父物体容器
    public ToggleGroup ParentToggleGroup;//Toggle父物体容器

    //更新轮播的状态
    public bool isUpDateBanner = false;
    /// <summary>
    /// 首页要轮播的图片url的集合
    /// </summary>
    private string toRoastUrl = "http://192.168.1.9/AR/app/queryBannerList.do?place={0}";
    public static LoadBannerSpritesAll GetInstance
    {
        get { return Instance;}

    }
    private string homePage = "home_page";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }
    /// <summary>
    /// 重载首页轮播图片
    /// </summary>
    public void ReLoadBannerSprites()
    {
        // Set before loading so LoadImgFromUrl builds the UI for each sprite as it arrives;
        // nothing in this class clears it again.
        isUpDateBanner = true;
        // Each sprite's texture is destroyed too, because destroying a sprite leaves its texture
        // alive.
        foreach (Sprite s in spriteList) { Destroy(s.texture); Destroy(s); }
        spriteList.Clear();
        Debug.Log("执行清除的方法---------------------------------------------------- spriteList.Clear");
        
        //销毁原有的轮播图片和页码
        Debug.Log("名称：：：：：：：：：：" + GameObject.FindGameObjectWithTag("HomePageCon").name);
        // Both containers are looked up by tag on every call, so an object with each tag must
        // exist.
        foreach (Transform item in GameObject.FindGameObjectWithTag("HomePageCon").transform)
        {
            Destroy(item.gameObject);
        }
        foreach (Transform item in GameObject.FindGameObjectWithTag("HomPagePn").transform)
        {
            Destroy(item.gameObject);
        }

        StartCoroutine(LoadJsonString((Root v) =>
        {

            StartCoroutine(LoadImgFromUrl(v));
        }));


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
            jsonStr = www.text;
            jsonStr = jsonStr.Trim();
            // A failed or empty reply never calls the callback, so the carousel stays cleared with
            // nothing loaded.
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

        // Both arrays are sized to the reply's entry count and shared with
        // GetImgsFromInterface.GetInstance, so both refer to the same array objects.
        RoastImgs = GetImgsFromInterface.GetInstance.RoastImgs = new GameObject[imgsInfo.Count];
        PageImgs = GetImgsFromInterface.GetInstance.PageImgs = new GameObject[imgsInfo.Count];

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
                Debug.Log("轮播的数量：：：" + spriteList.Count);
                if (spriteList.Count == imgsInfo.Count)
                {
                    Debug.Log("轮播图集的总长度：：；；" + spriteList.Count + "-----返回信息的数量-------" + imgsInfo.Count);
                }
                if (isUpDateBanner)
                {
                    // Called with the list index i, not the sprite count, so a failed download
                    // leaves a null slot; for example, 3 entries with the second failing fill only
                    // slots 0 and 2.
                    LoadBannerSprite(i);
                }

            }
            www.Dispose();

        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 重新加载游戏轮播图片
    /// </summary>
    public void LoadBannerSprite(int i)
    {
        RoastImgs[i] = Instantiate(OriginRoastImgObject, ParentTransform);
        // Uses the sprite just added, which belongs to entry i.
        RoastImgs[i].GetComponent<Image>().sprite = spriteList[spriteList.Count - 1];
        // The first page indicator comes from the default prefab, the rest from OriginPageObject.
        if (i == 0)
        {
            PageImgs[i] = Instantiate(OriginPageObjectDf, ParentTransformPageNums);
        }
        else
        {
            PageImgs[i] = Instantiate(OriginPageObject, ParentTransformPageNums);
        }
        // Joining one ToggleGroup keeps at most one page indicator on at a time.
        PageImgs[i].transform.GetComponent<Toggle>().group = ParentToggleGroup;//赋值分组
    }
}
