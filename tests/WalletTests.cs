/*
 * Tests the Wallet scene's sign-in by phone and texted code. Phone and code format are checked
 * before any request; server answers and errors show in the prompt under Canvas/RegProImg and are
 * hidden again after a delay; a good code loads Main and stores the user and token. The
 * constructor waits a step before each test, and OpenWallet loads the scene fresh. The right code
 * comes from Sms for the phone in use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WalletTests : PlayerTest
{
    const string Prompt = "Canvas/RegProImg/Msg";

    public WalletTests() => Run("wait 0.1");

    static void OpenWallet()
    {
        SceneManager.LoadScene("Wallet");
        Run("wait 0.1");
    }

    static string Field(string name) => Obj("Canvas/WalletPage/" + name).GetComponent<InputField>().text;

    [Fact]
    public void SignInWithTextedCodeLoadsMain()
    {
        OpenWallet();
        string phone = NewPhone();
        // Btn_Reset sends the code; its label later shows the resend countdown.
        Run($"type Canvas/WalletPage/InputFieldMobile {phone}\nclick Canvas/WalletPage/Btn_Reset\nwait 0.1");
        Assert.Equal("验证码已发送，请注意查收", TextOf(Prompt));
        Run($"type Canvas/WalletPage/InputFieldVerificationCode {Sms(phone)}\nclick Canvas/WalletPage/Btn_Login\nwait 0.2");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(phone, PlayerPrefs.GetString("P_User"));
        // The token must be stored and not empty for later scenes to use.
        Assert.NotEqual("", PlayerPrefs.GetString("mToken"));
    }

    [Fact]
    public void ResendChecksPhoneCountsDownAndANetworkErrorHides()
    {
        OpenWallet();
        Run("type Canvas/WalletPage/InputFieldMobile 123\nclick Canvas/WalletPage/Btn_Reset");
        Assert.Equal("输入的手机格式不对,请重新输入", TextOf(Prompt));
        // The first wait lets the format prompt hide; then sending with the network off fails.
        Offline(() => Run($"wait 3.5\ntype Canvas/WalletPage/InputFieldMobile {NewPhone()}\nclick Canvas/WalletPage/Btn_Reset\nwait 1"));
        Assert.Equal("网络错误,请重新登录", TextOf(Prompt));
        Assert.Equal(1, Alpha(Prompt));
        // The countdown and the disabled button start even though sending failed.
        Assert.StartsWith("(59s)", TextOf("Canvas/WalletPage/Btn_Reset/Text"));
        Assert.False(Obj("Canvas/WalletPage/Btn_Reset").GetComponent<Button>().interactable);
        // About three and a half seconds after a prompt appears, the whole prompt panel is hidden.
        Run("wait 3.5");
        Assert.False(Obj("Canvas/RegProImg").activeSelf);
    }

    [Fact]
    public void LogInChecksBeforeSendingEachPromptSeenThenHidden()
    {
        OpenWallet();
        Run("type Canvas/WalletPage/InputFieldMobile 123\ntype Canvas/WalletPage/InputFieldVerificationCode 1234\nclick Canvas/WalletPage/Btn_Login");
        Assert.Equal("输入的手机格式不对,请重新输入", TextOf(Prompt));
        // A bad phone clears both fields, not just the phone.
        Assert.Equal("", Field("InputFieldMobile"));
        Assert.Equal("", Field("InputFieldVerificationCode"));
        // A code of two digits and one of five both fail the four-digit check before anything is
        // sent.
        foreach (string code in new[] { "12", "12345" })
        {
            Run($"wait 3.5\ntype Canvas/WalletPage/InputFieldMobile {NewPhone()}\ntype Canvas/WalletPage/InputFieldVerificationCode {code}\nclick Canvas/WalletPage/Btn_Login");
            Assert.Equal("验证码是4位数,请重新输入", TextOf(Prompt));
            Assert.Equal(1, Alpha(Prompt));
        }
        Run("wait 3.5");
        Assert.False(Obj("Canvas/RegProImg").activeSelf);
    }

    [Theory]
    [InlineData("wrong", "验证码错误,请重新输入")]
    [InlineData("used", "验证码失效,请重新发送")]
    [InlineData("spaces", "请输入验证码")]
    [InlineData("longphone", "输入的手机格式不对,请重新输入")]
    public void ServerAnswersShowTheirPrompts(string answer, string message)
    {
        OpenWallet();
        // Swaps the first three digits for 135 and adds a 9, so the phone is one digit longer than
        // NewPhone's.
        string phone = answer == "longphone" ? "135" + NewPhone().Substring(3) + "9" : NewPhone();
        Run($"type Canvas/WalletPage/InputFieldMobile {phone}\nclick Canvas/WalletPage/Btn_Reset\nwait 0.1");
        string code = answer == "spaces" ? "    " : answer == "longphone" ? "1234" : Sms(phone);
        // Uses whichever of 0000 and 1111 differs from the real code, so the code is surely wrong.
        if (answer == "wrong") code = code == "0000" ? "1111" : "0000";
        if (answer == "used")
        {
            // The first log-in uses up the code; reopening Wallet then tries the same code again.
            Run($"type Canvas/WalletPage/InputFieldVerificationCode {code}\nclick Canvas/WalletPage/Btn_Login\nwait 0.2");
            OpenWallet();
        }
        Run($"type Canvas/WalletPage/InputFieldVerificationCode {code}\nclick Canvas/WalletPage/Btn_Login\nwait 0.2");
        Assert.Equal(message, TextOf(Prompt));
        // Every failed answer leaves the app on the Wallet scene.
        Assert.Equal("Wallet", SceneManager.GetActiveScene().name);
    }
}
