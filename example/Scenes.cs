// The scenes, built in code with the objects, components and wiring that the scripts look up or hold.
// Scenes in build order: Login 0, Main 1, Wallet 2.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Only the exact names Login, Wallet and Main build anything; any other name, including one
    /// that differs only in case, leaves the scene empty.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "Login") Login();
        else if (name == "Wallet") Wallet();
        else if (name == "Main") MainScene();
    }

    static Transform Canvas()
    {
        // Each scene calls this once and hangs its pages and prompt under the returned transform.
        var canvas = B.Ui("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
        return canvas.transform;
    }

    static void Login()
    {
        var canvas = Canvas();
        var ctrl = B.Go("UIManger").AddComponent<LoginBtnCtrl>();
        B.Add<GetRegStatus>(ctrl.gameObject);
        var keep = B.Go("DontDestroyGO");
        // The lambda gives the script its own object through its DontDestroyGO field.
        B.Add<DontDestroyGOScript>(keep, d => d.DontDestroyGO = keep);

        var login = B.Ui("LoginPage", canvas);
        // The controller's fields are filled inside Build. When Build runs as Engine.SceneBuilder,
        // Engine.Building keeps every script asleep until Build returns, so Awake and OnEnable
        // already see these fields.
        ctrl.Txt_User = B.Field(login.transform, "Txt_User");
        ctrl.Txt_Password = B.Field(login.transform, "Txt_Password");
        ctrl.Btn_Login = B.Btn(login.transform, "Btn_Login", "登录", ctrl, "LoadMainScene");
        B.Btn(login.transform, "Btn_Register", "注册", ctrl, "BtnCtrlUI", 0);

        var phone = B.Off(B.Ui("PhonePage", canvas));
        ctrl.InputFieldMobile = B.Field(phone.transform, "InputFieldMobile");
        ctrl.Regi_MobileNumber_NextBtn = B.Btn(phone.transform, "Regi_MobileNumber_NextBtn", "下一步", ctrl, "BtnCtrlUI", 1);
        B.Btn(phone.transform, "Btn_Back", "返回", ctrl, "BtnCtrlUI", 4);

        var code = B.Off(B.Ui("CodePage", canvas));
        ctrl.Txt_PhoneNumber = B.Label(code.transform, "Txt_PhoneNumber");
        ctrl.InputFieldVerificationCode = B.Field(code.transform, "InputFieldVerificationCode");
        ctrl.Regi_VerificationCode_NextBtn = B.Btn(code.transform, "Regi_VerificationCode_NextBtn", "下一步", ctrl, "BtnCtrlUI", 2);
        ctrl.Btn_Reset = B.Btn(code.transform, "Btn_Reset", "重新获取", ctrl, "ClickBtnReset");
        B.Btn(code.transform, "Btn_Back", "返回", ctrl, "BtnCtrlUI", 4);

        var info = B.Off(B.Ui("InfoPage", canvas));
        ctrl.Docu_Name = B.Field(info.transform, "Docu_Name");
        ctrl.Docu_Pw = B.Field(info.transform, "Docu_Pw");
        ctrl.Docu_PwCon = B.Field(info.transform, "Docu_PwCon");
        B.Btn(info.transform, "Btn_Submit", "注册", ctrl, "BtnCtrlUI", 3);
        B.Btn(info.transform, "Btn_Back", "返回", ctrl, "BtnCtrlUI", 4);

        // Code that indexes goes finds the pages in this order: login 0, phone 1, code 2, info 3.
        ctrl.goes = new[] { login, phone, code, info };
        // The prompt hangs on the canvas, outside all four pages, and its confirm button calls
        // CliclConfirmBtn.
        ctrl.RegProImg = B.Prompt(canvas, "RegProImg");
        B.Btn(ctrl.RegProImg.transform, "ConfirmBtn", "确定", ctrl, "CliclConfirmBtn");
    }

    static void Wallet()
    {
        var canvas = Canvas();
        // The Wallet scene puts LoginCtrl_Wallet on an object with the same name, UIManger. It has
        // a single page and no goes array.
        var ctrl = B.Go("UIManger").AddComponent<LoginCtrl_Wallet>();
        var page = B.Ui("WalletPage", canvas);
        ctrl.InputFieldMobile = B.Field(page.transform, "InputFieldMobile");
        ctrl.InputFieldVerificationCode = B.Field(page.transform, "InputFieldVerificationCode");
        ctrl.Btn_Login = B.Btn(page.transform, "Btn_Login", "登录", ctrl, "LoginBtn");
        ctrl.Btn_Reset = B.Btn(page.transform, "Btn_Reset", "获取验证码", ctrl, "ClickBtnSendReset");
        ctrl.RegProImg = B.Prompt(canvas, "RegProImg");
    }
}
