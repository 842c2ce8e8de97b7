/*
 * Wraps two GET requests behind public actions. Awake stores the latest instance in a static
 * field, and Start subscribes the request methods to OnGetRegStatus and OnGetCodeStatus. After
 * Start, invoking either action formats a URL and starts a coroutine; the response's status code
 * is later written into regInfo or codeInfo. Both requests share GetFromUrl, which parses the body
 * with JsonUtility into JsonDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GetRegStatus : MonoBehaviour
{
    /// <summary>
    /// These hold only the last status code received. After a failed request they become null,
    /// because the fallback JsonDate has no code set.
    /// </summary>
    public string regInfo, codeInfo ;
    public Action<string> OnGetRegStatus;
    public Action<string, string> OnGetCodeStatus;

    private static GetRegStatus _instance;
    //发送验证码接口
    private string checkMobileUrl = "http://203.0.113.10:8080/ar/app/checkMobile.do?mobile={0}";
    //验证验证码的接口
    private string checkVerifiCodeUrl = "http://203.0.113.10:8080/ar/app/sendCode.do?mobile={0}&code={1}";

    public static GetRegStatus GetInstance
    {
        get
        {
            return _instance;
            
        }
    }
    private void Awake()
    {
        _instance = this;
        
    }
    void Start()
    {
        OnGetRegStatus += GetRegStatus_OnGetRegStatus;
       OnGetCodeStatus += GetRegStatus_OnGetCodeStatus;


    }

    public void GetRegStatus_OnGetCodeStatus(string mobile,string code)
    {
        string getCodeUrl = string.Format(checkVerifiCodeUrl, mobile,code);
        StartCoroutine(GetFromUrl(getCodeUrl, (v) =>
        {
            codeInfo = v.statusCode ;
        }));

    }

    public void GetRegStatus_OnGetRegStatus(string phoneNum)
    {
        string mobileNumUrl = string.Format(checkMobileUrl, phoneNum);
        StartCoroutine(GetFromUrl(mobileNumUrl, (v) =>
        {
            regInfo = v.statusCode;
        }));
    }
    /// <summary>
    /// The callback runs on success with the parsed body and on failure with an empty JsonDate, so
    /// the caller gets an answer in both cases.
    /// </summary>
    IEnumerator GetFromUrl(string url, Action<JsonDate> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (callback != null)
            {
                var text = www.text.Trim();
                JsonDate jsonDate = JsonUtility.FromJson<JsonDate>(text);
                callback(jsonDate);
            }
        }
        else
        {
            Debug.Log("网络错误" + www.error);
            if (callback != null)
            {
                callback(new JsonDate());//请求失败：状态码为空，不保留上一次的结果
            }
        }
        www.Dispose();
    }
}
public class JsonDate
{
    public string statusMsg;
    public string statusCode;
    public Data data =new Data();
    /// <summary>
    /// Marked Serializable so JsonUtility fills the nested object from a "data" field.
    /// </summary>
    [Serializable]
    public class Data
    {
        public string msg;
    }
}
