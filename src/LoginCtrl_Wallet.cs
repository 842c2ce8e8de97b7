/*
 * Runs a login screen based on a phone number and an SMS code. ClickBtnSendReset checks the
 * number, starts a 60-second resend countdown that FixedUpdate shows on Btn_Reset, and requests a
 * code. LoginBtn checks the number and a 4-character code, then sends both. Each request is a WWW
 * GET whose JSON reply JsonUtility turns into JsonSend or JsonLogin; a callback then branches on
 * the code string. Every message passes through the shared promptTxt field and the DelayHidden
 * popup, so promptTxt must be set before that coroutine starts.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginCtrl_Wallet : MonoBehaviour 
{
	// 登录按钮网络GET请求
	private string sendVerifiCodeUrl = "https://api.redpacket.example/app/api/sms/sendVerifiCode?mobile={0}";
	private string toLoginUrl = "https://api.redpacket.example/app/ar/arRedPacket/toLogin?mobile={0}&code={1}";
	public InputField InputFieldMobile;
	public InputField InputFieldVerificationCode;
	public Button Btn_Login;
	public string tokenCode;
	public GameObject RegProImg;   //弹窗

	public string StatusNumber;

	string promptTxt;   // 弹窗提示文字
	string regInfo;

	void Start () 
	{
		// Prefills both fields from the values that a successful login stores, so the last
		// successful number and code appear again.
		if (PlayerPrefs.GetString ("P_User") != null) {
			InputFieldMobile.text = PlayerPrefs.GetString ("P_User");
			InputFieldVerificationCode.text = PlayerPrefs.GetString("P_Password");
		}
	}

	void Update ()
	{
	}

	// 重发计时功能

	bool isTiming;
	int NowSecond;
	int stepCount = 0;
	/// <summary>
	/// FixedUpdate runs at a fixed rate, so one second here is 50 fixed steps (stepCount counts 1 to
	/// 50 before resetting) at the default 0.02s step.
	/// </summary>
	void FixedUpdate () 
	{
		if (isTiming) 
		{
			stepCount++;
			if (stepCount > 49) 
			{
				stepCount = 0;
				--NowSecond;
			}
			// The label is rewritten on every fixed step. After ClickBtnSendReset sets NowSecond
			// to 60, it counts down about once a second. Once it drops below 1, the label is
			// restored and the button is enabled again.
			Btn_Reset.transform.Find ("Text").transform.GetComponent<Text>().text = "(" + NowSecond + "s)<color=#C8C8C8FF>重新发送</color>";
			if (NowSecond < 1) 
			{
				isTiming = false;
				Btn_Reset.transform.Find ("Text").transform.GetComponent<Text>().text = "重新获取";
				Btn_Reset.interactable = true;
			}
		}
	}


	// 登录按钮功能
	public void LoginBtn (){
		if (!CheckPhoneIsAble (InputFieldMobile.text)) {
			// An invalid number clears both fields, while a code of the wrong length below keeps
			// them.
			InputFieldMobile.text = string.Empty;
			InputFieldVerificationCode.text = string.Empty;
			promptTxt = "输入的手机格式不对,请重新输入";
			StartCoroutine (DelayHidden ());
		}
		else if (InputFieldVerificationCode.text.Length !=4) {
			promptTxt = "验证码是4位数,请重新输入";
			StartCoroutine (DelayHidden ());
		} else {
			GetRegStatus_OnGetLoginStatus (InputFieldMobile.text, InputFieldVerificationCode.text);
		}
	}

	public void GetRegStatus_OnGetLoginStatus(string userLg, string passwordLg)
	{
		string url = string.Format (toLoginUrl,userLg,passwordLg);
		StartCoroutine(GetFromUrl_Token(url, (JsonLogin v) => 
		{
			regInfo = "状态码：" +v.code + "    token码：" + v.token + "返回信息提示语：" + v.message;
			StatusNumber = v.code;
			tokenCode = v.token;
			// Codes are compared as strings. A successful login stores the number, code and token
			// in PlayerPrefs before loading Main. Every branch except "1" and "9" empties the code
			// field.
			if (StatusNumber == "1") //表示登录成功  应该用PlayerPerfs存取登录信息（用户名跟密码）
			{
				PlayerPrefs.SetString ("P_User",InputFieldMobile.text);
				PlayerPrefs.SetString ("P_Password",InputFieldVerificationCode.text);
				PlayerPrefs.SetString ("mToken",tokenCode);
					promptTxt = "正在启动AR红包，请准备开始您的寻宝之旅吧";
					// DelayHidden copies promptTxt into the popup before its first yield, so the
					// message is fixed as soon as StartCoroutine returns.
					StartCoroutine(DelayHidden());
					// 加载场景
					SceneManager.LoadScene("Main");
					Btn_Login.interactable = false;
			}
			else if(StatusNumber == "0") // 手机号错误
			{
				InputFieldVerificationCode.text = string.Empty;
				promptTxt = "请输入手机号：";
				StartCoroutine(DelayHidden());
			}
			else if (StatusNumber == "5") // 验证码错误
			{
				InputFieldVerificationCode.text = string.Empty;
				promptTxt = "验证码错误,请重新输入";
				StartCoroutine(DelayHidden());
			}
			else if (StatusNumber == "8") // 验证码失效
			{
				InputFieldVerificationCode.text = string.Empty;
				promptTxt = "验证码失效,请重新发送";
				StartCoroutine(DelayHidden());
			}
			else if (StatusNumber == "9") {     // 空验证码，一点击就会消失   
				promptTxt = "请输入验证码";
				StartCoroutine(DelayHidden());
			}
			else
			{
				InputFieldVerificationCode.text = string.Empty;
				promptTxt = "服务器内部错误，稍后再试";
				StartCoroutine(DelayHidden());
			}
		}));
	}

	//此网络请求只是简单地带参数登录并返回json字符串

	IEnumerator GetFromUrl_Token(string url,Action<JsonLogin> callback){

		WWW www = new WWW (url);

		yield return www;

		// On a failed request the callback is skipped and the popup reports the error instead. The
		// WWW is disposed in either case.
		if (www.isDone && string.IsNullOrEmpty (www.error)) {

			if (callback != null) {
				
				string text = www.text.Trim ();
				JsonLogin mLogin = JsonUtility.FromJson<JsonLogin> (text);
				callback (mLogin);
			}

		} else {

			Debug.Log ("网络错误" + www.error);
			promptTxt = "网络错误,请重新登录";
			StartCoroutine (DelayHidden ());
		}
		www.Dispose ();
	}

	IEnumerator DelayHidden()
	{
		RegProImg.SetActive (true);
		RegProImg.transform.GetChild (0).GetComponent<Text> ().text = promptTxt;
		foreach (Graphic item in RegProImg.GetComponentsInChildren<Graphic> ()) {
			item.CrossFadeAlpha (1, 0, true);
		}
		// The popup stays at full alpha for 1.5 s. Then a 2 s fade begins, and the object is
		// switched off 1.5 s into it.
		yield return new WaitForSeconds (1.5f);
		Component[] comps = RegProImg.GetComponentsInChildren<Component> ();
		foreach (Component comp in comps) 
		{
			// CrossFadeAlpha changes only the rendered alpha; the start of DelayHidden fades it back in.
			if(comp is Graphic) {
				(comp as Graphic).CrossFadeAlpha(0, 2f, true);
			}
		}
		yield return new WaitForSeconds (1.5f);
		RegProImg.SetActive (false);
	}

	/// <summary>
	/// 验证手机号 or 固态号 or 座机 is NOT OK~
	/// </summary>
	bool CheckPhoneIsAble(string input)
	{
		// Shorter input fails here, and the $ anchors reject anything longer, so only 11
		// characters can pass. For example, 13912345678 matches RegexH: 3 is in [3578], 9 is in
		// [01379], and eight digits follow.
		if (input.Length < 11) {
			return false;
		}
		string RegularH = @"^1[3578][01379]\d{8}$";
		Regex RegexH = new Regex(RegularH);//这里构造的正则表达式对象
		string RegularL = @"^1[34578][01256]\d{8}$";
		Regex RegexL = new Regex(RegularL);
		string RegularM =@"^(1[012345678]\d{8}|1[345678][012356789]\d{8})$";
		Regex RegexM = new Regex(RegularM);
		if (RegexH.IsMatch(input) || RegexL.IsMatch(input) || RegexM.IsMatch(input))
		{
			return true;
		}
		return false;
	}

// 验证码 重启接口 的请求登录

	public Button Btn_Reset;
	public void ClickBtnSendReset()
	{
        if (!CheckPhoneIsAble(InputFieldMobile.text))
        {
			promptTxt = "输入的手机格式不对,请重新输入";
			StartCoroutine (DelayHidden ());
        }
		else {

			// The countdown starts and the button is disabled before the request is sent, so the
			// button stays disabled for the full 60 s whatever the reply.
			NowSecond = 60;
			isTiming = true;
			Btn_Reset.interactable = false;	
			//切记在发送请求的时候，先将按钮选中状态取消，(包括发送请求出错时，注意当时用到协程的时候)
			GetRegStatus_OnGetRegStatus (InputFieldMobile.text);
		}
	}

	public void GetRegStatus_OnGetRegStatus(string phoneNum)
	{
		string url = string.Format (sendVerifiCodeUrl, phoneNum);
		StartCoroutine(GetFromUrl(url, (JsonSend v) => 
			{
				regInfo = v.code + "\n" + v.message + "\n" ;
				StatusNumber = v.code;
				// Only codes "1", "0" and "2" show a popup; any other code just updates
				// StatusNumber.
				if (StatusNumber == "1") {

					promptTxt = v.message;
					StartCoroutine(DelayHidden());					
				}
				else if(StatusNumber == "0")
				{
					promptTxt = "网络错误，请重新发送....";
					StartCoroutine(DelayHidden());
				}
				else if (StatusNumber == "2") 
				{
					promptTxt = "网络错误，请重新发送....";
					StartCoroutine(DelayHidden());
				}
		}));
	}

	IEnumerator GetFromUrl(string url, Action<JsonSend> callback)
	{
		WWW www = new WWW (url);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			Debug.Log(www.text);
			if (callback != null) {

				string text = www.text.Trim ();
				JsonSend mSend = JsonUtility.FromJson<JsonSend> (text);
				callback (mSend);
			}
		} else {
			Debug.Log ("网络错误" + www.error);
			promptTxt = "网络错误,请重新登录";
			StartCoroutine (DelayHidden ());
		}
		www.Dispose ();
	}
}
