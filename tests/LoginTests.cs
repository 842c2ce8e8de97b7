/*
 * Drives the Login scene's registration and log-in screens with typed player commands, then checks
 * the prompt dialog, the focused field, the active scene and the saved prefs that each step
 * leaves. Codes come from the server console through Sms, so ToCodePage must run for a phone
 * before its code is read. The 2.2-second waits let each registration request finish before the
 * next page is checked. The failure cases all end on the RegProImg dialog, whose ConfirmBtn hides
 * it and returns the cursor to the field at fault.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Engine = UnityEngine.Engine;

public class LoginTests : PlayerTest
{
    /// <summary>
    /// The one prompt text every check here reads; RegProImg shows both local format errors and
    /// server rejections.
    /// </summary>
    const string Prompt = "Canvas/RegProImg/Msg/Text";

    /// <summary>
    /// Focus on the InputField is how these tests see where a confirmed prompt put the cursor.
    /// </summary>
    static bool HasCursor(string path) => Obj(path).GetComponent<InputField>().isFocused;

    /// <summary>
    /// Asks the server to text PHONE a code, then waits 2.2 seconds so the code page is up and the
    /// SMS line is in the console before Sms reads it.
    /// </summary>
    static void ToCodePage(string phone) => Run($@"click Canvas/LoginPage/Btn_Register
type Canvas/PhonePage/InputFieldMobile {phone}
click Canvas/PhonePage/Regi_MobileNumber_NextBtn
wait 2.2");

    [Fact]
    public void PhoneFormatPromptAndConfirmPutsCursorBack()
    {
        // Five digits fail the local phone format check, so the prompt shows without any wait.
        Run(@"click Canvas/LoginPage/Btn_Register
type Canvas/PhonePage/InputFieldMobile 12345
click Canvas/PhonePage/Regi_MobileNumber_NextBtn");
        Assert.True(Obj("Canvas/RegProImg").activeSelf);
        Assert.Equal("输入的手机格式不对,请重新输入", TextOf(Prompt));
        Run("click Canvas/RegProImg/ConfirmBtn");
        Assert.False(Obj("Canvas/RegProImg").activeSelf);
        Assert.True(HasCursor("Canvas/PhonePage/InputFieldMobile"));
    }

    [Fact]
    public void RegisterThenLogInSavesPrefsLoadsMainAndRefillsNextStart()
    {
        // A password with &, # and + must come back unchanged from the prefs and from the refilled
        // field, which exercises escaping on the way to the server.
        string phone = LogIn(NewPhone(), "a&b#c+1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(phone, PlayerPrefs.GetString("P_User"));
        Assert.Equal("a&b#c+1", PlayerPrefs.GetString("P_Password"));
        Assert.Equal("小明", PlayerPrefs.GetString("mNickName"));
        Assert.NotEqual("", PlayerPrefs.GetString("mToken"));
        Assert.NotNull(GameObject.Find("DontDestroyGO"));

        // Engine.Reset leaves AR_DATA as it is, so the second start reads the same prefs and must
        // refill both login fields; the short wait lets that happen.
        Engine.Reset();
        Player.Start();
        Run("wait 0.1");
        Assert.Equal(phone, Obj("Canvas/LoginPage/Txt_User").GetComponent<InputField>().text);
        Assert.Equal("a&b#c+1", Obj("Canvas/LoginPage/Txt_Password").GetComponent<InputField>().text);
    }

    [Fact]
    public void RegisterShowsTheServersRejection()
    {
        string phone = NewPhone();
        ToCodePage(phone);
        // The first submit registers the phone; the second, for the same phone, is refused, and
        // the server's message lands in the prompt.
        Run($@"type Canvas/CodePage/InputFieldVerificationCode {Sms(phone)}
click Canvas/CodePage/Regi_VerificationCode_NextBtn
wait 2.2
type Canvas/InfoPage/Docu_Name 小明
type Canvas/InfoPage/Docu_Pw secret1
type Canvas/InfoPage/Docu_PwCon secret1
click Canvas/InfoPage/Btn_Submit
wait 0.2
click Canvas/InfoPage/Btn_Submit
wait 0.2");
        Assert.Equal("该手机号已注册", TextOf(Prompt));
    }

    /// <summary>
    /// Each row names the field the cursor should land in; for a mismatch that field is Docu_Pw,
    /// not the confirm field.
    /// </summary>
    [Theory]
    [InlineData("", "secret1", "secret1", "昵称不能为空", "Docu_Name")]
    [InlineData("小明", "12345", "12345", "密码不能少于6位数", "Docu_Pw")]
    [InlineData("小明", "secret1", "", "确认密码不能为空", "Docu_PwCon")]
    [InlineData("小明", "secret1", "secret2", "密码不一致，请重新输入", "Docu_Pw")]
    public void ProfileChecksPromptAndPutCursorInTheirField(string name, string pw, string pwCon, string message, string field)
    {
        string phone = NewPhone();
        ToCodePage(phone);
        Run($@"type Canvas/CodePage/InputFieldVerificationCode {Sms(phone)}
click Canvas/CodePage/Regi_VerificationCode_NextBtn
wait 2.2
type Canvas/InfoPage/Docu_Name {name}
type Canvas/InfoPage/Docu_Pw {pw}
type Canvas/InfoPage/Docu_PwCon {pwCon}
click Canvas/InfoPage/Btn_Submit");
        Assert.Equal(message, TextOf(Prompt));
        Run("click Canvas/RegProImg/ConfirmBtn");
        Assert.True(HasCursor("Canvas/InfoPage/" + field));
    }

    [Fact]
    public void CodeChecksShortWrongAndTakenPhone()
    {
        string phone = NewPhone();
        ToCodePage(phone);
        Assert.True(Obj("Canvas/CodePage").activeSelf);
        Run("type Canvas/CodePage/InputFieldVerificationCode 123\nclick Canvas/CodePage/Regi_VerificationCode_NextBtn");
        Assert.Equal("验证码是4位数,请重新输入", TextOf(Prompt));
        Run("click Canvas/RegProImg/ConfirmBtn");
        Assert.True(HasCursor("Canvas/CodePage/InputFieldVerificationCode"));
        // Picks a code that is sure to differ from the texted one: 1111 when the real code happens
        // to be 0000, otherwise 0000.
        string wrong = Sms(phone) == "0000" ? "1111" : "0000";
        Run($"type Canvas/CodePage/InputFieldVerificationCode {wrong}\nclick Canvas/CodePage/Regi_VerificationCode_NextBtn\nwait 2.2");
        Assert.Equal("验证码错误,请重新输入", TextOf(Prompt));
        Assert.True(Obj("Canvas/CodePage").activeSelf);

        // Finishing registration and then restarting lets the phone page refuse the taken number
        // before any code page shows.
        LogIn(phone);
        Engine.Reset();
        Player.Start();
        ToCodePage(phone);
        Assert.Equal("该手机已被注册,请重新输入", TextOf(Prompt));
        Assert.True(Obj("Canvas/PhonePage").activeSelf);
    }

    [Fact]
    public void ResendCountsDownOnItsButton()
    {
        string phone = NewPhone();
        ToCodePage(phone);
        string first = Sms(phone);
        // One second into the resend countdown the label reads (59s); sixty more seconds end it
        // and enable the button again.
        Run("click Canvas/CodePage/Btn_Reset\nwait 1");
        Assert.False(Obj("Canvas/CodePage/Btn_Reset").GetComponent<Button>().interactable);
        Assert.Equal("(59s)", TextOf("Canvas/CodePage/Btn_Reset/Text"));
        Run("wait 60");
        Assert.Equal("重新获取", TextOf("Canvas/CodePage/Btn_Reset/Text"));
        Assert.True(Obj("Canvas/CodePage/Btn_Reset").GetComponent<Button>().interactable);
    }

    [Fact]
    public void LogInChecksPhoneFormatAndShowsServerMessage()
    {
        Run("type Canvas/LoginPage/Txt_User 999\nclick Canvas/LoginPage/Btn_Login");
        Assert.Equal("输入的手机格式不对,请重新输入", TextOf(Prompt));
        // A phone the server has not seen is refused whatever the password, so the scene stays
        // Login and nothing is saved to P_Password.
        Run($"click Canvas/RegProImg/ConfirmBtn\ntype Canvas/LoginPage/Txt_User {NewPhone()}\ntype Canvas/LoginPage/Txt_Password nopass\nclick Canvas/LoginPage/Btn_Login\nwait 0.2");
        Assert.Equal("手机号或密码错误", TextOf(Prompt));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.Equal("", PlayerPrefs.GetString("P_Password"));
    }

    [Fact]
    public void GetRegStatusDelegatesKeepTheServersAnswers()
    {
        // A short wait first, so the scene's objects have started before GetInstance is read.
        Run("wait 0.1");
        var status = GetRegStatus.GetInstance;
        // Both answers arrive only as later frames run, which is why a second wait comes before
        // regInfo and codeInfo are read.
        status.OnGetRegStatus(NewPhone());
        status.OnGetCodeStatus(NewPhone(), "");
        Run("wait 0.1");
        Assert.Equal("00", status.regInfo);
        Assert.Equal("00", status.codeInfo);
    }
}
