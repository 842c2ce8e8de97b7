using UnityEngine;
using Xunit;

public class LoginTests : PlayerTest
{
    [Fact]
    public void PhoneFormatPromptAndConfirmPutsCursorBack()
    {
        Run(@"click Canvas/LoginPage/Btn_Register
type Canvas/PhonePage/InputFieldMobile 12345
click Canvas/PhonePage/Regi_MobileNumber_NextBtn");
        Assert.True(Obj("Canvas/RegProImg").activeSelf);
        Assert.Equal("输入的手机格式不对,请重新输入", TextOf("Canvas/RegProImg/Msg/Text"));
        Run("click Canvas/RegProImg/ConfirmBtn");
        Assert.False(Obj("Canvas/RegProImg").activeSelf);
        Assert.True(Obj("Canvas/PhonePage/InputFieldMobile").GetComponent<UnityEngine.UI.InputField>().isFocused);
    }

    [Fact]
    public void RegisterThenLogInLoadsMain()
    {
        string phone = LogIn(NewPhone());
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(phone, PlayerPrefs.GetString("P_User"));
        Assert.NotEqual("", PlayerPrefs.GetString("mToken"));
    }
}
