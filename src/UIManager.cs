/*
 * Drives the app's page navigation and its like and favourite features from one MonoBehaviour,
 * reached through a static instance set in Awake. Button handlers choose which UIGoes page is
 * active and start or stop the AR camera, the background audio and the spawned effects through
 * sibling components on the same GameObject. Three requests (effect detail, like or favourite
 * toggle, favourites list) share one path: format a URL with the saved token, fetch it in a
 * coroutine, parse the JSON with JsonUtility, store the status and counts in fields, then start a
 * coroutine that updates sprites and counters one frame later. A status of "02" loads the Login
 * scene. An Android proxy class forwards activity results to a C# delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

//-------------↓监听器↓-------------
public class UniActivityListener : AndroidJavaProxy
{
	/// <summary>
	/// Matches the Java onActivityResult signature, so a handler assigned here gets the request
	/// code, result code and data object as they arrive.
	/// </summary>
	public delegate void ActivityResultDelegate(int requestCode, int resultCode, AndroidJavaObject data);
	public ActivityResultDelegate onActivityResultListener;
	/// <summary>
	/// The base constructor names the Java interface this proxy implements, and Java calls to it
	/// are routed by method name to the same-named C# method below.
	/// </summary>
	public UniActivityListener() : base("com.unity3d.player.UnityActivityListener") {}

	//接收安卓返回的结果(Data)
	public void onActivityResult(int requestCode, int resultCode, AndroidJavaObject data)
	{
		// With no listener assigned, the result is dropped without any error.
		if (onActivityResultListener != null)
		{
			onActivityResultListener(requestCode, resultCode, data);
		}
	}
}
//-------------↑监听器↑-------------
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so GetInstance returns null until this component has woken, and a second
	/// UIManager would replace it.
	/// </summary>
	static UIManager Instance;

	public static UIManager GetInstance
	{
		get { return Instance; }
	}

	public GameObject ArCamera;

	/// <summary>
	/// While true, BtnChangeEvent shows the delete panel instead of switching pages.
	/// </summary>
	public bool isShowMyF_DelPanel;//特效删除界面显示收藏界面
	public GameObject MyF_NotCollect;
	public Button CollectEditBtn;

	public GameObject[] homeGridConnent;
	public GameObject[] makeGridConnent;
	public GameObject[] effdetalGridConnent;

	Dictionary<string, int> Eff_Zan = new Dictionary<string, int>();
	Dictionary<string, int> Eff_Cang = new Dictionary<string, int>();
	Dictionary<string, int> Eff_Watch = new Dictionary<string, int>();

	/// <summary>
	/// Read from the PlayerPrefs key mToken in Awake and inserted into every request URL.
	/// </summary>
	public string tokenCode; //登录成功后获取到的token码//-----------------------------
	/// <summary>
	/// Holds the last status returned by any of the three requests: "00" updates the UI, "01" is
	/// only logged (or empties the favourites list), and "02" loads the Login scene.
	/// </summary>
	private string statusNumber;//获取的状态码//--------------------------------

	/// <summary>
	/// Format template where {0} is the effect id and {1} the token.
	/// </summary>
	string specialDetailsUrl = "http://203.0.113.10:8080/ar/app/specialDetails.do?id={0}&token={1}";
	int mColCount; //收藏的数量
	int mfabCount; //点赞的数量
	int mEffName;
	/// <summary>
	/// Summary of the last detail response, logged only when its status is "01".
	/// </summary>
	string effInfo;//失败的共同信息


	/// <summary>
	/// Used as the make page title and as the key added to or removed from effNames when a
	/// favourite toggle succeeds.
	/// </summary>
	public string clickGoName;
	/// <summary>
	/// Effect id sent with the detail and toggle requests, so it has to be set before ClickEffBtn,
	/// ClickXinBtn or ClickDianZan run.
	/// </summary>
	public int imgId;
	bool isFab;
	bool isColl;



	/// <summary>
	/// {0} is the effect id, {1} the token and {2} the selector, where 1 means like and 2 means
	/// favourite.
	/// </summary>
	string giveLikeOrCollUrl = "http://203.0.113.10:8080/ar/app/giveLikeOrColl.do?id={0}&token={1}&parameter={2}";
	int likeOrCollPara;//用在此列表中进行点击收藏或喜欢：1->点赞   2->收藏
	/// <summary>
	/// The list page ("fh" or "tx") that BtnReturnAROrTxOrSc returns to when it is passed "Params".
	/// </summary>
	public string btnParams;

	public Text shoucangNumber;
	public GameObject[] btnGridConnent;

	string effSingleName;
	/// <summary>
	/// Names of favourited effects. It is filled from the favourites list, edited on each favourite
	/// toggle, and matched against button labels to decide which favourites show.
	/// </summary>
	public List<string> effNames = new List<string>();

	public Sprite YesShouImg;
	public Sprite NotShouImg;
	public GameObject ShoucangImg;

	public Text dianzanNumber;
	string dianZanEffName;
	public List<string> dianZanEffNames = new List<string>();
	public Sprite YesZanImg;
	public Sprite NotZanImg;
	public GameObject DianZanImg;

	public Button[] btns;
	public string btnIndex;

	public GameObject[] UIGoes;
	public GameObject Bottom_Title;
	public int j;

	public GameObject clickGo;
	public Text makeName;
	public Image makeImg;
	public Image Img_V_BG;

	public GameObject MeCenter;
	public GameObject MyFavorite;
	public GameObject HomePage;

	string myCollListUrl = "http://203.0.113.10:8080/ar/app/myCollList.do?token={0}";
	/// <summary>
	/// These two flags hold the next action, not the current state: true means the next successful
	/// toggle marks the effect, false means it unmarks it. Each is inverted after its sprite is
	/// drawn.
	/// </summary>
	public bool isShoucang = true;
	public bool isDianZan = true;
	/// <summary>
	/// Flipped on each MyShouCang call; while false, the next call opens the favourites page and
	/// requests the list.
	/// </summary>
	bool isFhShoucang;
	/// <summary>
	/// True when favourites was reached through "sy"; the following MyShouCang call then goes to
	/// the home page instead of back to the me page.
	/// </summary>
	bool isSyOrMe;
	/// <summary>
	/// While true, the next ClickMySetting opens settings; it is flipped on each click.
	/// </summary>
	bool isSetting = true;

	public GameObject MeSetting;
	public GameObject MainSetting;

	public GameObject TongzhiSetting;
	bool isTongzhi;

	public GameObject SwitchOn;
	public GameObject SwitchOff;
	bool isSwitch;

	public GameObject AboutMeSetting;
	bool isGuanyu;
	public Text Txt_VersionNumber;

	public GameObject Img_Confim;

	void Awake()
	{
		// Set before any Start runs, so other components can read GetInstance from their Start.
		Instance = this;
		// PlayerPrefs returns an empty string when no token was saved, and the URLs are then built
		// with that value.
		tokenCode = PlayerPrefs.GetString("mToken");
		Debug.Log("上一个界面的Token码···············" + (string.IsNullOrEmpty(PlayerPrefs.GetString("mToken")) ? "无" : "已获取"));
		Debug.Log("登录成功后界面的Token码···············" + (tokenCode == PlayerPrefs.GetString("mToken")) + "是否一致？");
	}

	// Use this for initialization
	void Start()
	{
		// The home list is the default page to return to.
		btnParams = "fh";
	}

	// Update is called once per frame
	void Update()
	{

	}

	//获取各列表的特效按钮
	public void GridConnent()
	{
		// Array references are shared with the other component, not copied; this must run before
		// BtnChangeEvent or CtrlMyCollListBtn walk these arrays.
		homeGridConnent = GetImgsFromInterface.GetInstance.EffectBtn_hp;
		makeGridConnent = GetImgsFromInterface.GetInstance.EffectBtn_mu;
		effdetalGridConnent = GetImgsFromInterface.GetInstance.EffectBtn_dt;
		btnGridConnent = GetImgsFromInterface.GetInstance.EffectBtn_sc;
	}

	//底部UI切换
	public void BtnChangeEvent(string btnI)
	{
		// Throws FormatException when btnI is not an integer.
		j = int.Parse(btnI);
		if (isShowMyF_DelPanel == true)
		{
			// While the delete panel is flagged, no page changes at all.
			gameObject.transform.GetComponent<MyFBtnCtrl>().MyF_DelPanel.SetActive(true);
		}
		else
		{
			// Only UIGoes[j] is activated. Each other page is deactivated and also calls
			// StopBgAudio, so the stop runs once per inactive page.
			for (int i = 0; i < UIGoes.Length; i++)
			{
				if (i == j)
				{
					UIGoes[i].SetActive(true);
					if (i == 0)
					{
						// Each visit adds one to every view label, so a label reading "12" becomes
						// "13"; a label that is not an integer throws here.
						for (int k = 0; k < makeGridConnent.Length; k++)
						{
							homeGridConnent[k].transform.Find("KanTxt").gameObject.GetComponent<Text>().text = (Convert.ToInt32(homeGridConnent[k].transform.Find("KanTxt").gameObject.GetComponent<Text>().text) + 1) + "";
						}
						btnParams = "fh";
					}
					if (i == 1)
					{
						for (int k = 0; k < makeGridConnent.Length; k++)
						{
							effdetalGridConnent[k].transform.Find("KanTxt").gameObject.GetComponent<Text>().text = (Convert.ToInt32(effdetalGridConnent[k].transform.Find("KanTxt").gameObject.GetComponent<Text>().text) + 1) + "";
						}
						btnParams = "tx";
					}
					// Pages 2, 4 and 5 hide the bottom bar. Page 5 clears spawned effects and
					// starts audio and scanning, pages 2 and 4 show the tap hint, and only pages 2
					// and 5 open the AR camera.
					if (i == 2 || i == 5 || i == 4)
					{
						Bottom_Title.SetActive(false);
						if (i == 5)
						{
							gameObject.transform.GetComponent<AudioSource>().enabled = true;
							gameObject.transform.GetComponent<FuCardMannger>().PlayBgAudio();
							gameObject.transform.GetComponent<MainScreen>().DestoryAllGoes();
							gameObject.transform.GetComponent<FuCardMannger>().isScanning = true;
						}
						else
						{
							gameObject.transform.GetComponent<MainScreen>().clickScreenImg.transform.GetChild(0).GetComponent<Text>().text = "点击屏幕生成特效！";
							gameObject.transform.GetComponent<MainScreen>().clickScreenImg.SetActive(true);
							foreach (Graphic item in gameObject.transform.GetComponent<MainScreen>().clickScreenImg.GetComponentsInChildren<Graphic>())
							{
								// A duration of 0 restores full opacity at once, undoing any
								// earlier fade of the hint.
								item.CrossFadeAlpha(1, 0, true);
							}
                        }
                        if (i != 4)
						{
							gameObject.transform.GetComponent<ARCameraCtrl>().OpenArCamera();
                        }
					}
					else
					{
						Bottom_Title.SetActive(true);
					}
					// Opening the me page resets both favourites flags, so the next MyShouCang
					// call opens the list.
					if (i == 3)
					{
						MyFavorite.SetActive(false);
						MeCenter.SetActive(true);
						isFhShoucang = false;
						isSyOrMe = false;
					}
				}
				else
				{
					UIGoes[i].SetActive(false);
					gameObject.transform.GetComponent<FuCardMannger>().StopBgAudio();
                }
			}
		}
	}

	//返回列表Ar界面或特效界面或我的收藏界面
	public void BtnReturnAROrTxOrSc(string btnName)
	{
		// "Params" is replaced by the remembered page, so a shared back button returns to the list
		// it came from.
		if (btnName == "Params")
		{
			btnName = btnParams;
			Debug.Log(btnParams + "参数btnName：" + btnName);
		}
		// The "fh", "tx" and "mu" branches each show one page, stop audio and scanning, reset the
		// camera, drop the spawned-effect lists and unload the asset bundle before closing the AR
		// camera.
		if (btnName == "fh")
		{
			btnParams = "fh";
			for (int i = 0; i < UIGoes.Length; i++)
			{
				if (i == 0)
				{
					UIGoes[i].SetActive(true);
					Bottom_Title.SetActive(true);
				}
				else
				{
					UIGoes[i].SetActive(false);
				}
			}

			gameObject.transform.GetComponent<FuCardMannger>().StopBgAudio();
			gameObject.transform.GetComponent<FuCardMannger>().ResetCameraPos();
			gameObject.transform.GetComponent<MainScreen>().isPlay = false;
			gameObject.transform.GetComponent<AudioSource>().enabled = false;
			gameObject.transform.GetComponent<FuCardMannger>().isScanning = false;
			Debug.Log("重置摄像机的位置。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。");

			gameObject.transform.GetComponent<MainScreen>().AllEffGoes.Clear();
			gameObject.transform.GetComponent<MainScreen>().AllEffGoesName.Clear();
			gameObject.transform.GetComponent<MainScreen>().effGoAb = null;

			if (gameObject.transform.GetComponent<MainScreen>().ab != null)
			{
				// Unload(true) also destroys any objects loaded from the bundle.
				gameObject.transform.GetComponent<MainScreen>().ab.Unload(true);
			}
			gameObject.transform.GetComponent<ARCameraCtrl>().CloseArCamera();
			
		}
		else if (btnName == "tx")
		{
			btnParams = "tx";
			for (int i = 0; i < UIGoes.Length; i++)
			{
				if (i == 1)
				{
					UIGoes[i].SetActive(true);
					Bottom_Title.SetActive(true);
				}
				else
				{
					UIGoes[i].SetActive(false);
				}
			}
			gameObject.transform.GetComponent<FuCardMannger>().StopBgAudio();
			gameObject.transform.GetComponent<FuCardMannger>().ResetCameraPos();
			gameObject.transform.GetComponent<MainScreen>().isPlay = false;
			gameObject.transform.GetComponent<AudioSource>().enabled = false;
			gameObject.transform.GetComponent<FuCardMannger>().isScanning = false;
			Debug.Log("重置摄像机的位置。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。");

			gameObject.transform.GetComponent<MainScreen>().AllEffGoes.Clear();
			gameObject.transform.GetComponent<MainScreen>().AllEffGoesName.Clear();
			gameObject.transform.GetComponent<MainScreen>().effGoAb = null;
			if (gameObject.transform.GetComponent<MainScreen>().ab != null)
			{
				gameObject.transform.GetComponent<MainScreen>().ab.Unload(true);
			}
			gameObject.transform.GetComponent<MainScreen>().clickScreenImg.SetActive(false);
			gameObject.transform.GetComponent<ARCameraCtrl>().CloseArCamera();
		}
		else if (btnName == "sy")
		{
			// The "sy" branch shows the me page and calls MyShouCang with isFhShoucang forced to
			// false, so the favourites list is requested.
			for (int i = 0; i < UIGoes.Length; i++)
			{
				if (i == 3)
				{
					UIGoes[i].SetActive(true);
					isFhShoucang = false;
					MyShouCang();
					Debug.Log("执行了收藏的方法------------------------------");
					Bottom_Title.SetActive(true);
				}
				else
				{
					UIGoes[i].SetActive(false);
				}
			}
			// Records that favourites was reached this way, which changes what the next MyShouCang
			// call does.
			isSyOrMe = true;
			gameObject.transform.GetComponent<MyFBtnCtrl>().NotDelBtn();
		}
		else if (btnName == "mu")
		{
			for (int i = 0; i < UIGoes.Length; i++)
			{
				if (i == 4)
				{
					UIGoes[i].SetActive(true);
					Bottom_Title.SetActive(true);
				}
				else
				{
					UIGoes[i].SetActive(false);
				}
			}
			gameObject.transform.GetComponent<FuCardMannger>().StopBgAudio();
			gameObject.transform.GetComponent<FuCardMannger>().ResetCameraPos();
			gameObject.transform.GetComponent<MainScreen>().isPlay = false;
			gameObject.transform.GetComponent<AudioSource>().enabled = false;
			gameObject.transform.GetComponent<FuCardMannger>().isScanning = false;
			Debug.Log("重置摄像机的位置。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。。");

			gameObject.transform.GetComponent<MainScreen>().AllEffGoes.Clear();
			gameObject.transform.GetComponent<MainScreen>().AllEffGoesName.Clear();
			gameObject.transform.GetComponent<MainScreen>().effGoAb = null;
			if (gameObject.transform.GetComponent<MainScreen>().ab != null)
			{
				gameObject.transform.GetComponent<MainScreen>().ab.Unload(true);
			}
			gameObject.transform.GetComponent<MainScreen>().clickScreenImg.SetActive(false);
			gameObject.transform.GetComponent<ARCameraCtrl>().CloseArCamera();
			gameObject.transform.GetComponent<MainScreen>().clickScreenImg.SetActive(false);
		}

		// Runs for every btnName, including values no branch matches.
		gameObject.transform.GetComponent<MainScreen>().DestoryAllGoes();
		gameObject.transform.GetComponent<MainScreen>().isInst = true;
	}

	//点击效果名称父级按钮
	public void ClickEffBtn()
	{
		gameObject.transform.GetComponent<BottomBtnCtrl>().Bottom_Title.SetActive(false);

		clickGo = EventSystem.current.currentSelectedGameObject;
        Debug.Log("图片ID：：：：" + imgId);
        // The detail request starts before the page switch. Its response arrives at least a frame
        // later and fills the counters and sprites on the page that is already showing.
        GetEffStatus_OnGetEffDetailStatus(imgId, tokenCode);

		// Page 4 hides the bottom bar and shows the tap hint without opening the AR camera.
		BtnChangeEvent(4 + "");

		makeName.text = clickGoName;
		Debug.Log("点击名称-------------" + makeName.text);
		// The preview takes the sprite of the Image on the clicked object, so the click must come
		// from a selected object that has an Image.
		makeImg.sprite = clickGo.transform.GetComponent<Image>().sprite;
		Img_V_BG.sprite = makeImg.sprite;
	}



	public void StartMake()
	{
		BtnChangeEvent(2 + "");
		gameObject.transform.GetComponent<MainScreen>().GetEffName();
		gameObject.transform.GetComponent<MainScreen>().clickScreenImg.transform.GetChild(0).GetComponent<Text>().text = "点击屏幕生成特效！";
		gameObject.transform.GetComponent<MainScreen>().clickScreenImg.SetActive(true);
	}

	//收藏喜欢的ID
	public void ClickXinBtn()
	{
		// The empty notice is hidden and editing is enabled before the response arrives, whether
		// this toggle adds or removes a favourite.
		MyF_NotCollect.SetActive(false);
		CollectEditBtn.interactable = true;
		gameObject.transform.GetComponent<MyFBtnCtrl>().whiteBgPic.SetActive(true);

		// CtrlLikeOrCollBtn reads likeOrCollPara from the field when the response arrives, not
		// when this request starts.
		likeOrCollPara = 2;
		GetMainStatus_OnGetLikeOrCollStatus(imgId, tokenCode, likeOrCollPara, statusNumber);
	}

	//我的收藏
	public void MyShouCang()
	{
		// Works as a toggle on isFhShoucang. The first call opens favourites and requests the
		// list; the next call goes to home if favourites was reached through "sy", and otherwise
		// back to the me page.
		if (isFhShoucang == false)
		{
			MeCenter.SetActive(false);
			MyFavorite.SetActive(true);
			GetEffStatus_OnGetCollListStatus(tokenCode);
			Debug.Log("触发了接口的方法--------------------------------------------");

			CollectEditBtn.interactable = true;
			MyF_NotCollect.SetActive(false);
			gameObject.transform.GetComponent<MyFBtnCtrl>().whiteBgPic.SetActive(true);
		}
		else if (isSyOrMe == true)
		{
			for (int i = 0; i < btns.Length; i++)
			{
				if (i == 0)
				{
					UIGoes[i].SetActive(true);
					Bottom_Title.SetActive(true);
				}
				else
				{
					UIGoes[i].SetActive(false);
				}
			}
			// Highlights the first bottom button to match page 0.
			gameObject.transform.GetComponent<BottomBtnCtrl>().ColorChangeBtn(0);
			CollectEditBtn.interactable = true;
			MyF_NotCollect.SetActive(false);
			gameObject.transform.GetComponent<MyFBtnCtrl>().whiteBgPic.SetActive(true);
		}
		else
		{
			MyFavorite.SetActive(false);
			MeCenter.SetActive(true);
		}
		// Flipped after every branch, so the calls alternate.
		isFhShoucang = !isFhShoucang;
	}

	//保持喜欢状态
	public void AlreadyShouCang()
	{
		// The outcome depends only on whether effNames contains clickGo's name; an empty list
		// leaves the sprite and the flag unchanged.
		for (int i = 0; i < effNames.Count; i++)
		{
			if (effNames.Contains(clickGo.name))
			{
				ShoucangImg.transform.GetComponent<Image>().sprite = YesShouImg;
				isShoucang = true;
			}
			else
			{
				ShoucangImg.transform.GetComponent<Image>().sprite = NotShouImg;
				isShoucang = false;
			}
		}
	}

	//点赞
	public void ClickDianZan()
	{
		// The selector value 1 makes the toggle request and CtrlLikeOrCollBtn act on the like
		// counter.
		likeOrCollPara = 1;
		GetMainStatus_OnGetLikeOrCollStatus(imgId, tokenCode, likeOrCollPara, statusNumber);
	}

	//保持点赞状态
	public void AlreadyDianZan()
	{
		for (int i = 0; i < dianZanEffNames.Count; i++)
		{
			if (dianZanEffNames.Contains(clickGo.name))
			{
				DianZanImg.transform.GetComponent<Image>().sprite = YesZanImg;
				isDianZan = true;
			}
			else
			{
				DianZanImg.transform.GetComponent<Image>().sprite = NotZanImg;
				isDianZan = false;
			}
		}
	}

	//帮助按钮
	public void ClickHelpBtn()
	{

	}
	//我的界面中设置按钮
	public void ClickMySetting()
	{
		// Alternates between the me page and its settings page, hiding the bottom bar while
		// settings are open.
		if (isSetting == true)
		{
			MeCenter.SetActive(false);
			MeSetting.SetActive(true);
			isSetting = false;
			Bottom_Title.SetActive(false);
		}
		else
		{
			MeCenter.SetActive(true);
			MeSetting.SetActive(false);
			isSetting = true;
			Bottom_Title.SetActive(true);
		}
	}

	//点击通知
	public void Click_Btn_Tz()
	{
		// Alternates between the main settings and the notification settings.
		if (!isTongzhi)
		{
			MainSetting.SetActive(false);
			TongzhiSetting.SetActive(true);
		}
		else
		{
			MainSetting.SetActive(true);
			TongzhiSetting.SetActive(false);
		}
		isTongzhi = !isTongzhi;
	}
	//推送开关
	public void OnValueChange()
	{
		// Only swaps the two switch images; no setting is stored.
		if (!isSwitch)
		{
			SwitchOn.SetActive(true);
			SwitchOff.SetActive(false);

		}
		else
		{
			SwitchOn.SetActive(false);
			SwitchOff.SetActive(true);

		}
		isSwitch = !isSwitch;
	}

	//关于按钮
	public void Click_Btn_AboutMe()
	{
		if (!isGuanyu)
		{
			MainSetting.SetActive(false);
			AboutMeSetting.SetActive(true);
			// Application.version is the version set in the player settings.
			Txt_VersionNumber.text = "当前版本号：（" + Application.version + " )";
			Debug.Log("当前版本号：（" + Application.version + ")");
		}
		else
		{
			MainSetting.SetActive(true);
			AboutMeSetting.SetActive(false);
		}
		isGuanyu = !isGuanyu;
	}

	public void ClickExitBtn()
	{
		// Quitting only happens through YesCloseBtn; NotCloseBtn closes the dialog.
		Img_Confim.SetActive(true);
	}
	public void YesCloseBtn()
	{
        Application.Quit();
	}
	public void NotCloseBtn()
	{
		Img_Confim.SetActive(false);
	}


    /// <summary>
    /// 特效详情
    /// </summary>
    /// <param name="id">id</param>
    /// <param name="token">token</param>
    public void GetEffStatus_OnGetEffDetailStatus(int id, string token)
	{
		string url = string.Format(specialDetailsUrl, id, token);
		StartCoroutine(GetFromUrl_EffDetail(url, (Root_EffData v) =>
		{
			effInfo = "状态码：" + v.statusCode + "路径：" + v.data.effImageUrl + "收藏数量：" + v.data.colCount + "点赞数量：" + v.data.fabCount + "特效名称：" + v.data.effectName + "提示语：" + v.statusMsg;
			statusNumber = v.statusCode + "";
			mColCount = v.data.colCount;
			mfabCount = v.data.fabCount;
			// The server flags are copied into the next-action flags, and CtrlClickXinOrZhiBtn
			// then draws them and inverts them. For example, isFab true with fabCount 5 shows the
			// liked sprite and "5" and leaves isDianZan false, so the next successful like shows
			// the unliked sprite and "4".
			isFab = v.data.isFab;
			if (isFab == true)
			{
				isDianZan = true;
			}
			else
			{
				isDianZan = false;
			}
			isColl = v.data.isColl;
			if (isColl == true)
			{
				isShoucang = true;
			}
			else
			{
				isShoucang = false;
			}
			// The UI is updated by the coroutine one frame later.
			StartCoroutine(CtrlClickXinOrZhiBtn(statusNumber));
		}));
	}

	IEnumerator GetFromUrl_EffDetail(string url, System.Action<Root_EffData> callback)
	{
		WWW www = new WWW(url);
		// Yielding the WWW suspends until the download ends. On an error the callback never runs,
		// so the fields keep their previous values.
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			if (callback != null)
			{
				string text = www.text.Trim();
				// Fields missing from the JSON keep their default values, and malformed text
				// throws inside the coroutine, which ends it.
				Root_EffData v = JsonUtility.FromJson<Root_EffData>(text);
				callback(v);
			}
		}
		else
		{
			Debug.Log("网络错误" + www.error);
		}
	}

	IEnumerator CtrlClickXinOrZhiBtn(string StatusNumber)
	{
		yield return null;
		// Counts and sprites are applied only on "00"; "01" and "02" leave the page as it is.
		if (StatusNumber == "00")
		{
			dianzanNumber.text = mfabCount + "";
			shoucangNumber.text = mColCount + "";

			if (isDianZan == true)
			{
				DianZanImg.transform.GetComponent<Image>().sprite = YesZanImg;
				isDianZan = false;
			}
			else
			{
				DianZanImg.transform.GetComponent<Image>().sprite = NotZanImg;
				isDianZan = true;
			}
			if (isShoucang == true)
			{
				ShoucangImg.transform.GetComponent<Image>().sprite = YesShouImg;
				isShoucang = false;
			}
			else
			{
				ShoucangImg.transform.GetComponent<Image>().sprite = NotShouImg;
				isShoucang = true;
			}
		}
		else if (StatusNumber == "01")
		{
			Debug.Log(StatusNumber + "--返回失败----" + effInfo);
		}
		else if (StatusNumber == "02")
		{
			Debug.Log(StatusNumber + "--------------------------Token失败-------------------------");
			// Loads the Login scene in place of the current one.
			SceneManager.LoadScene("Login");
		}
	}


    /// <summary>
    /// 点赞或者收藏
    /// </summary>
    /// <param name="id"></param>
    /// <param name="token"></param>
    /// <param name="Para"></param>
    /// <param name="StatusNumber"></param>
    public void GetMainStatus_OnGetLikeOrCollStatus(int id, string token, int Para, string StatusNumber)
	{
		string url = string.Format(giveLikeOrCollUrl, id, token, Para);
		StartCoroutine(GetFromUrl_LikeOrColl(url, (LikeOrCollData v) =>
		{
			// The response status replaces statusNumber, which later toggle calls pass back in.
			statusNumber = v.statusCode;

			StartCoroutine(CtrlLikeOrCollBtn(statusNumber, likeOrCollPara));
		}));
	}

	IEnumerator GetFromUrl_LikeOrColl(string url, System.Action<LikeOrCollData> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			if (callback != null)
			{
				string text = www.text.Trim();
				LikeOrCollData v = JsonUtility.FromJson<LikeOrCollData>(text);
				callback(v);
			}
		}
		else
		{
			Debug.Log("网络错误" + www.error);
		}
	}

	IEnumerator CtrlLikeOrCollBtn(string StatusNumber, int Para)
	{
		yield return null;
		if (StatusNumber == "00")
		{
			if (Para == 1)
			{
				if (isDianZan == true)
				{
					DianZanImg.transform.GetComponent<Image>().sprite = YesZanImg;
					isDianZan = false;
					// The counter changes by one from its shown label, not from server data, so
					// "5" becomes "6"; a non-numeric label throws.
					dianzanNumber.text = (int.Parse(dianzanNumber.text) + 1) + "";
				}
				else
				{
					DianZanImg.transform.GetComponent<Image>().sprite = NotZanImg;
					isDianZan = true;
					dianzanNumber.text = (int.Parse(dianzanNumber.text) - 1) + "";
				}
			}
			else if (Para == 2)
			{
				// Duplicates are removed first because List.Remove deletes only the first match;
				// without this, ["A","A"] would still hold "A" after an unfavourite.
				effNames = effNames.Distinct().ToList();
				if (isShoucang == true)
				{
					ShoucangImg.transform.GetComponent<Image>().sprite = YesShouImg;
					isShoucang = false;
					shoucangNumber.text = (int.Parse(shoucangNumber.text) + 1) + "";
					effNames.Add(clickGoName);
				}
				else
				{
					ShoucangImg.transform.GetComponent<Image>().sprite = NotShouImg;
					isShoucang = true;
					shoucangNumber.text = (int.Parse(shoucangNumber.text) - 1) + "";
					effNames.Remove(clickGoName);
				}
			}
		}
		else if (StatusNumber == "01")
		{
			Debug.Log(StatusNumber + "--------------------------点赞或者收藏失败之后-------------------------");
		}
		else if (StatusNumber == "02")
		{
			Debug.Log(StatusNumber + "--------------------------Token失效-------------------------");
			SceneManager.LoadScene("Login");
		}
	}


    /// <summary>
    /// 收藏列表
    /// </summary>
    /// <param name="token"></param>
	public void GetEffStatus_OnGetCollListStatus(string token)
	{
		string url = string.Format(myCollListUrl, token);
		StartCoroutine(GetFromUrl_MyColl(url, (Root_CollList v) =>
		{
			statusNumber = v.statusCode;
			Debug.Log("状态码：" + statusNumber + "-------------实际状态：" + v.statusCode + "状态信息：" + v.statusMsg);
			// v.list must be present in the response, because Count is read without a null check.
			if (v.list.Count > 0) Debug.Log("特效名称：" + v.list[0].effectName + "特效Id：" + v.list[0].id);
			if (v.list.Count > 0)
			{
				for (int i = 0; i < v.list.Count; i++)
				{
					// Names are merged into effNames rather than replacing it; only a "01"
					// response clears the list.
					effNames.Add(v.list[i].effectName);
				}
				effNames = effNames.Distinct().ToList();
			}
			StartCoroutine(CtrlMyCollListBtn(statusNumber));
		}));
	}

	IEnumerator GetFromUrl_MyColl(string url, System.Action<Root_CollList> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			if (callback != null)
			{
				string text = www.text.Trim();
				Root_CollList v = JsonUtility.FromJson<Root_CollList>(text);
				callback(v);
			}
		}
		else
		{
			Debug.Log("网络错误" + www.error);
		}
	}

	IEnumerator CtrlMyCollListBtn(string StatusNumber)
	{
		yield return null;
		if (StatusNumber == "00")
		{
			Debug.Log(StatusNumber + "--------------------------收藏成功之后-------------------------");

			// An empty merged list shows the empty notice and disables editing, even on success.
			if (effNames.Count == 0)
			{
				MyF_NotCollect.SetActive(true);
				CollectEditBtn.interactable = false;
				gameObject.transform.GetComponent<MyFBtnCtrl>().whiteBgPic.SetActive(false);
			}
			gameObject.transform.GetComponent<MyFBtnCtrl>().NotDelBtn();
			effNames = effNames.Distinct().ToList();
			Debug.Log("点赞时候包含特效的名称：：：：：：：：：：：：effNames：：：：：：：：：：11111----------------------" + effNames);
			// A favourites button stays visible only if the trimmed text of its Text child exactly
			// matches a stored name.
			for (int j = 0; j < btnGridConnent.Length; j++)
			{
				if (effNames.Contains(btnGridConnent[j].transform.Find("Text").gameObject.transform.GetComponent<Text>().text.Trim()))
				{
					btnGridConnent[j].SetActive(true);

				}
				else
				{
					btnGridConnent[j].SetActive(false);
				}
			}
		}
		else if (StatusNumber == "01")
		{
			Debug.Log(StatusNumber + "--------------------------没有收藏数据之后-------------------------");
			// "01" is treated as an empty favourites list, so stored names are cleared and every
			// favourites button is hidden.
			effNames.Clear();
			MyF_NotCollect.SetActive(true);
			CollectEditBtn.interactable = false;
			gameObject.transform.GetComponent<MyFBtnCtrl>().whiteBgPic.SetActive(false);
			for (int j = 0; j < btnGridConnent.Length; j++)
			{
				btnGridConnent[j].SetActive(false);
			}
		}
		else if (StatusNumber == "02")
		{
			Debug.Log(StatusNumber + "--------------------------Token失效-------------------------");
			SceneManager.LoadScene("Login");
		}
	}

	public void LoadWallet()
	{
		// Loads the Wallet scene in place of the current one.
		SceneManager.LoadScene("Wallet");
	}
}
