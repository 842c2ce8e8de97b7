/*
 * Requests one effect's details by id and user token, parses the JSON reply into Root_EffData with
 * JsonUtility, and records a summary string and the status code. After each request, whether or
 * not it succeeded, a follow-up coroutine waits one frame and logs according to the status code
 * "00", "01" or "02".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class EffDetailsInterfaces : MonoBehaviour
{
    /// <summary>
    /// 接收的特效详情状态
    /// </summary>
    public string statusNumber;
    /// <summary>
    /// 特效收藏的数量
    /// </summary>
    public int mColCount;
    /// <summary>
    /// 特效点赞的数量
    /// </summary>
    public int mfabCount;
    /// <summary>
    /// 特效名称
    /// </summary>
    public int mEffName;
    /// <summary>
    /// 特效详情
    /// </summary>
    public string effInfo;
    /// <summary>
    /// 查询特效详情的URL
    /// </summary>
    private string specialDetailsUrl = "http://203.0.113.10:8080/ar/app/specialDetails.do?id={0}&token={1}";
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 得到特效的详情
    /// </summary>
    /// <param name="id">特效的ID，主键</param>
    /// <param name="token">用户的token</param>
    public void GetEffStatus_OnGetEffDetailStatus(int id, string token)
    {
        string getUrl = string.Format(specialDetailsUrl, id, token);

        // The callback runs inside GetFromUrl_EffDetail before BtnLoginCtrl starts, so
        // statusNumber already holds the new code when it is passed on.
        StartCoroutine(GetFromUrl_EffDetail(getUrl, (Root_EffData v) =>
        {

            effInfo = "状态码：" + v.statusCode + "路径：" + v.data.effImageUrl + "收藏数量：" + v.data.colCount + "点赞数量：" + v.data.fabCount + "特效名称：" + v.data.effectName + "提示语：" + v.statusMsg;
            statusNumber = v.statusCode.ToString();

            Debug.Log(statusNumber + "特效详情状态码。。。。。。。。。。。。。。。。");
            Debug.Log(effInfo + "。。。。");
        }));

    }

    /// <summary>
    /// 获取特效详情状态码
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private IEnumerator GetFromUrl_EffDetail(string url, Action<Root_EffData> callback)
    {
        //获取网络json数据
        WWW www = new WWW(url);
        yield return www;
        // 检查网络链接 是否正常
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("网络内容：：：：" + www.text);
            // Parsing is skipped when no callback is given, and statusNumber is then left
            // unchanged.
            if (callback != null)
            {
                string str = www.text.Trim();
                Root_EffData entity = JsonUtility.FromJson<Root_EffData>(str);

                callback(entity);
            }
        }
        else
        {
            Debug.Log("网络错误" + www.error);
        }
        // Runs after both success and failure; after a failed request it passes whatever
        // statusNumber held from earlier.
        StartCoroutine(BtnLoginCtrl(statusNumber));

    }

    private IEnumerator BtnLoginCtrl(string StatusNumber)
    {
        yield return null;
        Debug.Log(StatusNumber + "--------------------------登录状态码-------------------------");
        // Any code other than these three produces only the first log line.
        if (StatusNumber == "00")
        {
            Debug.Log(StatusNumber + "--------------------------成功之后-------------------------");
        }
        else if (StatusNumber == "01")
        {
            Debug.Log(StatusNumber + "--------------------------返回失败-------------------------");

        }
        else if (StatusNumber == "02")
        {
            Debug.Log(StatusNumber + "--------------------------Token失败-------------------------");
        }
    }
}
