/*
 * Builds the row of effect-type tab buttons from one server query at startup. For each returned
 * entry, the callback clones the template under ParentTransformEffBtn, attaches an
 * EffBtnClick_Ctrl carrying that entry, labels it and disables it. Eight seconds later a coroutine
 * makes the collected buttons interactable. The static Instance set in Awake is how the tab
 * buttons reach the shared parent transform and IndexSprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EffBtnType_Ctrl : MonoBehaviour {
    /// <summary>
    /// If two of these exist in a scene, GetInstance returns whichever ran Awake last.
    /// </summary>
    private static EffBtnType_Ctrl Instance;
    private string effectTypeUrl = "http://203.0.113.10:8080/ar/app/queryEffectTypeList.do?";
    private string statusNumber;
    public GameObject OriginObjectEffTypeBtn;
    public Transform ParentTransformEffBtn;
    private RootEffType jd;
    public Sprite IndexSprite;
    public List<GameObject> listTypeBtns;
    public static EffBtnType_Ctrl GetInstance {
        get {
            return Instance;
        }
    }
    void Awake() {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
        GetEffTypeStatus_OnGetEffBtnTypeStatus();
    }
    
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void GetEffTypeStatus_OnGetEffBtnTypeStatus( ) {
        string url = effectTypeUrl;
        StartCoroutine(GetFromUrl_MyEffType(url, (v) => {
            statusNumber = v.statusCode;
            Debug.Log("状态码："+statusNumber+ "-------------实际状态："+ v.statusCode+"状态信息："+v.statusMsg);
            // An empty list creates no buttons and never starts the enabling coroutine; a failed
            // request never reaches this callback at all.
            if (v.list.Count > 0) {
                foreach (var item in jd.list) {
                    GameObject go = Instantiate(OriginObjectEffTypeBtn, ParentTransformEffBtn);
                    // EffItems is assigned immediately after AddComponent, before that component's
                    // Start runs, so its click handler always has an entry to read.
                    go.AddComponent<EffBtnClick_Ctrl>().EffItems = item;
                    go.transform.Find("Text").GetComponent<Text>().text = item.type_name;
                    // Buttons start non-interactable and are switched on only after the delay in
                    // SetIsActive.
                    go.transform.GetComponent<Button>().interactable = false;
                    listTypeBtns.Add(go);
                }
                StartCoroutine(SetIsActive(true));
            }
        }));
    }
    public IEnumerator SetIsActive(bool b) {
        // The wait is a fixed 8 seconds of scaled time, counted from when the buttons were built.
        yield return new WaitForSeconds(8);
        SetActive(b);

    }
    /// <summary>
    /// 获取按钮类型
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private IEnumerator GetFromUrl_MyEffType(string url, Action<RootEffType> callback) {
        var www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            Debug.Log(www.text + "特效类型--------------------------");
            if (callback != null) {
                var jsontext = www.text.Trim();
                jd = JsonUtility.FromJson<RootEffType>(jsontext);
                callback(jd);
                Debug.Log(jsontext + "特效类型：：：：：：：：：：：：：：：：：：：");
            }
        } 
        else {
            Debug.Log("网络错误" + www.error);
        }
    }

    /// <summary>
    /// Sets interactable on each button collected in listTypeBtns; it is reached only after at
    /// least one button was added.
    /// </summary>
    public void SetActive(bool isActive) {
        listTypeBtns[0].transform.GetComponent<Button>().interactable=true;
        for (int i = 0; i < listTypeBtns.Count; i++) {
            listTypeBtns[i].transform.GetComponent<Button>().interactable=isActive;
        }
    }
}

/// <summary>
/// Mirrors the type-list response, and each EffTypeItems entry becomes one tab; field names must
/// match the JSON keys for JsonUtility to fill them.
/// </summary>
[Serializable]
public class RootEffType {
    public string statusMsg;
    public List<EffTypeItems> list;
    public string statusCode;
}

[Serializable]
public class EffTypeItems {
    public int id;
    public string type_name;
    public int type_order;
}
