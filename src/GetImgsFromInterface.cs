/*
 * Fetches two JSON lists from an HTTP server with WWW, a banner list and an effect list, and
 * parses them with LitJson. It then downloads each listed picture one after another, turns it into
 * a Sprite and instantiates UI from it: banner images with page toggles, and four sets of effect
 * buttons. The effect request also fills name-to-id and name-to-URL dictionaries, which
 * GetEffImgId and GetImgEffUrl search later. Placeholder objects found by tag in Awake are
 * destroyed once real pictures arrive. The bottom buttons become clickable only after every effect
 * picture has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using LitJson;
using System.Collections.Generic;
using DG.Tweening;

public class GetImgsFromInterface: MonoBehaviour
{
    //单例
    private static GetImgsFromInterface Instance;
    /// <summary>
    /// Returns the instance stored in Awake, so it is null until this component has awoken.
    /// </summary>
    public static GetImgsFromInterface GetInstance
    {
        get { return Instance; }
    }

    //轮播图
    private string jsonPath;
    private string jsonPath_Eff;
    /// <summary>
    /// The {0} is filled with homePage in LoadJsonString.
    /// </summary>
    private string toRoastUrl = "http://203.0.113.10:8080/ar/app/queryBannerList.do?place={0}";
    //特效
    private string homePage = "home_page";
    
    /// <summary>
    /// Requests a single page of effects with a fixed row count.
    /// </summary>
    private string toEffectUrl = "http://203.0.113.10:8080/ar/app/queryARList.do?page=1&rows=36";
    //---------------------轮播
    public List<Sprite> spriteList;//轮播的集合 图片
    public GameObject[] RoastImgs;
    public GameObject OriginRoastImgObject;
    public Transform ParentTransform;

    public GameObject[] PageImgs;
    public GameObject OriginPageObject;
    public GameObject OriginPageObjectDf;
    public Transform ParentTransformPageNums;
    public ToggleGroup ParentToggleGroup;
    //-----------------特效列表
    public GameObject[] EffectBtn_hp;
    public GameObject OriginEffectBtn_hp_pb;
    public Transform ParentTransform_hp;
    public GameObject[] EffectBtn_dt;
    public GameObject OriginEffectBtn_dt_pb;
    public Transform ParentTransform_dt;
    public GameObject[] EffectBtn_mu;
    public GameObject OriginEffectBtn_mu_pb;
    public Transform ParentTransform_mu;
    public GameObject[] EffectBtn_sc;
    public GameObject OriginEffectBtn_sc_pb;
    public Transform ParentTransform_sc;
    //------------------------特效详情修改
    public List<string> spriteList_EffName;
    public List<int> spriteList_EffCount;
    /// <summary>
    /// Filled in LoadJsonStringEff and searched by GetEffImgId.
    /// </summary>
    private Dictionary<string, int> spriteList_EffID = new Dictionary<string, int>();
    /// <summary>
    /// Filled in LoadJsonStringEff and searched by GetImgEffUrl.
    /// </summary>
    private Dictionary<string, string> spriteList_EffNmUrl = new Dictionary<string, string>();
    //图片集合
    public List<Sprite> spriteList_Eff;
    //当网络特效加载完成的时候 MF相关按钮才能上页面
    public bool isLoadFinish_EffPic;
    //记录点击的id号码
    public int effImageId;
    //对应的Url下载。当你点击的时候再也不下载了,提高用户体验
    public string ImageEffUrl;
    //保存当前的Eff-Root对象
    private Root_Eff rObj;
    //-------------底部控制相关
    public bool isOnClick;//判断是否可以点击底部按钮
    //---------轮播
    public bool isLoadBannerSpriteAgain;//判断是否重新加载图片
    public GameObject[] Bottom_Btns;
    public bool isBottom_Btn;

    public GameObject loadDfBanner;
    public GameObject[] loadDfHpBtns;

    /// <summary>
    /// The tagged placeholders are found here, before any download finishes, so that
    /// LoadEffImgFromUrl and LoadImgFromUrl can destroy them later.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        //获取底部控制按钮
        SetActive(isBottom_Btn);
        //获取轮播控制
        loadDfBanner = GameObject.FindGameObjectWithTag("Roast_df");
        //获取特效控制
        loadDfHpBtns = GameObject.FindGameObjectsWithTag("BtnHpDf");
    }

    //加载轮播的信息 和 数量
    public void LoadBannerSprite(int i)
    {
        // Index i must be below RoastImgs.Length, which LoadImgFromUrl sets to the banner count
        // before calling this. The picture is the one just added: a failed download adds none.
        RoastImgs[i] = Instantiate(OriginRoastImgObject, ParentTransform);//生产轮播图
        RoastImgs[i].GetComponent<Image>().sprite = spriteList[spriteList.Count - 1];//遍历给轮播的特效赋值图片和文字
        // The first page marker is made from OriginPageObjectDf and every later one from
        // OriginPageObject.
        if (i == 0)
        {
            PageImgs[i] = Instantiate(OriginPageObjectDf, ParentTransformPageNums);//生成页码
        }
        else
        {
            PageImgs[i] = Instantiate(OriginPageObject, ParentTransformPageNums);//生成页码
        }
        // All markers share one ToggleGroup, so at most one of them is on at a time.
        PageImgs[i].transform.GetComponent<Toggle>().group = ParentToggleGroup;
    }

    /// <summary>
    /// The effect and banner requests run as separate coroutines, so either one may finish first.
    /// startTime is recorded here for the timing log in LoadEffImgFromUrl.
    /// </summary>
    void Start()
    {
        startTime = Time.time;
        //解析特效并加载图片
        StartCoroutine(LoadJsonStringEff((Root_Eff v) =>
        {
            // This runs before LoadJsonStringEff fills the name and count lists. It still works
            // because LoadEffImgFromUrl yields on its first download before LoadSprite reads those
            // lists.
            StartCoroutine(LoadEffImgFromUrl(v));
        }
        ));
        ////解析轮播并加载图片
        StartCoroutine(LoadJsonString((Root v) =>
        {
            StartCoroutine(LoadImgFromUrl(v));//加载资源包获取并创建对应的个数
        }
        ));
    }
    
    //重新加载特效
    public void ReloadEffs()
    {
        //特效信息记录数据清除
        spriteList_Eff.Clear();
        // These are cleared before reloading, so that only the reloaded effects remain.
        spriteList_EffID.Clear();
        spriteList_EffName.Clear();
        spriteList_EffCount.Clear();
        spriteList_EffNmUrl.Clear();
        // Removes the buttons from the previous load. LoadEffImgFromUrl then allocates new arrays.
        foreach (GameObject b in EffectBtn_hp) Destroy(b);
        foreach (GameObject b in EffectBtn_mu) Destroy(b);
        foreach (GameObject b in EffectBtn_sc) Destroy(b);
        //解析特效并加载图片
        StartCoroutine(LoadJsonStringEff((Root_Eff v) =>
        {
            StartCoroutine(LoadEffImgFromUrl(v));
        }
        ));
    }

    void Update()
    {

    }

    //加载特效信息
    public void LoadSprite(int i)
    {
        // rObj.list, spriteList_EffName and spriteList_EffCount are indexed by the same i. A failed
        // picture download skips its Add, so a button takes the picture just added, the last one.
        EffectBtn_hp[i] = Instantiate(OriginEffectBtn_hp_pb, ParentTransform_hp);//为热度特效按钮创造子物体
        // Each button gets an EffectBtnClickHandler whose eff is this effect's list item.
        EffectBtn_hp[i].AddComponent<EffectBtnClickHandler>().eff = rObj.list[i];//子物体分配eff
        EffectBtn_hp[i].GetComponent<Image>().sprite = spriteList_Eff[spriteList_Eff.Count - 1];//遍历给轮播的特效赋值图片和文字
        EffectBtn_hp[i].transform.Find("Text").gameObject.transform.GetComponent<Text>().text = spriteList_EffName[i];
        EffectBtn_hp[i].transform.Find("KanTxt").gameObject.transform.GetComponent<Text>().text = spriteList_EffCount[i].ToString();
        // Only the hot-list button hides its LoadText child.
        EffectBtn_hp[i].transform.Find("LoadText").gameObject.SetActive(false);

        EffectBtn_dt[i] = Instantiate(OriginEffectBtn_dt_pb, ParentTransform_dt);//为特效地图按钮创造子物体
        EffectBtn_dt[i].AddComponent<EffectBtnClickHandler>().eff = rObj.list[i];//子物体分配eff
        EffectBtn_dt[i].GetComponent<Image>().sprite = spriteList_Eff[spriteList_Eff.Count - 1];//遍历给轮播的特效赋值图片和文字
        EffectBtn_dt[i].transform.Find("Text").gameObject.transform.GetComponent<Text>().text = spriteList_EffName[i];
        EffectBtn_dt[i].transform.Find("KanTxt").gameObject.transform.GetComponent<Text>().text = spriteList_EffCount[i].ToString();

        EffectBtn_mu[i] = Instantiate(OriginEffectBtn_mu_pb, ParentTransform_mu);//为特效模型按钮创造子物体
        EffectBtn_mu[i].AddComponent<EffectBtnClickHandler>().eff = rObj.list[i];//子物体分配eff
        EffectBtn_mu[i].GetComponent<Image>().sprite = spriteList_Eff[spriteList_Eff.Count - 1];//遍历给轮播的特效赋值图片和文字

        EffectBtn_sc[i] = Instantiate(OriginEffectBtn_sc_pb, ParentTransform_sc);//为首创特效按钮创造子物体
        EffectBtn_sc[i].AddComponent<EffectBtnClickHandler>().eff = rObj.list[i];//子物体分配eff
        EffectBtn_sc[i].GetComponent<Image>().sprite = spriteList_Eff[spriteList_Eff.Count - 1];//遍历给轮播的特效赋值图片和文字
        EffectBtn_sc[i].transform.Find("Text").gameObject.transform.GetComponent<Text>().text = spriteList_EffName[i];

        Debug.Log("网络加载图片：：" + spriteList_Eff.Count + "-----------------------");
        // The first effect becomes the default selection. UIManager shows its name and picture,
        // and GetEffImgId sets effImageId from its name.
        if (i == 0)
        {
            GameObject.Find("GO").transform.GetComponent<UIManager>().makeName.text = spriteList_EffName[i];
            UIManager.GetInstance.clickGoName = spriteList_EffName[i];//默认第一个资源名称·········

            GetEffImgId(spriteList_EffName[i]);//输出对应的ID

            GameObject.Find("GO").transform.GetComponent<UIManager>().makeImg.sprite = spriteList_Eff[i];
            GameObject.Find("GO").transform.GetComponent<UIManager>().Img_V_BG.sprite = spriteList_Eff[i];
        }
        // If every download so far has succeeded, Count is i + 1 at this point, so this condition
        // holds on every call. For example, with 3 effects it holds at i = 0, 1 and 2.
        if (i == (spriteList_Eff.Count - 1))
        {
            UIManager.GetInstance.GridConnent();
        }
    }

    //设置底部控制按钮  设置延迟问题
    IEnumerator SetInteractable()
    {
        // Waits 4 seconds, then makes the bottom buttons clickable.
        yield return new WaitForSeconds(4f);
        isOnClick = true;
        isBottom_Btn = true;
        SetActive(isBottom_Btn);
    }

    //获取网络特效
    IEnumerator LoadJsonStringEff(System.Action<Root_Eff> _cmd)
    {

        string jsonStr = toEffectUrl;
        WWW www = new WWW(jsonStr);
        yield return www;
        // On a network error or an empty body, the callback never runs and the dictionaries and
        // lists keep their earlier contents.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            jsonStr = www.text;
            jsonStr = jsonStr.Trim();
            if (!string.IsNullOrEmpty(jsonStr))
            {
                // 此处解析拿到的数据
                rObj = JsonMapper.ToObject<Root_Eff>(jsonStr);
                // The lists below are filled only after the callback returns. The coroutine
                // started in the callback has already yielded by then.
                _cmd(rObj);
                spriteList_EffID.Clear();
                spriteList_EffName.Clear();
                spriteList_EffCount.Clear();
                for (int i = 0; i < rObj.list.Count; i++)
                {
                    // A duplicate effect name keeps the later effect's id and URL.
                    spriteList_EffID[rObj.list[i].effectName] = rObj.list[i].id;//将特效名称和ID放在一个字典里
                    spriteList_EffName.Add(rObj.list[i].effectName);//SpriteList_EffName记录的是特效的名称
                    spriteList_EffCount.Add(rObj.list[i].popCount);//SpriteList_EffCount记录的是特效的热度值
                    spriteList_EffNmUrl[rObj.list[i].effectName] = rObj.list[i].effectUrl;//记录特效名称对应特效Url
                }

                // Tells ButtonScrollListHP how many effect items exist.
                ButtonScrollListHP.GetInstance.maxIndex = rObj.list.Count;
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// 特效列表图片资源
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadEffImgFromUrl(Root_Eff root)
    {
        // The four button arrays are sized to the full effect count, even though a failed download
        // leaves its slot empty.
        spriteList_Eff.Clear();
        List<ListItem_Eff> imgsInfo = root.list;

        EffectBtn_hp = new GameObject[imgsInfo.Count];
        EffectBtn_dt = new GameObject[imgsInfo.Count];
        EffectBtn_mu = new GameObject[imgsInfo.Count];
        EffectBtn_sc = new GameObject[imgsInfo.Count];

        // Downloads one picture at a time, and each yield waits for that download to finish.
        for (int i = 0; i < imgsInfo.Count; i++)
        {
            WWW www = new WWW(imgsInfo[i].effImageUrl);//特效列表图片
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                // LoadImageIntoTexture resizes this texture to the decoded picture's size.
                Texture2D t = new Texture2D(0, 0);
                www.LoadImageIntoTexture(t);
                Rect rect = new Rect(0, 0, t.width, t.height);//锚点 中心 转图片
                // A pivot of (0, 0) puts the sprite's origin at its bottom-left corner.
                Sprite s = Sprite.Create(t, rect, new Vector2(0, 0));//精灵Image格式
                //通过Url获取到的精灵添加到服务器获取的数据数组中----还没来得及创建子物体--------
                spriteList_Eff.Add(s);
                Debug.Log(spriteList_Eff.Count + "特效图片数量·········");
                // The placeholder buttons are destroyed once as many pictures are in as there are
                // placeholders, or effects if fewer. For example, 3 placeholders go with the third.
                if (spriteList_Eff.Count == Mathf.Min(loadDfHpBtns.Length, imgsInfo.Count))
                {
                    for (int j = 0; j < loadDfHpBtns.Length; j++)
                    {
                        Destroy(loadDfHpBtns[j]);
                    }
                }
                //为创建的子物体进行赋值动作
                if (spriteList_Eff.Count == imgsInfo.Count)
                {
                    //下载用时
                    startTime = Time.time - startTime;
                    Debug.Log("www加载用时:------------------------------------------------" + startTime);
                    isOnClick = true;
                    isBottom_Btn = true;
                    SetActive(isBottom_Btn);
                    //同时激活控制切换按钮
                    EffBtnType_Ctrl.GetInstance.SetActive(true);
                }
                // This runs after the check above, so on the last picture the buttons are enabled
                // before its button is built.
                LoadSprite(i);
            }
            www.Dispose();
        }

        // After the loop, waits for the end of the frame and then sets isTime on both scroll
        // lists. The TX list is found by a fixed path under MainUI.
        yield return new WaitForEndOfFrame();
        ButtonScrollListHP.GetInstance.isTime = true;
        Debug.Log("名字啊------------" + GameObject.Find("MainUI").transform.Find("Effectpage/Img_BG/EffList/Eft_List/ScrollPanel").name);
        Transform scrollPanel = GameObject.Find("MainUI").transform.Find("Effectpage/Img_BG/EffList/Eft_List/ScrollPanel");
        scrollPanel.GetComponent<ButtonScrollListTX>().isTime = true;
    }

    //获取Id号码方法
    public int GetEffImgId(string effName)//传入Effect特效图片的名字
    {
        Debug.Log("获取特效ID号的名称：：：：：" + effName);
        // A linear scan of the keys. If effName is absent, effectImageId keeps its previous value
        // and that value is returned.
        foreach (var keys in spriteList_EffID.Keys)
        {
            if (keys == effName)
            {
                effImageId = spriteList_EffID[keys];
            }
        }
        return effImageId;
    }

    //获取特效图片Url方法
    public string GetImgEffUrl(string effName)//传入Effect特效图片的名字
    {
        Debug.Log("获取特效Url的地址：：：：：" + effName);
        // When effImageId is 1, each key that differs from effName sets the fixed fallback URL.
        // The result is whichever assignment the dictionary's enumeration reaches last. If the
        // name is absent and the id is not 1, the previous ImageEffUrl is returned.
        foreach (var keys in spriteList_EffNmUrl.Keys)
        {
            if (keys == effName)
            {
                ImageEffUrl = spriteList_EffNmUrl[keys];
            }
            else
            {
                if (effImageId == 1)
                {
                    ImageEffUrl = "http://cdn.example/fire.unity3d";
                }
            }
        }
        return ImageEffUrl;
    }

    /// <summary>
    /// Holds the time from Start until all effect pictures load, and afterwards the elapsed
    /// seconds.
    /// </summary>
    private double startTime;

    //轮播信息
    IEnumerator LoadJsonString(System.Action<Root> _cmd)
    {
        // Substitutes home_page as the place parameter.
        string jsonStr = string.Format(toRoastUrl, homePage);
        Debug.Log("轮播图············" + jsonStr);
        WWW www = new WWW(jsonStr);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            jsonStr = www.text;
            jsonStr = jsonStr.Trim();
            if (!string.IsNullOrEmpty(jsonStr))
            {
                // 此处解析拿到的数据
                Root r = JsonMapper.ToObject<Root>(jsonStr);
                // Receives the parsed banner list; a failed or empty response never calls it.
                _cmd(r);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// 资源URL获取资源的数量·
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadImgFromUrl(Root root)
    {
        spriteList.Clear();
        //创建空间 加载对应的信息信息
        List<ListItem> imgsInfo = root.list;

        // Both arrays are sized to the banner count, which LoadBannerSprite relies on.
        RoastImgs = new GameObject[imgsInfo.Count];
        PageImgs = new GameObject[RoastImgs.Length];

        // A null list shows the login-error panel through LoginBtnCtrl on the UIManger object and
        // sets cursorInt to 6.
        if (imgsInfo == null)
        {
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.SetActive(true);//加载界面
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.transform.GetChild(0).GetComponent<Text>().text = "网络错误,请重新登录";
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().cursorInt = 6;
        }

        try
        {
            for (int i = 0; i < imgsInfo.Count; ++i)
            {
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("抛出异常：" + e.Message);
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.SetActive(true);//加载界面
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().RegProImg.transform.GetChild(0).GetComponent<Text>().text = "网络错误,请重新登录";
            GameObject.Find("UIManger").transform.GetComponent<LoginBtnCtrl>().cursorInt = 6;
        }


        // Downloads the banners one at a time, in list order.
        for (int i = 0; i < imgsInfo.Count; ++i)
        {
            WWW www = new WWW(imgsInfo[i].imageUrl);//游戏UI-首张广告图
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D t = new Texture2D(0, 0);
                www.LoadImageIntoTexture(t);
                Rect rect = new Rect(0, 0, t.width, t.height);//锚点 中心 转图片
                Sprite s = Sprite.Create(t, rect, new Vector2(0, 0));//精灵Image格式
                spriteList.Add(s);

                Debug.Log("轮播的数量：：：" + spriteList.Count);
                //这里的代码执行如果 判断是小于0 就说明云端没有轮播的数据，那么久销毁界面加载过程中的那个轮播的设定的数据
                if (spriteList.Count > 0)//如果可以正常运行的话----------------执行以下的代码
                {
                    // The placeholder banner is destroyed as soon as the first real banner
                    // arrives.
                    Destroy(loadDfBanner);//销毁设定的界面的轮播的数据
                }
                // When the last banner picture arrives, the code waits one frame, enables the
                // Slideshow on the IsSlideShow-tagged object, and only then builds that banner.
                if (spriteList.Count == imgsInfo.Count)
                {
                    Debug.Log("轮播图集的总长度：：；；" + spriteList.Count + "-----返回信息的数量-------" + imgsInfo.Count);
                    yield return null;
                    //开启启动按钮开启
                    GameObject.FindGameObjectWithTag("IsSlideShow").transform.GetComponent<Slideshow>().enabled = true;
                    for (int j = 0; j < (PageImgs.Length - 1); j++)
                    {
                    }
                }
                LoadBannerSprite(i);
            }
            www.Dispose();
        }
        yield return new WaitForEndOfFrame();
    }

    //设置界面底部控制是否可以点击的方法
    public void SetActive(bool isActive)
    {
        Bottom_Btns[0].transform.GetComponent<Button>().interactable = true;
        // Each entry must carry a Button. Every one of them ends with interactable set to
        // isActive.
        for (int i = 0; i < Bottom_Btns.Length; i++)
        {
            Bottom_Btns[i].transform.GetComponent<Button>().interactable = isActive;
        }
    }
}

//----------登录响应信息
public class JsonLogin
{
    /// <summary>
    /// LitJson maps JSON properties onto these public fields by name, so renaming a field stops it
    /// from being filled.
    /// </summary>
    public string code;
    public string token;
    public string message;
}

//------------是否已经晒图
public class JsonImgCount
{
    /// <summary>
    /// Field names must match the JSON keys for LitJson to fill them.
    /// </summary>
    public string code;
    public int scanCount;
    public string imgId;
    public string message;
}

//-------------获取已领取红包列表
public class JsonRedList
{
    /// <summary>
    /// Field names must match the JSON keys for LitJson to fill them.
    /// </summary>
    public string code;
    public string imgIdTags;
    public string message;
    public int gbNumber;
    public int scanCount;
}

//-------------发送领取红包
public class JsonSend
{
    /// <summary>
    /// Field names must match the JSON keys for LitJson to fill them.
    /// </summary>
    public string code;
    public string message;
}
