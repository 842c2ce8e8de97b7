/*
 * Each type button, when clicked, highlights its own underline among its siblings and, if the
 * shared GetImgsFromInterface.isOnClick flag is set, asks the server for the effects of its type
 * id. It then shows only the matching effect buttons. ClickBtn clears every sibling's Img_Line,
 * marks this one with the shared IndexSprite and calls GetEffTypeStatus_OnGetEffBtnStatus. That
 * method formats the query, runs the download coroutine and filters EffectBtn_dt in the callback.
 * EffItems must be set before a click, and EffBtnType_Ctrl assigns it right after adding this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EffBtnClick_Ctrl : MonoBehaviour {
    /// <summary>
    /// The {0} placeholder receives the type id; string.Format writes a null argument as an empty
    /// string, so the query can end with an empty type value.
    /// </summary>
    private string effectTypeUrl = "http://203.0.113.10:8080/ar/app/queryARList.do?page=1&rows=36&type={0}";
    public EffTypeItems EffItems;
    private Button btn;
    private RootEffBtn_List jd;

    // Use this for initialization
    void Start () {
        btn = this.GetComponent<Button>();
        btn.onClick.AddListener(ClickBtn);
        // Only the button named EffBtn_Type_All starts with its underline shown, so that tab
        // appears selected before any click.
        if (this.transform.name == "EffBtn_Type_All") {
             this.transform.Find("Img_Line").GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            this.transform.Find("Img_Line").GetComponent<Image>().sprite = EffBtnType_Ctrl.GetInstance.IndexSprite;
        }
	} 
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void ClickBtn() {
        Debug.Log("点击了按钮：：Id" + EffItems.id + "名称：：" + EffItems.type_name + "排序号：：" + EffItems.type_order);
        // Clearing every underline under the shared parent first leaves only this button's
        // underline visible after the two lines below.
        foreach (Transform item in EffBtnType_Ctrl.GetInstance.ParentTransformEffBtn) {
            item.transform.Find("Img_Line").GetComponent<Image>().color = Color.clear;
        }
        this.transform.Find("Img_Line").GetComponent<Image>().color = new Color(1, 1, 1, 1f);
        this.transform.Find("Img_Line").GetComponent<Image>().sprite = EffBtnType_Ctrl.GetInstance.IndexSprite;
        // When the flag is false the highlight still moves, but the effect list is not fetched
        // again.
        if (GetImgsFromInterface.GetInstance.isOnClick) {
            GetEffTypeStatus_OnGetEffBtnStatus(EffItems.id.ToString());
        }
    }
    /// <summary>
    /// 根据Id显示特效
    /// </summary>
    /// <param name="strType"></param>
    public void GetEffTypeStatus_OnGetEffBtnStatus(string strType) {
        // Id "0" is turned into null, so the formatted query carries an empty type value instead
        // of 0.
        if (strType == "0") {
            strType = null;
        }
        string url = string.Format(effectTypeUrl, strType);
        StartCoroutine(GetFromUrl_MyEff(url, (v) => {
            // Each effect button is hidden first and then shown again if its eff.id equals any id
            // in the returned list. For example, with returned ids 3 and 7, only buttons whose
            // eff.id is 3 or 7 end up active.
            for (int j = 0; j < GetImgsFromInterface.GetInstance.EffectBtn_dt.Length; j++) {
                GetImgsFromInterface.GetInstance.EffectBtn_dt[j].SetActive(false);
                for (int i = 0; i < v.list.Count; i++) {
                    if (GetImgsFromInterface.GetInstance.EffectBtn_dt[j].GetComponent<EffectBtnClickHandler>().eff.id == v.list[i].id) {
                        GetImgsFromInterface.GetInstance.EffectBtn_dt[j].SetActive(true);
                    }
                }
            }
        }));
    }

    /// <summary>
    /// 获取特效
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private IEnumerator GetFromUrl_MyEff(string url, Action<RootEffBtn_List> callback) {
        var www = new WWW(url);
        yield return www;
        // On a network error the callback is never invoked, so the effect buttons keep their
        // current visibility.
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            Debug.Log(www.text + "特效类型--------------------------");
            if (callback != null) {
                var jsontext = www.text.Trim();
                jd = JsonUtility.FromJson<RootEffBtn_List>(jsontext);
                callback(jd);
                Debug.Log(jsontext + "特效类型：：：：：：：：：：：：：：：：：：：");
            }
        }
        else {
            Debug.Log("网络错误" + www.error);
        }
    }

}

/// <summary>
/// JsonUtility maps JSON keys to these field names exactly, so renaming a field stops that value
/// from being filled.
/// </summary>
[Serializable]
public class RootEffBtn_List
{
    public string statusMsg;
    public List<EffTypeBtnItems> list;
    public string statusCode;
}


[Serializable]
public class EffTypeBtnItems
{

    public int popCount;
    public string effImageUrl;
    public int id;
    public string effectName;
}
