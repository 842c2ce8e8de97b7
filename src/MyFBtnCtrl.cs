/*
 * Runs the edit-and-delete flow of a favourites list whose rows sit under EditGridConnent.
 * EditBtnShow switches the rows into a selectable mode, and SelectedTick adds or removes a row's
 * tick button in listGoes. Once something is ticked, the edit label becomes the delete label, so
 * the next EditBtnShow opens the confirmation panel. YesDelBtn hides the chosen rows, gathers
 * their effect ids into mImgId and sends them to the delete endpoint, and CtrlDelEffBtn acts on
 * the status code that comes back; NotDelBtn undoes the selection. The UIManager on the same
 * object shares the effNames list and the isShowMyF_DelPanel flag with this controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MyFBtnCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance awakened last, so other scripts can reach this controller
    /// without holding a reference.
    /// </summary>
    public static MyFBtnCtrl Instance;
    public Transform EditGridConnent;
    public Text editTxt;
    /// <summary>
    /// True while the rows are in edit mode. It flips at the end of every EditBtnShow call and
    /// NotDelBtn clears it.
    /// </summary>
    bool isShow;
    //被选中编辑出来的按钮
    GameObject go;

    /// <summary>
    /// Tick buttons currently selected for deletion. Each entry's parent is a row with a child
    /// named Text, and that text identifies the item.
    /// </summary>
    public List<GameObject> listGoes = new List<GameObject>();
    public GameObject MyF_DelPanel;
    public Sprite tickImg;
    public Sprite circleImg;
    /// <summary>
    /// Result of the last match check in SelectedTick, flipped afterwards. YesDelBtn and NotDelBtn
    /// set it false so that the first pick on an empty list counts as a new selection.
    /// </summary>
    public bool isTick;
    public bool isShowNotCollectPic;
    public GameObject whiteBgPic;
    string statusNumber;
    //列表中的特效名：
    public string mImgId;

    //删除特效的接口：';
    string delCollEffUrl = "http://203.0.113.10:8080/ar/app/delCollList.do?token={0}&id={1}";


    void Awake()
    {
        Instance = this;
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
    /// 编辑按钮事件
    /// </summary>
    public void EditBtnShow()
    {
        // The label reads delete only after SelectedTick has ticked a row, so this branch asks for
        // confirmation with the selected count; three ticked rows give a prompt for 3 items.
        if (editTxt.text == "删除")
        {
            MyF_DelPanel.SetActive(true);
            MyF_DelPanel.transform.GetChild(0).GetComponent<Text>().text = "确定要删除" + listGoes.Count + "条收藏？";
        }
        else
        {
            // All rows toggle together. Entering edit mode shows each row's Btn_Edit tick button
            // and disables the row's own Button, so taps go to the tick instead; leaving edit mode
            // reverses both.
            foreach (Transform child in EditGridConnent)
            {
                if (!isShow)
                {
                    child.Find("Btn_Edit").gameObject.SetActive(true);
                    editTxt.text = "取消";
                    child.transform.GetComponent<Button>().interactable = false;
                }
                else
                {
                    child.Find("Btn_Edit").gameObject.SetActive(false);
                    editTxt.text = "编辑";
                    child.transform.GetComponent<Button>().interactable = true;
                }

            }
        }
        // Flips on both branches, including the one that only opens the confirmation panel.
        isShow = !isShow;
    }

    /// <summary>
    /// A选中按钮事件
    /// </summary>
    public void SelectedTick()
    {
        Debug.Log("执行编制事件了吗？---------------------------------------------");
        // Runs only when the pointer is over UI: on touch devices it checks the first touch's
        // fingerId, otherwise -1, the mouse pointer id.
        if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
        {
            Debug.Log(EventSystem.current.currentSelectedGameObject.name + "点到了UGUI`````````");
            // The tick button just pressed is the EventSystem's currently selected object.
            go = EventSystem.current.currentSelectedGameObject;
            for (int i = 0; i < listGoes.Count; i++)
            {
                // Rows are matched by the text of their Text sibling rather than by object
                // identity, so two rows showing the same name count as the same selection.
                if (listGoes[i].transform.parent.gameObject.transform.Find("Text").GetComponent<Text>().text == go.transform.parent.gameObject.transform.Find("Text").GetComponent<Text>().text)
                {
                    listGoes.Remove(go);
                    Debug.Log("重复的名字：：：：" + go.transform.parent.name);
                    isTick = true;
                    transform.GetComponent<UIManager>().isShowMyF_DelPanel = true;
                    break;
                }
                else
                {
                    isTick = false;
                }
            }
            // No match was found: the row is shown as ticked, remembered, and the label switches
            // to delete so the next EditBtnShow opens the confirmation panel.
            if (!isTick)
            {
                go.transform.GetComponent<Image>().sprite = tickImg;
                listGoes.Add(go);
                editTxt.text = "删除";
                transform.GetComponent<UIManager>().isShowMyF_DelPanel = true;
            }
            else
            {
                go.transform.GetComponent<Image>().sprite = circleImg;
                listGoes.Remove(go);
                // With nothing left ticked, the label falls back to cancel, so EditBtnShow leaves
                // edit mode instead of asking to delete.
                if (listGoes.Count == 0)
                {
                    editTxt.text = "取消";
                }

                transform.GetComponent<UIManager>().isShowMyF_DelPanel = false;
            }
            isTick = !isTick;
        }
    }




    /// <summary>
    /// 确定删除事件
    /// </summary>
    public void YesDelBtn()
    {
        for (int i = 0; i < listGoes.Count; i++)
        {
            // Only names still present in UIManager.effNames contribute an id. Each such name is
            // removed there, and its id from GetImgsFromInterface is appended with a trailing
            // comma; ids 12 and 15 build "12,15,".
            if (transform.GetComponent<UIManager>().effNames.Contains(listGoes[i].transform.parent.gameObject.transform.Find("Text").GetComponent<Text>().text))
            {
                transform.GetComponent<UIManager>().effNames.Remove(listGoes[i].transform.parent.gameObject.transform.Find("Text").GetComponent<Text>().text);
                mImgId = mImgId + GameObject.Find("Inrerface_Img_Mannger").transform.GetComponent<GetImgsFromInterface>().GetEffImgId(listGoes[i].transform.parent.gameObject.transform.Find("Text").GetComponent<Text>().text) + ",";
                Debug.Log("删除特效名称：" + listGoes[i].transform.parent.gameObject.transform.Find("Text").GetComponent<Text>().text + ",");
            }

            // The row is hidden rather than destroyed, whether or not its name was found.
            listGoes[i].transform.parent.gameObject.SetActive(false);

        }

        // The token comes from the PlayerPrefs key mToken. The request runs as a coroutine, so the
        // UI reset below happens before any reply arrives.
        GetCollStatus_OnGetDelCollEffStatus(PlayerPrefs.GetString("mToken"), mImgId, statusNumber);
        Debug.Log("删除Token码·········" + mImgId + "图片ID：：：：：：" + statusNumber + "状态码");

        MyF_DelPanel.SetActive(false);
        listGoes.Clear();

        editTxt.text = "编辑";
        isTick = false;

        foreach (Transform child in EditGridConnent)
        {
            child.Find("Btn_Edit").gameObject.transform.GetComponent<Image>().sprite = circleImg;
            child.Find("Btn_Edit").gameObject.SetActive(false);
            child.transform.GetComponent<Button>().interactable = true;
        }
        transform.GetComponent<UIManager>().isShowMyF_DelPanel = false;

        // Any row still active keeps the list shown. If every row is now hidden, the empty-state
        // panel appears and the edit button is disabled. With no rows at all the loop doesn't run,
        // and the previous value of isShowNotCollectPic decides.
        foreach (Transform child in EditGridConnent)
        {

            if (child.transform.gameObject.activeSelf)
            {
                isShowNotCollectPic = false;
                break;
            }
            isShowNotCollectPic = true;
        }

        if (isShowNotCollectPic)
        {

            transform.GetComponent<UIManager>().CollectEditBtn.interactable = false;
            transform.GetComponent<UIManager>().MyF_NotCollect.SetActive(true);
            whiteBgPic.SetActive(false);
        }
    }

    /// <summary>
    /// 取消删除事件
    /// </summary>
    public void NotDelBtn()
    {
        MyF_DelPanel.SetActive(false);
        listGoes.Clear();
        editTxt.text = "编辑";
        foreach (Transform child in EditGridConnent)
        {
            child.Find("Btn_Edit").gameObject.transform.GetComponent<Image>().sprite = circleImg;
            child.Find("Btn_Edit").gameObject.SetActive(false);
            child.transform.GetComponent<Button>().interactable = true;
        }
        isTick = false;
        transform.GetComponent<UIManager>().isShowMyF_DelPanel = false;
        // Clearing isShow makes the next EditBtnShow enter edit mode again.
        isShow = false;
    }





    /// <summary>
    /// 删除接口获取数据
    /// </summary>
    /// <param name="token"></param>
    /// <param name="id"></param>
    /// <param name="StatusNumber"></param>
    public void GetCollStatus_OnGetDelCollEffStatus(string token, string id, string StatusNumber)
    {
        // The token and the comma-separated id list fill the URL's two placeholders as query
        // values.
        string url = string.Format(delCollEffUrl, token, id);
        StartCoroutine(GetFromUrl_DelCollEff(url, (v) =>
        {
            // The status code from the reply goes to CtrlDelEffBtn, which decides what happens
            // next.
            StatusNumber = v.statusCode;
            Debug.Log("状态码：" + StatusNumber + "-------------实际状态：" + v.statusCode + "状态信息：" + v.statusMsg);
            StartCoroutine(CtrlDelEffBtn(StatusNumber));

        }));
    }

    IEnumerator GetFromUrl_DelCollEff(string url, System.Action<DelCollEffData> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a network error only a log line is written. The callback never runs, so CtrlDelEffBtn
        // doesn't run either and mImgId keeps its ids.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.text + "删除接口相关内容参数------------------------------------");
            if (callback != null)
            {
                // JsonUtility parses the trimmed body into DelCollEffData, whose statusCode and
                // statusMsg the callback reads.
                string json = www.text.Trim();
                //反序列化
                DelCollEffData jsonData = JsonUtility.FromJson<DelCollEffData>(json);
                callback(jsonData);
            }

        }
        else
        {
            Debug.Log("网络错误" + www.error);
        }
    }

    //控制删除收藏按钮
    IEnumerator CtrlDelEffBtn(string StatusNumber)
    {
        yield return null;
        // Status 00 clears the sent ids, 01 changes nothing, 02 loads the Login scene, and any
        // other code is ignored. Because ids are cleared only on 00, after any other result the
        // next YesDelBtn appends to the ids still held.
        if (StatusNumber == "00")
        {
            mImgId = string.Empty;
        }
        else if (StatusNumber == "01")
        {
            yield break;
        }
        else if (StatusNumber == "02")
        {
            SceneManager.LoadScene("Login");
        }
    }






}
