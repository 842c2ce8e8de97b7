/*
 * Plays downloaded 3D effects where the user taps. Each frame Update calls ClickScreen. A tap that
 * is off the UI and outside FuCardMannger scanning resets the camera and starts InstEff to fetch
 * an AssetBundle if effName is not loaded yet. It then matches the URL-derived name from
 * GetImgsFromInterface against AllEffGoes and passes the matched prefab, held in effPrefabs, to an
 * Eff_ method chosen by effect id. Those methods share go, worldPos and the one-shot isInst flag,
 * and record instances in AllGoes. Update shows download progress on clickScreenImg until
 * DelayHidden fades it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using EasyAR;
using UnityEngine.Networking;
using System.Collections.Generic;

/// <summary>
/// 加载打开UI唯一一个脚本
/// </summary>
public class MainScreen : MonoBehaviour
{

    /// <summary>
    /// Awake sets this to the most recently awakened instance; GetInstance only reads it, so it is
    /// null before any MainScreen has woken.
    /// </summary>
    public static MainScreen Instance;
    #region 单例模式
    public static MainScreen GetInstance { get { return MainScreen.Instance; } }
    #endregion

    #region 添加特效功能实现需要的字段

    #region 异步网络加载
    /// <summary>
    /// The current bundle download: Update reads its progress while isloadasset is set, DelayHidden
    /// reads it for the final percentage, and DestoryAllGoes disposes it.
    /// </summary>
    private UnityWebRequest request;
    /// <summary>
    /// Bundle from the last finished download, or null when it failed; DelayHidden picks its
    /// message from this value.
    /// </summary>
    public AssetBundle ab;
    private string effBtn;
    /// <summary>
    /// Prefab loaded from the last bundle; its asset name is what ClickScreen later compares with
    /// the name cut from the effect URL.
    /// </summary>
    public GameObject effGoAb;
    //特效根目录
   public GameObject clickScreenImg;
    #endregion
    /****************************3D特效所需要的参数****************************/
    //特效预制体
    GameObject effPrefabs = null;
    //实例化物体
    GameObject go = null;
    /// <summary>
    /// Holds the 54 instances made by the latest Eff_Sword call and is replaced on each call.
    /// </summary>
    GameObject[] goes = null;
    /// <summary>
    /// Empty object used as the homing target of the latest tracking missile, destroyed together
    /// with it after 5 s.
    /// </summary>
    GameObject goNull = null;
    //所有动画名称的集合
    public List<GameObject> AllEffGoes = new List<GameObject>();
    /// <summary>
    /// Kept in step with AllEffGoes, because InstEff appends to both at once, so index i here is
    /// the effName that was current when prefab i arrived. ClickScreen checks this list before
    /// starting a download.
    /// </summary>
    public List<string> AllEffGoesName = new List<string>();
    /// <summary>
    /// The address InstEff downloads from; the name passed to InstEff is overwritten by the last
    /// segment of this address.
    /// </summary>
    public string url = "http://assets.example/fire.unity3d";
    /// <summary>
    /// 屏幕-点击
    /// </summary>
    Vector3 screenPos;
    /// <summary>
    ///  鼠标-点击的时候赋值
    /// </summary>
    Vector3 mousePos;
    /// <summary>
    /// 世界-点击
    /// </summary>
    Vector3 worldPos;
    /// <summary>
    /// 播放攻破音频
    /// </summary>
    private AudioSource mAudioSource;
    /// <summary>
    /// Played on a loop by Eff_Brick through the AudioSource found in Awake.
    /// </summary>
    public AudioClip BruceLi_Clip;
    /// <summary>
    /// Eff_Brick sets this to true right before testing it.
    /// </summary>
    public bool isPlay = true;
    //存储所有特效物体的列表
    private List<GameObject> AllGoes = new List<GameObject>();
    //是否实例化单例
    public bool isInst = true;
    /// <summary>
    /// Origin of the Eff_Sword grid: left column x, row spacing y, depth z. Eff_Brick overwrites x
    /// and y with its loop bounds, and Eff_Sword restores these values only while isInst is true.
    /// </summary>
    private float x = -7.5f;
    private float y = 3f;
    private float z = 10f;
    #endregion
    #region 加载的事件
    private void Awake()
    {
        // With several MainScreen objects, the last one to wake holds the static Instance.
        Instance = this;
        // Taken from this same GameObject; Eff_Brick and DestoryAllGoes set its clip, volume,
        // pitch and loop.
        mAudioSource = gameObject.GetComponent<AudioSource>();
        // Default effect name, used until GetEffName copies a new one from UIManager.
        effName = "三味真火";
    }
    // Use this for initialization
    void Start()
    {

    }
    public string effName;
    public GameObject LookAtPoint;//特效默认参考物体
    /// <summary>
    /// 协程异步加载特效
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    #region 异步网络加载

    private IEnumerator InstEff(string str)
    {
        // The overlay is shown at once, before the request exists; Update takes over its text once
        // isloadasset is set.
        clickScreenImg.SetActive(true);
        foreach (Graphic item in clickScreenImg.GetComponentsInChildren<Graphic>())
        {
            // A zero duration makes every Graphic opaque at once, undoing the fade to zero left by
            // the previous DelayHidden.
            item.CrossFadeAlpha(1, 0, true);
        }
        Debug.Log("当前时间：" + System.DateTime.Now);
        Debug.Log("GetImgsFromInterface.GetInstance.GetImgEffUrl(UIManager.GetInstance.clickGoName)  地址：：" + url);
        // The download uses the url field, not str; str is rebuilt from the same address below.
        request = UnityWebRequest.GetAssetBundle(url);
        // Set only after the request exists, because Update reads request.downloadProgress
        // whenever this flag is true.
        isloadasset = true;
        // Suspends the coroutine until the download finishes or fails.
        yield return request.Send();
        ab = ((DownloadHandlerAssetBundle)request.downloadHandler).assetBundle;
        // A failed download has no bundle: DelayHidden shows the error and the next tap tries again.
        if (ab == null)
        {
            yield break;
        }
        //截切URL
        string[] urlArray = url.Split('/');//截取URL下载的地址
        // The last path segment is the bundle file name, and Trim drops surrounding spaces, so an
        // address ending in "/Boom.unity3d " gives "Boom.unity3d".
        str = urlArray[urlArray.Length - 1].Trim();//截取特效预制体URL的最后一个名称
        Debug.Log("数组特效预制体的名称：：：：：：：：------------------------------------------------------" + urlArray[urlArray.Length - 1]);
        Debug.Log("第一次str::::" + str);
        // Everything from the first dot on is dropped: "Boom.unity3d" becomes "Boom", and
        // "a.b.unity3d" would become "a". The result must match the name of a GameObject asset
        // inside the bundle.
        str = str.Split('.')[0];//截取特效预制体URL的最后一个名称并截取URL后缀.unit3d
        Debug.Log("第二次str:::;" + str);
        effGoAb = ab.LoadAsset<GameObject>(str);//截取特别预制体名称_str_从AB包里面进行打开特效预制体
        Debug.Log(effGoAb.name + "特效单独的名称：：：：：：：：：：：" + str.Split('.')[0]);
        #region 添加数组集合功能
        // When this holds, the prefab and the current effName are appended together, so the two
        // lists keep matching indices.
        if (effGoAb.tag != "Food" || effGoAb.tag != "Fruit" || effGoAb.tag != "Tiger")
        {
            AllEffGoes.Add(effGoAb);
            AllEffGoesName.Add(effName);
        }
        #region 判断-添加并显示特效
        Debug.Log("消耗时间：：：：：" + System.DateTime.Now);
        if (effGoAb != null)
        {
            Debug.Log("AllEffGoes[i]==不是空的！！！！！" + effGoAb.transform.name);
        }

        #endregion
        #endregion

    }
    /// <summary>
    /// This sets the overlay timeline after a download. Progress text shows for 0.5 s, the ready
    /// message (or the network error, when InstEff got no bundle) for 1 s, then every Graphic fades
    /// over 2 s before the panel is deactivated, about 3.5 s in total.
    /// </summary>
    private IEnumerator DelayHidden()
    {
        clickScreenImg.transform.Find("Text").transform.GetComponent<Text>().text = "正在实例化......" + string.Format("{0:0%}", request.downloadProgress);
        yield return new WaitForSeconds(0.5f);
        clickScreenImg.transform.Find("Text").transform.GetComponent<Text>().text = ab != null ? "实例化完成，点击屏幕加入特效！" : "网络错误,请重新点击屏幕";
        yield return new WaitForSeconds(1f);
        // Only Graphic components take part in the fade; without an includeInactive argument,
        // inactive children are not returned and keep their alpha.
        Component[] comps = clickScreenImg.GetComponentsInChildren<Component>();
        foreach (var item in comps)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0, 2f, true);
            }
        }
        yield return new WaitForSeconds(2f);
        // The panel stays hidden until the next InstEff, which reactivates it and resets every
        // alpha to 1.
        clickScreenImg.SetActive(false);
    }
    /// <summary>
    /// True from the moment InstEff creates a request until Update sees full progress or
    /// DestoryAllGoes runs; while it is true, ClickScreen starts no new download.
    /// </summary>
    private bool isloadasset = false;
    #endregion
    // Update is called once per frame
    /// <summary>
    /// 控制网络加载特效加载地址
    /// </summary>
    void Update()
    {
        // StartCoroutine runs InstEff up to its first yield at once, so a tap that starts a
        // download already sets isloadasset, and the progress text below appears in the same
        // frame.
        ClickScreen();
        if (isloadasset)
        {
            clickScreenImg.SetActive(true);
            Debug.Log("下载进度值：：：：：：：：：" + request.downloadProgress);
            // The "0%" format multiplies by 100 and rounds, so a progress of 0.456 shows as 46%.
            clickScreenImg.transform.Find("Text").transform.GetComponent<Text>().text = "正在实例化......" + string.Format("{0:0%}", request.downloadProgress);
            // Progress is compared with exactly 1, and clearing isloadasset in the same step means
            // DelayHidden starts only once per download.
            if (request.downloadProgress == 1)
            {
                StartCoroutine(DelayHidden());
                isloadasset = false;
            }
        }
    }
    /// <summary>
    /// Copies the name chosen in UIManager into effName; the next tap uses it for both the download
    /// check and the lookups in GetImgsFromInterface.
    /// </summary>
    public void GetEffName()
    {
        effName = UIManager.GetInstance.clickGoName;
    }

    #endregion
    /// <summary>
    /// 对屏幕滑动动画之前的代码
    /// </summary>
    private void ClickScreen()
    {
        //如果点击屏幕
        if (Input.GetMouseButtonDown(0) && !this.gameObject.transform.GetComponent<FuCardMannger>().isScanning)
        {
            //如果点击在UGUI上则返回
            if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                return;
            //点击屏幕则自动摄像机恢复到原来状态
            this.gameObject.transform.GetComponent<FuCardMannger>().ResetCameraPos();
            #region 网络加载特效1
            // A bundle is requested only for a name not yet in AllEffGoesName, and not while a
            // download runs, so each effect is downloaded once per session. The first tap only
            // starts the download. The loop below finds nothing until InstEff has added the
            // prefab, so the effect appears on a later tap.
            if (!AllEffGoesName.Contains(effName) && !isloadasset)
            {
                // Inside InstEff the argument is replaced by the name taken from url, so effName
                // itself only ends up in AllEffGoesName.
                StartCoroutine(InstEff(effName));
                Debug.Log("特效名字effName：：：：：" + effName);
            }
            #endregion
            #region 播放特效功能
            //获取到图片特效ID从接口
            int effId = GetImgsFromInterface.GetInstance.GetEffImgId(effName);
            //获取当前特效URL的名称
            string[] url = GetImgsFromInterface.GetInstance.GetImgEffUrl(effName).Split('/');//截取下载url的地址
            // The same cut as in InstEff, last path segment up to its first dot: an address ending
            // in "/Boom.unity3d" gives "Boom", which can then equal a downloaded prefab's name.
            string effNmUrl = url[url.Length - 1].Split('.')[0];
            Debug.Log("特效ID下标_effId：：：：" + effId + "---------------特效ID下标名称_effNmUrl：：：" + effNmUrl);
            //遍历集合
            for (int i = 0; i < AllEffGoes.Count; i++)
            {
                Debug.Log("特效ID下标名称AllEffGoes[i].transform.name:::" + AllEffGoes[i].transform.name);
                // Compares against the prefab asset's name; every entry with this name is
                // dispatched, so repeated entries would run the effect once each.
                if (AllEffGoes[i].transform.name == effNmUrl)
                {
                    // effPrefabs is the shared input of every Eff_ method and stays set after the
                    // loop, so InstPlate and InstHelicopter instantiate whatever it holds when
                    // they resume.
                    effPrefabs = AllEffGoes[i];
                    // Ids outside 1 to 36 fall through to default and spawn nothing.
                    switch (effId)
                    {
                        case 1:
                            Eff_Fire();//特效-火焰弹
                            break;
                        case 2:
                            Eff_Rmb();//特效-印
                            break;
                        case 3:
                            Eff_Carrier();//特效-炮台
                            break;
                        case 4:
                            Eff_Brick();//特效-红砖
                            break;
                        case 5:
                            Eff_SolarSystem();//特效-太阳系
                            break;
                        case 6:
                            Eff_SeaGod();//特效-海神特效
                            break;
                        case 7:
                            Eff_Gift();//特效-礼物特效
                            break;
                        case 8:
                            Eff_Water();//特效-喷泉
                            break;
                        case 9:
                            Eff_UnderTaker();//特效-殡仪龙骨灰盒
                            break;
                        case 10:
                            Eff_Nuclear();//特效-核弹
                            break;
                        case 11:
                            Eff_Sword();//特效-宝石剑
                            break;
                        case 12:
                            Eff_TrackMissiles();//特效-追踪导弹
                            break;
                        case 13:
                            Eff_IceArrows();//特效-冰霜弓箭
                            break;
                        case 14:
                            Eff_Fairy();//特效-花仙子
                            break;
                        case 15:
                            Eff_Bomb();//特效-炸弹
                            break;
                        case 16:
                            Eff_Snow();//特效-雪花
                            break;
                        case 17:
                            Eff_FireBall();//特效-火球
                            break;
                        case 18:
                            Eff_Dinosaur();//特效-恐龙世界
                            break;
                        case 19:
                            Eff_FireDragon();//特效-火龙
                            break;
                        case 20:
                            Eff_TowerDefense();//特效-塔防小游戏
                            break;
                        case 21:
                            Eff_Tiger();//老虎特效/
                            break;
                        case 22:
                            Eff_AttackRobot();//攻击机器人
                            break;
                        case 23:
                            Eff_HorseRunning();//马🐎奔驰
                            break;
                        case 24:
                            Eff_ShotPlate();//射击-靶子
                            break;
                        case 25:
                            Eff_GiveHouse();//房屋-点赞
                            break;
                        case 26:
                            Eff_LotOfFish();//成群的鱼🐟
                            break;
                        case 27:
                            Eff_PlayHelicopter();//直升机飞机
                            break;
                        case 28:
                            Eff_InsertTree();//插入大树
                            break;
                        case 29:
                            Eff_GreenCoreLight();//绿芯光
                            break;
                        case 30:
                            Eff_McFood();//快捷食物
                            break;
                        case 31:
                            Eff_GearRotating();//齿轮旋转
                            break;
                        case 32:
                            Eff_BigRain();//大雨
                            break;
                        case 33:
                            Eff_ShowFruit();//展示水果
                            break;
                        case 34:
                            Eff_DrivingBoat();//驾驶船
                            break;
                        case 35:
                            Eff_ViolentFire();//暴力火
                            break;
                        case 36:
                            Eff_StormComing();//暴风雨来袭
                            break;
                        default:
                            break;
                    }
                }
            }

            #endregion
        }
    }


    /// <summary>
    ///  特效-火焰弹
    /// </summary>
    public void Eff_Fire()
    {
        // screenPos.z is how far this object's position lies in front of the camera, and the tap
        // point is placed 10 units nearer. With the object 30 units away, the effect appears 20
        // units out along the ray through the tap; a depth at or below zero puts it at or behind
        // the camera.
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        mousePos.z = screenPos.z - 10f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        // Runs on every tap with no isInst gate; each instance is destroyed after 5.5 s but stays
        // listed in AllGoes.
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        AllGoes.Add(go);
        Destroy(go, 5.5f);
    }

    /// <summary>
    /// 特效-印
    /// </summary>
    public void Eff_Rmb()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        mousePos.z = screenPos.z - 20f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        // Needs a Rigidbody on the prefab; VelocityChange gives it 30 units per second along its
        // local -Z at once, regardless of mass.
        go.GetComponent<Rigidbody>().AddRelativeForce(-Vector3.forward * 30f, ForceMode.VelocityChange);
        AllGoes.Add(go);
        Destroy(go, 4);
    }
    /// <summary>
    /// 特效-炮台
    /// </summary>
    public void Eff_Carrier()
    {
        // One-shot: only a call made while isInst is true creates the turret. Later taps do
        // nothing until isInst is set true again, which no method in this class does.
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            AllGoes.Add(go);
            isInst = false;
        }
    }

    /// <summary>
    /// 特效-红砖
    /// </summary>
    public void Eff_Brick()
    {
        if (isInst)
        {
            mAudioSource.enabled = true;
            isPlay = true;
            if (isPlay)
            {
                mAudioSource.clip = BruceLi_Clip;
                mAudioSource.volume = 1f;
                mAudioSource.pitch = 1f;
                mAudioSource.loop = true;
                // DestoryAllGoes clears this clip and turns looping off, but only when AllGoes is
                // not empty.
                mAudioSource.Play();
            }
            Ball_Plane.SetActive(true);
            // Ball_Plane's position, rotation and scale are set for this effect; Eff_Snow,
            // Eff_FireBall and Eff_Dinosaur set their own, and DestoryAllGoes hides it.
            Ball_Plane.transform.position = new Vector3(0, -12f, 48f);
            Ball_Plane.transform.localEulerAngles = new Vector3(0, 0, 0);
            Ball_Plane.transform.localScale = new Vector3(8f, 6f, 10f);
            x = 32;
            y = 12;
            // With x = 32 and y = 12, i runs -30, -26, …, 30 (16 columns) and j runs -11, -9, …,
            // 11 (12 rows), giving 192 bricks at z = 48, each with a newly added Rigidbody.
            for (int i = -30; i < x; i += 4)
            {
                for (int j = -11; j < y; j += 2)
                {
                    go = Instantiate(effPrefabs, new Vector3(i, j, 48), Quaternion.identity);
                    go.AddComponent<Rigidbody>();
                    AllGoes.Add(go);
                }
            }
            // From the next tap on, the else branch fires bullets instead of building the wall
            // again.
            isInst = false;
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only a tap whose ray hits a collider fires a bullet.
            if (Physics.Raycast(ray, out hit))
            {
                go = Instantiate(prefabBullet, start_Transform.position, Quaternion.identity);
                dir = hit.point - start_Transform.position;
                // dir is not normalised, so speed grows with distance: a hit 20 units from
                // start_Transform gives 200 units per second.
                go.GetComponent<Rigidbody>().AddForce(dir * 10f, ForceMode.VelocityChange);
                AllGoes.Add(go);
            }
        }
    }
    /// <summary>
    /// 特效-太阳系
    /// </summary>
    public void Eff_SolarSystem()
    {
        if (isInst)
        {
            worldPos = new Vector3(0f, 50f, 200f);
            go = Instantiate(effPrefabs, worldPos, new Quaternion(0f, 180f, 0f, 0f));
            isInst = false;
        }
        // This sits outside the isInst check, so each later tap appends go again, whichever object
        // it last referred to. AllGoes can therefore hold repeats, and DestoryAllGoes destroys
        // each entry.
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-海神特效
    /// </summary>
    public void Eff_SeaGod()
    {
        if (isInst)
        {
            worldPos = new Vector3(0f, -20f, 120f);
            go = Instantiate(effPrefabs, worldPos, new Quaternion(0f, 180f, 0f, 0f));
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-礼物特效
    /// </summary>
    public void Eff_Gift()
    {
        if (isInst)
        {
            worldPos = new Vector3(1f, 0f, -15f);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            go.transform.localEulerAngles = new Vector3(-15f, 0f, 0f);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-喷泉
    /// </summary>
    public void Eff_Water()
    {
        if (isInst)
        {
            worldPos = new Vector3(0f, 3f, -15f);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            go.transform.localEulerAngles = new Vector3(-30f, 0f, 0f);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-殡仪龙骨灰盒
    /// </summary>
    public void Eff_UnderTaker()
    {
        if (isInst)
        {
            worldPos = new Vector3(0f, 0f, -30f);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            isInst = false;
        }
        AllGoes.Add(go);
    }

    /// <summary>
    /// 特效-核弹
    /// </summary>
    public void Eff_Nuclear()
    {
        // isInst is tested but not cleared here, so a new bomb spawns on each tap at this object's
        // own depth as long as isInst stays true.
        if (isInst)
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            mousePos = Input.mousePosition;
            mousePos.z = screenPos.z;
            worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            AllGoes.Add(go);
            Destroy(go, 4);
        }
    }
    /// <summary>
    /// 特效-宝石剑
    /// </summary>
    public void Eff_Sword()
    {
        if (isInst)
        {
            // Restores the grid origin after Eff_Brick has changed x and y, but only once; isInst
            // = !isInst here is the same as setting it false.
            x = -7.5f;
            y = 3f;
            z = 10f;
            isInst = !isInst;
        }
        // A new array is made on each call; the previous swords stay listed in AllGoes until their
        // timed Destroy.
        goes = new GameObject[54];
        for (int i = 0; i < goes.Length; i++)
        {
            // Nine rows of six: row r = i / 6 sits at height (5 − r)·y and column i % 6 sits at x
            // + 3·column. With x = -7.5, y = 3 and z = 10, that spans x from -7.5 to 7.5 and
            // heights 15, 12, …, -9.
            if (i < 6)
            {
                worldPos = new Vector3(x + i * 3, y * 5, z);
            }
            else if (i < 12)
            {
                worldPos = new Vector3(x + (i - 6) * 3, y * 4, z);
            }
            else if (i < 18)
            {
                worldPos = new Vector3(x + (i - 12) * 3, y * 3, z);
            }
            else if (i < 24)
            {
                worldPos = new Vector3(x + (i - 18) * 3, y * 2, z);
            }
            else if (i < 30)
            {
                worldPos = new Vector3(x + (i - 24) * 3, y * 1, z);
            }
            else if (i < 36)
            {
                worldPos = new Vector3(x + (i - 30) * 3, y * 0, z);
            }
            else if (i < 42)
            {
                worldPos = new Vector3(x + (i - 36) * 3, -1 * y, z);
            }
            else if (i < 48)
            {
                worldPos = new Vector3(x + (i - 42) * 3, -2 * y, z);
            }
            else if (i < 54)
            {
                worldPos = new Vector3(x + (i - 48) * 3, -3 * y, z);
            }
            goes[i] = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            goes[i].transform.localEulerAngles = new Vector3(0f, -140f, 0f);
            // Needs a Rigidbody on the prefab; applies a -500 push along Z at the sword's own
            // position in the default Force mode.
            goes[i].GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(0f, 0f, -500f), worldPos);
            // Every sword but the last has its AudioSource disabled, so one sound plays per volley
            // instead of 54.
            if (i < goes.Length - 1)
            {
                goes[i].transform.GetComponent<AudioSource>().enabled = false;
            }
            AllGoes.Add(goes[i]);
            Destroy(goes[i], 5);
        }
    }

    /// <summary>
    /// 特效-追踪导弹
    /// </summary>
    public void Eff_TrackMissiles()
    {
        // isInst is not cleared here, so a missile and its target are made on each tap while
        // isInst is true.
        if (isInst)
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            mousePos = Input.mousePosition;
            mousePos.z = screenPos.z - 18f;
            worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            go = Instantiate(effPrefabs, new Vector3(0f, 0.5f, -38f), Quaternion.identity);
            goNull = new GameObject();
            goNull.transform.position = worldPos;
            // Needs an EffectSettings component on the prefab; its Target is the empty object at
            // the tap point, 18 units nearer than this object.
            go.transform.GetComponent<EffectSettings>().Target = goNull;
        }
        // These calls run even when isInst is false, acting on the go and goNull left by the
        // latest call.
        AllGoes.Add(go);
        Destroy(go, 5);
        Destroy(goNull, 5);
    }
    /// <summary>
    /// 特效-冰霜弓箭
    /// </summary>
    public void Eff_IceArrows()
    {
        if (isInst)
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            mousePos = Input.mousePosition;
            mousePos.z = screenPos.z - 25f;
            worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            AllGoes.Add(go);
            Destroy(go, 11);
        }
    }
    /// <summary>
    /// 特效-花仙子
    /// </summary>
    public void Eff_Fairy()
    {
        if (isInst)
        {
            worldPos = new Vector3(0f, 1f, -35f);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            go.transform.localEulerAngles = new Vector3(-60f, 0f, 0f);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-炸弹
    /// </summary>
    public void Eff_Bomb()
    {
        if (isInst)
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            mousePos = Input.mousePosition;
            mousePos.z = screenPos.z - 30f;
            worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            go = Instantiate(effPrefabs, worldPos, new Quaternion(10f, 180f, 0f, 0f));
            AllGoes.Add(go);

            Destroy(go, 5);
        }
    }
    public GameObject Ball_Plane;
    private Ray ray;
    private RaycastHit hit;
    public GameObject prefabBullet;
    public Transform start_Transform;
    private GameObject bulletForce;
    private Vector3 dir;

    /// <summary>
    /// 特效-雪花
    /// </summary>
    public void Eff_Snow()
    {
        // Ball_Plane is placed on every call, before the isInst check, so it shows even when no
        // new snow is made.
        Ball_Plane.SetActive(true);
        Ball_Plane.transform.position = new Vector3(0, -6f, 3f);
        Ball_Plane.transform.localScale = new Vector3(8f, 1f, 6f);
        if (isInst)
        {
            worldPos = new Vector3(0f, 30f, 5f);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-火球
    /// </summary>
    public void Eff_FireBall()
    {
        Ball_Plane.SetActive(true);
        Ball_Plane.transform.position = new Vector3(0, 0f, 28f);
        Ball_Plane.transform.localScale = new Vector3(8f, 6f, 6f);
        Ball_Plane.transform.localEulerAngles = new Vector3(-15, 0, 0);
        if (isInst)
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            mousePos = Input.mousePosition;
            mousePos.z = screenPos.z;
            worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
            // Needs AwakeFireBall and a Rigidbody on the prefab.
            go.GetComponent<AwakeFireBall>().enabled = true;
            // The force reuses worldPos.x and worldPos.y with 1500 on Z and is applied in Force
            // mode at the spawn point; the next call adds 20 units per second upward at once.
            go.GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(worldPos.x, worldPos.y, 1500), worldPos);
            go.GetComponent<Rigidbody>().AddForce(Vector3.up * 20, ForceMode.VelocityChange);
            AllGoes.Add(go);
            Destroy(go, 15);
        }

    }
    /// <summary>
    /// 特效-恐龙世界
    /// </summary>
    public void Eff_Dinosaur()
    {
        if (isInst)
        {
            // The whole effect, including the Ball_Plane setup, runs only once while isInst is
            // true.
            Ball_Plane.SetActive(true);
            Ball_Plane.transform.position = new Vector3(0f, -20f, 28f);
            Ball_Plane.transform.localScale = new Vector3(5f, 6f, 1f);
            go = Instantiate(effPrefabs);
            isInst = false;
            AllGoes.Add(go);
        }
    }
    /// <summary>
    /// 特效-火龙
    /// </summary>
    public void Eff_FireDragon()
    {
        if (isInst)
        {
            worldPos = new Vector3(0f, -150f, 420f);
            go = Instantiate(effPrefabs, worldPos, new Quaternion(0, 180f, 0f, 0f));
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-塔防小游戏
    /// </summary>
    public void Eff_TowerDefense()
    {
        if (isInst)
        {
            // worldPos is written here but not passed to Instantiate, so the prefab keeps its own
            // stored position.
            worldPos = new Vector3(0f, -128f, 588f);
            go = Instantiate(effPrefabs);
            isInst = false;
        }
        AllGoes.Add(go);
    }

    /// <summary>
    /// 特效-老虎
    /// </summary>
    public void Eff_Tiger()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        // A positive offset puts the tiger beyond this object: with the object 30 units away, it
        // appears 58 units out along the tap ray.
        mousePos.z = screenPos.z + 28f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, new Quaternion(0, 90f, 0f, 0f));
        AllGoes.Add(go);
        // Spawns on every tap, and each tiger is removed after 11.88 s.
        Destroy(go, 11.88f);
    }
    /// <summary>
    ///  特效-攻击机器人
    /// </summary>
    public void Eff_AttackRobot()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-马🐎奔驰
    /// </summary>
    public void Eff_HorseRunning()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        // Placed 180 units beyond this object's depth and scaled eight times; with no timed
        // Destroy it stays until DestoryAllGoes.
        mousePos.z = screenPos.z + 180f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, 178f, 0f);
        go.transform.localScale = new Vector3(8f, 8f, 8f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-射击-靶子
    /// </summary>
    public void Eff_ShotPlate()
    {

        // Started by name, so each tap starts its own coroutine and several can run at once;
        // StopAllCoroutines in DestoryAllGoes ends them.
        StartCoroutine("InstPlate");
    }
    /// <summary>
    /// 协程实例化靶子
    /// </summary>
    /// <returns></returns>
    private IEnumerator InstPlate()
    {
        // Two targets, each after its own random delay of 0.1 to 1 s.
        yield return new WaitForSeconds(Random.Range(0.1f, 1f));
        // The int Range excludes its maximum, so x is one of -2…2 and z = -30 + (-1…5), between
        // -31 and -25.
        worldPos = new Vector3(Random.Range(-2, 3), 0f, -30 + Random.Range(-1, 6));
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(-30f, 0f, 0f);
        AllGoes.Add(go);
        yield return new WaitForSeconds(Random.Range(0.1f, 1f));
        worldPos = new Vector3(Random.Range(-2, 3), 0f, -30 + Random.Range(-1, 6));
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(-30f, 0f, 0f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-房屋-点赞
    /// </summary>
    public void Eff_GiveHouse()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-成群的鱼🐟
    /// </summary>
    public void Eff_LotOfFish()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        // Placed 108 units beyond this object's depth, with no timed Destroy.
        mousePos.z = screenPos.z + 108f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, 90f, -15f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-直升机飞机
    /// </summary>
    public void Eff_PlayHelicopter()
    {
        StartCoroutine("InstHelicopter");
    }
    private IEnumerator InstHelicopter()
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 1f));
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        mousePos.z = screenPos.z - 30f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        // The tap position is read after each wait, so the helicopter appears where the pointer is
        // at that moment. Offsets: x within ±1.5, y one of 0, 1 or 2 (int Range), z plus 0 to 30.
        go = Instantiate(effPrefabs, new Vector3(worldPos.x + Random.Range(-1.5f, 1.5f), worldPos.y + Random.Range(0, 3), worldPos.z + Random.Range(0f, 10f) * 3), Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        AllGoes.Add(go);
        yield return new WaitForSeconds(Random.Range(0.1f, 1f));
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        mousePos.z = screenPos.z - 30f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, new Vector3(worldPos.x + Random.Range(-1.5f, 1.5f), worldPos.y + Random.Range(0, 3), worldPos.z + Random.Range(0f, 10f) * 3), Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-插入大树
    /// </summary>
    public void Eff_InsertTree()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        mousePos.z = screenPos.z - 10f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, -80f, 0f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-绿芯光
    /// </summary>
    public void Eff_GreenCoreLight()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        mousePos.z = screenPos.z - 32f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(1.72f, -90f, 90f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-快捷食物
    /// </summary>
    public void Eff_McFood()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-齿轮旋转
    /// </summary>
    public void Eff_GearRotating()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;

        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-大雨
    /// </summary>
    public void Eff_BigRain()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;

        }
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-展示水果
    /// </summary>
    public void Eff_ShowFruit()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;
        }
        AllGoes.Add(go);
    }
    /// <summary>
    ///  特效-驾驶船
    ///  _DrivingBoat
    /// </summary>
    public void Eff_DrivingBoat()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        // Placed 200 units beyond this object's depth and turned 180 degrees about Y, with no
        // timed Destroy.
        mousePos.z = screenPos.z + 200f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        AllGoes.Add(go);
    }
    /// <summary>
    /// 特效-暴力火
    /// </summary>
    public void Eff_ViolentFire()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        mousePos = Input.mousePosition;
        // Spawns on every tap, 35 units nearer than this object's depth.
        mousePos.z = screenPos.z - 35f;
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        go = Instantiate(effPrefabs, worldPos, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        AllGoes.Add(go);

    }
    /// <summary>
    /// 特效-暴风雨来袭
    /// </summary>
    public void Eff_StormComing()
    {
        if (isInst)
        {
            go = Instantiate(effPrefabs);
            isInst = false;
        }
        AllGoes.Add(go);

    }

    /// <summary>
    /// 销毁所有的特效物体-实例化的物体
    /// </summary>
    public void DestoryAllGoes()
    {
        // Ends InstEff, DelayHidden, InstPlate and InstHelicopter, so none of them can add new
        // instances after the list is cleared below.
        StopAllCoroutines();
        // A download still running stops with InstEff, and Update shows its progress no more.
        if (request != null)
        {
            request.Dispose();
        }
        // Without this reset, ClickScreen would never start another download.
        isloadasset = false;
        // The audio is reset only inside this check, so with an empty AllGoes the clip and looping
        // set by Eff_Brick stay as they are.
        if (AllGoes.Count > 0)
        {
            for (int i = 0; i < AllGoes.Count; i++)
            {
                Destroy(AllGoes[i]);
            }
            //销毁后对列表进行清空
            AllGoes.Clear();
            mAudioSource.clip = null;
            mAudioSource.pitch = 1;
            mAudioSource.volume = 0.5f;
            mAudioSource.loop = false;
        }
        // Hidden in every case; isInst is left unchanged, so one-shot effects that have already
        // run stay spent.
        Ball_Plane.SetActive(false);
    }
}
