/*
 * Drives a login page and a multi-page phone registration flow. Button handlers validate input,
 * then send a GET request through GetFromUrl or GetFromUrl_Token. In the callback, the parsed
 * status code picks the next page through CtrlPage, which hides every page in goes and shows the
 * one after the index given. One dialog, RegProImg, reports errors, and cursorInt records what the
 * dialog's confirm button refocuses and clears. FixedUpdate runs the resend countdown, and a
 * successful login sets a flag that Update turns into a single scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class LoginBtnCtrl : MonoBehaviour
{
    /// <summary>
    /// Pages indexed in flow order. CtrlPage(n) shows goes[n + 1], wrapping to goes[0] after the
    /// last page.
    /// </summary>
    public GameObject[] goes;
    public int btnIndex;

    public GameObject RegProImg;

    //注册页面的相关依赖对象
    public InputField InputFieldMobile;//手机注册号码
    public Button Regi_MobileNumber_NextBtn;//输入手机号码后点击的按钮
    public InputField InputFieldVerificationCode;//输入验证码
    public Button Regi_VerificationCode_NextBtn;//输入验证码后按钮
    public Text Txt_PhoneNumber;//注册时展示的电话号码
    /// <summary>
    /// Last status code string from the server. In every handler below, "00" is the success case.
    /// </summary>
    public string StatusNumber;//状态码数据
    /// <summary>
    /// Set when a code is requested and cleared by FixedUpdate once the countdown reaches zero.
    /// </summary>
    bool isTiming;//计时启动
    public Button Btn_Reset;//重新获取按钮
    /// <summary>
    /// Seconds left on the resend countdown, shown on Btn_Reset while isTiming is set.
    /// </summary>
    int NowSecond;
    /// <summary>
    /// Counts fixed steps toward the next one-second tick.
    /// </summary>
    int stepCount;
    //提交注册数据
    public InputField Docu_Name;//昵称
    public InputField Docu_Pw;//密码
    public InputField Docu_PwCon;//确认密码
    /// <summary>
    /// Chooses what CliclConfirmBtn does when the dialog closes: 0 is the mobile field, 1 the code
    /// field, 2 to 5 the registration fields, and 6 resets the login button label.
    /// </summary>
    public int cursorInt;
    //发送验证码接口
    private string checkMobileUrl = "http://203.0.113.10:8080/ar/app/checkMobile.do?mobile={0}";
    //验证验证码的接口
    private string checkVerifiCodeUrl = "http://203.0.113.10:8080/ar/app/checkCode.do?mobile={0}&code={1}";
    //发送验证码
    private string sendVerifiCodeUrl = "http://203.0.113.10:8080/ar/app/sendCode.do?mobile={0}";
    //输入展示的相关信息
    public string regInfo;
    public string codeInfo;
    //登录页面相关依赖对象
    public InputField Txt_User;
    public InputField Txt_Password;
    public Button Btn_Login;
    public string tokenCode;
    //手机登录获取信息
    private string toLoginUrl = "http://203.0.113.10:8080/ar/app/toLogin.do?mobile={0}&password={1}";
    //注册时账号密码信息接口
    private string registerMemberUrl = "http://203.0.113.10:8080/ar/app/registerMember.do?params=";
    //拼接的路由所需数据
    private string registerMemberUrl_Str = "mobile:{0},password:{1},member_name:{2}";

    //公用
    private int logIndex;
    /// <summary>
    /// Set by BtnLoginCtrl on success and consumed by Update.
    /// </summary>
    bool isLoadMainScene;

    // Use this for initialization
    void Start()
    {
        // Prefills the login fields with the credentials BtnLoginCtrl saves after a successful
        // login.
        if (PlayerPrefs.GetString("P_User") != null)
        {
            Txt_User.text = PlayerPrefs.GetString("P_User");
            Txt_Password.text = PlayerPrefs.GetString("P_Password");
        }
        logIndex = 0;
    }

    //加载场景
    void Update()
    {
        // The load happens on the next Update after the flag is set. Clearing the flag means the
        // scene is requested only once.
        if (isLoadMainScene)
        {
            SceneManager.LoadScene("Main");
            isLoadMainScene = false;
        }
    }

    void FixedUpdate()
    {
        if (isTiming)
        {
            // With Unity's default 0.02 s fixed step, 50 steps make one second, so starting at 60
            // gives about a minute.
            stepCount++;
            if (stepCount > 49)
            {
                stepCount = 0;
                NowSecond--;
            }
            Btn_Reset.transform.Find("Text").transform.GetComponent<Text>().text = "(" + NowSecond + "s)";
            // At zero the countdown stops and the reset button becomes usable again.
            if (NowSecond < 1)
            {
                isTiming = false;
                Btn_Reset.transform.Find("Text").transform.GetComponent<Text>().text = "重新获取";
                Btn_Reset.interactable = true;
            }
            
        }
    }



    // 控制注册页面UI界面切换
    public void BtnCtrlUI(int btnI)
    {
        // Index 0 opens the mobile step, 1 checks the phone, 2 checks the code, 3 validates and
        // submits the profile, and 4 and 5 jump to fixed pages. Steps that send a request switch
        // pages only from their callbacks. On a validation failure the dialog opens and the
        // current page stays.
        if (btnI == 0)
        {
            Regi_MobileNumber_NextBtn.transform.Find("Text").transform.GetComponent<Text>().text = "下一步";
            CtrlPage(btnI);
        }
        else if (btnI == 1)
        {
            // The page changes later, in BtnRegiPhoneCtrl, once the server answers.
            if (CheckPhoneIsAble(InputFieldMobile.text))
            {
                Txt_PhoneNumber.text = InputFieldMobile.text;
                Regi_MobileNumber_NextBtn.transform.Find("Text").transform.GetComponent<Text>().text = "正在发送...";
                GetRegStatus_OnGetRegStatus(InputFieldMobile.text, btnI);
            }
            else
            {
                btnI = 0;
                RegProImg.SetActive(true);
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "输入的手机格式不对,请重新输入";
            }
            cursorInt = 0;
        }
        else if (btnI == 2)
        {
            // Only the length is checked here; the server decides whether the code is right.
            if (InputFieldVerificationCode.text.Length == 4)
            {
                Regi_VerificationCode_NextBtn.transform.Find("Text").transform.GetComponent<Text>().text = "正在校验...";
                GetRegStatus_OnGetCodeStatus(Txt_PhoneNumber.text, InputFieldVerificationCode.text, btnI);
            }
            else
            {
                btnI = 1;
                RegProImg.SetActive(true);
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "验证码是4位数,请重新输入";
            }
            cursorInt = 1;
        }
        else if (btnI == 3)
        {
            // Checks run in order and stop at the first failure. Each sets cursorInt so confirming
            // the dialog clears and focuses the failing field; a mismatch (5) clears both password
            // fields.
            if (Docu_Name.text.Length < 1)
            {
                RegProImg.SetActive(true);
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "昵称不能为空";
                btnI = 2;
                cursorInt = 2;
            }
            else if (Docu_Pw.text.Length < 6)
            {
                RegProImg.SetActive(true);
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "密码不能少于6位数";
                btnI = 2;
                cursorInt = 3;
            }
            else if (Docu_PwCon.text.Length < 1)
            {
                RegProImg.SetActive(true);
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "确认密码不能为空";
                btnI = 2;
                cursorInt = 4;
            }
            else if (Docu_Pw.text != Docu_PwCon.text)
            {
                RegProImg.SetActive(true);
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "密码不一致，请重新输入";
                btnI = 2;
                cursorInt = 5;
            }
            else
            {
                // The phone comes from Txt_PhoneNumber, set when the mobile step passed. The
                // password comes from the confirm field, which equals Docu_Pw after the check
                // above.
                btnI =3;
                //网络请求提交数据  用网络协程等待   
                GetRegStatus_OnSubmitCodeStatus(Txt_PhoneNumber.text.Trim(), Docu_PwCon.text.Trim(), Docu_Name.text.Trim(), btnI);
            }
        }
        else if (btnI == 4)
        {
            // Shows goes[4], or goes[0] if goes has only four pages.
            btnI = 3;
            CtrlPage(btnI);
            if (RegProImg.activeSelf)
            {
                RegProImg.SetActive(false);
            }
        }

        else if (btnI ==5)
        {
            // Shows goes[2] and clears all registration inputs.
            btnI = 1;
            CtrlPage(btnI);
            CleanData();
        }
    }



    /// <summary>
    /// A failed request never reaches the callback here. The dialog reports the error with
    /// cursorInt 6, and the page waiting for the reply stays as it is.
    /// </summary>
    IEnumerator GetFromUrl(string url, Action<JsonDate> callback)
    {
        WWW www = new WWW(url);
        yield return www;
       if (www.isDone && string.IsNullOrEmpty(www.error))   
        {
            Debug.Log(www.text);
            if (callback != null)
            {
                var text = www.text.Trim();
                JsonDate jsonDate = JsonUtility.FromJson<JsonDate>(text);
                callback(jsonDate);
            }
        }
        else
        {
            Debug.Log("网络错误：：：" + www.error);
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "网络错误,请重新登录";
            cursorInt = 6;
        }
        www.Dispose();
    }
    /// <summary>
    /// The phoneNum argument is replaced by the current field text. The status is stored in
    /// StatusNumber and passed to BtnRegiPhoneCtrl, which switches the page.
    /// </summary>
    public void GetRegStatus_OnGetRegStatus(string phoneNum,int btnI)
    {
        phoneNum = InputFieldMobile.text;
        string mobileNumUrl = string.Format(checkMobileUrl, phoneNum);
        StartCoroutine(GetFromUrl(mobileNumUrl, (v) =>
        {
            regInfo = v.statusCode + "-------------" + v.statusMsg + string.Empty;
            StatusNumber = v.statusCode;
            Debug.Log(StatusNumber + "手机号。。。。。。。。。。。。。。。。" + regInfo);

            StartCoroutine(BtnRegiPhoneCtrl(StatusNumber,btnI));

        }));    
    }
    //验证码
    void GetRegStatus_OnGetCodeStatus(string mobile, string code,int btnI)
    {
        // The reply goes to BtnRegiCodeCtrl, which waits two seconds and then picks the page.
        string getCodeUrl = string.Format(checkVerifiCodeUrl, mobile, code);
        StartCoroutine(GetFromUrl(getCodeUrl, (v) =>
        {
            codeInfo = v.statusCode + "\n" + v.statusMsg + "\n";           
            StatusNumber = v.statusCode;
            Debug.Log(StatusNumber + "验证码················" + v.statusCode);    
            StartCoroutine(BtnRegiCodeCtrl(StatusNumber, btnI));

        }));
    }

    //重新获取验证码接口
    void  GetRegStatus_OnResetCodeStatus(string mobile)
    {
        // Asks for a new code. Only codeInfo and StatusNumber change; there is no page switch or
        // dialog on success.
        string getCodeUrl = string.Format(sendVerifiCodeUrl, mobile);
        StartCoroutine(GetFromUrl(getCodeUrl, (v) =>
        {
            codeInfo = v.statusCode + "\n" + v.statusMsg + "\n";
            StatusNumber = v.statusCode;
        }));
    }

    //提交注册内容接口
    void GetRegStatus_OnSubmitCodeStatus(string mobile, string password,string memberName,int btnI)
    {     

        Debug.Log("中文名称：：：：：：：：" + memberName);
        // Example: mobile 13912345678, password abcdef and name Tom give
        // {mobile:13912345678,password:abcdef,member_name:Tom}. That text is Base64-encoded from
        // UTF-8, escaped, and appended after params=.
        string memberParams = "{" + string.Format(registerMemberUrl_Str, mobile, password, memberName) + "}";
        memberParams = Base64Code(memberParams);
        string getCodeUrl = registerMemberUrl + Uri.EscapeDataString(memberParams);
        Debug.Log("请求路径：：：：：：：：" + registerMemberUrl);
        StartCoroutine(GetFromUrl(getCodeUrl, (v) =>
        {
            codeInfo = v.statusCode + "\n" + v.statusMsg + "\n";
            StatusNumber = v.statusCode;
            Debug.Log(StatusNumber + "提交注册资料················" + v.statusCode);
            RegProImg.SetActive(true);
            // On "00" the success text stays up for two seconds before LoadLoginPage switches
            // pages. Otherwise the server's own message is shown.
            if (StatusNumber == "00")
            {
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "注册成功，正在跳转登录界面";
                StartCoroutine(LoadLoginPage(btnI));
            }
            else
            {
                RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = v.statusMsg;
            }

        }));
       
    }

    public string Base64Code(string Message)
    {
        // Base64 output can contain +, / and =, which is why the caller escapes the result before
        // putting it in the query.
        byte[] bytes = Encoding.UTF8.GetBytes(Message);
        return Convert.ToBase64String(bytes);
    }


    //重新获取验证码
    public void ClickBtnReset()
    {
        // Restarts the 60-second countdown and disables the reset button until FixedUpdate
        // re-enables it at zero.
        GetRegStatus_OnResetCodeStatus(Txt_PhoneNumber.text);//发送验证码
        Regi_MobileNumber_NextBtn.transform.Find("Text").transform.GetComponent<Text>().text = "正在发送...";
        NowSecond = 60;
        isTiming = true;
        Btn_Reset.interactable = false;

    }

    //提示框页面确定按钮
    public void CliclConfirmBtn()
    {
        RegProImg.SetActive(false);
        if (cursorInt == 0)
        {
            InputFieldMobile.ActivateInputField();
            Regi_MobileNumber_NextBtn.transform.Find("Text").transform.GetComponent<Text>().text = "下一步";
        }
        else if (cursorInt == 1)
        {
            InputFieldVerificationCode.ActivateInputField();
            InputFieldVerificationCode.text = string.Empty;
            Regi_VerificationCode_NextBtn.transform.Find("Text").transform.GetComponent<Text>().text = "下一步";
        }
        else if (cursorInt == 2)
        {
            Docu_Name.ActivateInputField();
            Docu_Name.text = null;
        }
        else if (cursorInt == 3)
        {
            Docu_Pw.ActivateInputField();
            Docu_Pw.text = null;
        }
        else if (cursorInt == 4)
        {
            Docu_PwCon.ActivateInputField();
            Docu_PwCon.text = null;
        }
        else if (cursorInt == 5)
        {
            Docu_Pw.ActivateInputField();
            Docu_PwCon.text = null;
            Docu_Pw.text = null;
        }
        else if (cursorInt == 6)
        {
            // Code 6 follows network errors and login replies, so only the login button label is
            // restored.
            Btn_Login.transform.Find("Text").transform.GetComponent<Text>().text = "登录";
        }
        
    }

    public  void CleanData()
    {     
        // Clears the registration inputs. Used when leaving the flow and after a successful
        // registration.
        InputFieldMobile.text = string.Empty;
        InputFieldVerificationCode.text = string.Empty;
        Docu_Name.text = null;      
        Docu_PwCon.text = null;
        Docu_Pw.text = null;
    }




    IEnumerator BtnRegiPhoneCtrl(string StatusNumber,int btnI)
    {
        // The page change comes two seconds after the reply. "00" shows goes[2] and starts the
        // resend countdown. "01" and "06" report the number as taken, and other codes report a
        // server error; both show goes[1].
        yield return new WaitForSeconds(2);
        if (StatusNumber == "00")
        {
            btnI = 1;
            NowSecond = 60;
            isTiming = true;
            Btn_Reset.interactable = false;     
        }

        else if (StatusNumber == "01")
        {
            btnI = 0;
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "该手机已被注册,请重新输入";
        }


        else if (StatusNumber == "06")
        {
            btnI = 0;
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "该手机已被注册,请重新输入";
        }
        else
        {
            btnI = 0;
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "服务器内部错误，稍后再试";
        }
        CtrlPage(btnI);
    }

  

    IEnumerator BtnRegiCodeCtrl(string StatusNumber,int btnI)
    {
        // "00" shows goes[3]. "01" and "07" report a wrong code and any other code a server error;
        // both keep goes[2] shown.
        yield return new WaitForSeconds(2);

        if (StatusNumber == "00")
        {
            btnI = 2;


        }

        else if (StatusNumber == "01")
        {
            btnI = 1;
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "验证码错误,请重新输入";
        }

        else if (StatusNumber == "07")
        {
            btnI = 1;
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "验证码错误,请重新输入";
        }
        else
        {
            btnI = 1;
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "服务器内部错误，稍后再试";
        }
        CtrlPage(btnI);
    }

    IEnumerator LoadLoginPage(int btnI)
    {
        yield return new WaitForSeconds(2);          
        RegProImg.SetActive(false);
        // The dialog text is reset while the dialog is hidden. CtrlPage(3) then shows goes[4], or
        // goes[0] if index 3 is the last page.
        RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "该手机已被注册,请重新输入";
        CtrlPage(btnI);
        CleanData();
    }




    public void CtrlPage(int btnI)
    {
        // Trace for btnI 1 with four pages: goes[0] and goes[1] are hidden, i steps to 2 and
        // goes[2] is shown, then goes[3] is hidden. If btnI is the last index, every page is
        // hidden and then goes[0] is shown. An index outside the array hides all pages.
        for (int i = 0; i < goes.Length; i++)
        {
            if (i == btnI)
            {
                goes[i].SetActive(false);

                if (i == goes.Length - 1)
                {
                    i = 0;
                    goes[i].SetActive(true);
                    break;
                }
                else
                {
                    i++;
                    goes[i].SetActive(true);
                }
            }
            else
            {
                goes[i].SetActive(false);
            }
        }
    }

    //按钮加载主场景
    public void LoadMainScene()
    {
        // Login is attempted only for numbers that pass CheckPhoneIsAble. Otherwise the dialog
        // opens with cursorInt 6, so confirming it restores the button label.
        if (CheckPhoneIsAble(Txt_User.text))
        {
            Btn_Login.transform.Find("Text").transform.GetComponent<Text>().text = "正在登录，请稍后...";
            GetRegStatus_OnGetLoginStatus(Txt_User.text, Txt_Password.text, StatusNumber);
        }
        else
        {
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "输入的手机格式不对,请重新输入";
            cursorInt = 6;
        }

    }

    public void GetRegStatus_OnGetLoginStatus(string userLg, string passwordLg,string StatusNumber)
    {
        // Only the password is escaped. The user name has passed the phone check, so it contains
        // only digits.
        string mobileNumUrl = string.Format(toLoginUrl, userLg, Uri.EscapeDataString(passwordLg));
        StartCoroutine(GetFromUrl_Token(mobileNumUrl, (v) =>
        {
            regInfo = "状态码：" + v.statusCode + "昵称：" + v.data.nickName + "token码：" + v.data.token +  "头像路径："+ v.data.headImage + "返回信息提示语："+ v.statusMsg;
            StatusNumber = v.statusCode;
            tokenCode = v.data.token;
            Debug.Log(StatusNumber + "。。。。。。。。相关信息。。。。。。。。。。。。。。。。。。。。。。。。。。");

            // These three values are stored for every parsed reply, before BtnLoginCtrl looks at
            // the status code.
            PlayerPrefs.SetString("mToken", tokenCode);
            PlayerPrefs.SetString("mHeadPic", v.data.headImage);
            PlayerPrefs.SetString("mNickName", v.data.nickName);

            Debug.Log("头像路径::::::::"+ v.data.headImage);

           
            //获取信息提示语然后Toast提示
            StartCoroutine(BtnLoginCtrl(StatusNumber, v.statusMsg));
        }));
    }

    public string Base64Decode(string Message)
    {
        // The reverse of Base64Code, except that the bytes become text through Encoding.Default
        // rather than UTF-8.
        byte[] bytes = Convert.FromBase64String(Message);
        return Encoding.Default.GetString(bytes);
    }



    IEnumerator BtnLoginCtrl(string StatusNumber,string StatusMsg)
    {
        // Acts on the reply one frame later. On "00" the credentials are saved for Start to
        // prefill next time, and Update loads the Main scene. Any other code shows the server's
        // message.
        yield return null;
        if (StatusNumber == "00")
        {
            PlayerPrefs.SetString("P_User", Txt_User.text);
            PlayerPrefs.SetString("P_Password", Txt_Password.text);
            isLoadMainScene = true;
        }
        else
        {
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = StatusMsg;
        }
        cursorInt = 6;
        Debug.Log(StatusNumber + "登录状态码：：：：：：：：");     
    }


    /// <summary>
    /// Same request flow as GetFromUrl, but the body is parsed into TokenData, whose data part
    /// supplies the token, nickname and head image path.
    /// </summary>
    IEnumerator GetFromUrl_Token(string url, Action<TokenData> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (callback != null)
            {
                var text = www.text.Trim();
                TokenData jsonDate = JsonUtility.FromJson<TokenData>(text);
                callback(jsonDate);
            }
        }
        else
        {
            Debug.Log("网络错误" + www.error);
            RegProImg.SetActive(true);
            RegProImg.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "网络错误,请重新登录";
            cursorInt = 6;
        }
        www.Dispose();
    }

    bool CheckPhoneIsAble(string input)
    {
        if (input.Length < 11) return false;//首先判断是否是11位数

        // Every pattern is anchored and needs exactly 11 digits, so longer input fails too. For
        // example, 13912345678 matches the first pattern through 1, 3, 9 and eight more digits.
        string strRegex = @"^1[3587][01379]\d{8}$";
        Regex regex1 = new Regex(strRegex);
        string strRegex2 = @"^1[34578][01256]\d{8}$";
        Regex regex2 = new Regex(strRegex2);
        string strRegex3 = @"^(1[012345678]\d{8}|1[345678][012356789]\d{8})$";
        Regex regex3 = new Regex(strRegex3);
        if (regex1.IsMatch(input) || regex2.IsMatch(input) || regex3.IsMatch(input))
        {
            return true;//运营商验证
        }

        return false;
    }

}
