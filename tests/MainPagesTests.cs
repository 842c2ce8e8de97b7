/*
 * Exercises the Main scene's pages after logging in a fresh phone: the effect detail with its like
 * and collect counts, token expiry, the favorites editor, bottom-bar navigation with the AR camera
 * and music, and the settings pages. Shown lists MainUI's active children, so each navigation step
 * is checked by exactly which top-level pages are visible. Actions that reach the server are
 * followed by short waits, so the reply has updated the page before it is read. The constructor
 * keeps the phone so that BadTokenReturnsToLogin can log the same account in a second time.
 */
using System;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainPagesTests : PlayerTest
{
    /// <summary>
    /// Path prefixes built from MainUI; Effect and Item are the first clone of a home button and of
    /// a favorite, and a #N suffix picks among same-named clones.
    /// </summary>
    const string UI = "Canvas/MainUI/", Dt = UI + "EffDetailPage/", Fav = UI + "MePage/MyFavorite/", Set = UI + "MePage/MeSetting/";
    const string Effect = UI + "HomePage/HomeList/Content/EffBtn_hp(Clone)", Item = Fav + "WhiteBg/CollList/Content/EffBtn_sc(Clone)";
    readonly string phone;

    public MainPagesTests() { phone = LogIn(NewPhone()); Run("wait 1"); }

    static string Sprite(string path) => Obj(path).GetComponent<Image>().sprite.name;
    /// <summary>
    /// The trailing slash is trimmed so that prefix constants such as Fav can be checked directly.
    /// </summary>
    static bool On(string path) => Obj(path.TrimEnd('/')).activeSelf;
    /// <summary>
    /// Names of MainUI's active children in order, which is how each test sees the current set of
    /// pages.
    /// </summary>
    static string[] Shown() => Obj("Canvas/MainUI").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    [Fact]
    public void EffectButtonOpensItsDetailWithTheServersCounts()
    {
        Run($"click {Effect}\nwait 0.2");
        Assert.Equal(new[] { "EffDetailPage" }, Shown());
        Assert.Equal("三味真火", TextOf(Dt + "Txt_Name"));
        Assert.Same(Obj(Effect).GetComponent<Image>().sprite, Obj(Dt + "Img_Eff").GetComponent<Image>().sprite);
        // A fresh account sees zero likes and zero collects, with both buttons in their no state.
        Assert.Equal(("0", "0", "zan_no", "shou_no"), (TextOf(Dt + "Txt_DianZan"), TextOf(Dt + "Txt_ShouCang"), Sprite(Dt + "Btn_DianZan"), Sprite(Dt + "Btn_ShouCang")));
        // A like alone: the like label shows the likes, the collect label the collects.
        Run($"click {Dt}Btn_DianZan\nwait 0.2\nclick {Dt}Btn_Return\nclick {Effect}\nwait 0.2");
        Assert.Equal(("1", "0", "zan_yes", "shou_no"), (TextOf(Dt + "Txt_DianZan"), TextOf(Dt + "Txt_ShouCang"), Sprite(Dt + "Btn_DianZan"), Sprite(Dt + "Btn_ShouCang")));
    }

    [Fact]
    public void BadTokenReturnsToLogin()
    {
        // The same phone logs in elsewhere: this session's token stops working.
        string server = Environment.GetEnvironmentVariable("AR_SERVER");
        // A direct HTTP log-in outside the player is enough; the next detail request is the one
        // that is refused and sends the player back to Login.
        new HttpClient().GetStringAsync($"{server}/ar/app/toLogin.do?mobile={phone}&password=secret1").Wait();
        Run($"click {Effect}\nwait 0.2");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LikeAndCollectCountAndUndo()
    {
        Run($"click {Effect}\nwait 0.2");
        (string, string, string, string) State() => (TextOf(Dt + "Txt_DianZan"), TextOf(Dt + "Txt_ShouCang"), Sprite(Dt + "Btn_DianZan"), Sprite(Dt + "Btn_ShouCang"));
        // The counts are read first, so the test holds whatever the server already has for this
        // effect.
        int likes = int.Parse(TextOf(Dt + "Txt_DianZan")), collects = int.Parse(TextOf(Dt + "Txt_ShouCang"));
        Run($"click {Dt}Btn_DianZan\nwait 0.2\nclick {Dt}Btn_ShouCang\nwait 0.2");
        Assert.Equal(($"{likes + 1}", $"{collects + 1}", "zan_yes", "shou_yes"), State());
        // A second click on each button undoes it, returning both counts and both sprites to their
        // starting values.
        Run($"click {Dt}Btn_DianZan\nwait 0.2\nclick {Dt}Btn_ShouCang\nwait 0.2");
        Assert.Equal(($"{likes}", $"{collects}", "zan_no", "shou_no"), State());
    }

    [Fact]
    public void MyCollectionEditsSelectsUnticksAndDeletes()
    {
        Run($"click {UI}Bottom_Title/Btn_Me\nclick {UI}MePage/MeCenter/Btn_MyCollect\nwait 0.2");
        // With nothing collected, the empty notice shows and Edit is disabled.
        Assert.True(On(Fav + "MyF_NotCollect"));
        Assert.False(Obj(Fav + "Btn_Edit").GetComponent<Button>().interactable);
        Run($"click {Fav}Btn_Return\nclick {UI}Bottom_Title/Btn_Home");
        // Collects three different effects, home clones #2 to #4, returning to the home page after
        // each.
        for (int i = 2; i <= 4; i++) Run($"click {Effect}#{i}\nwait 0.2\nclick {Dt}Btn_ShouCang\nwait 0.2\nclick {Dt}Btn_Return");
        Run($"click {UI}HomePage/Btn_MyCollect\nwait 0.2");
        string[] Items() => Obj(Fav + "WhiteBg/CollList/Content").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).Select(t => t.Find("Text").GetComponent<Text>().text).ToArray();
        Assert.Equal(3, Items().Length);
        string first = TextOf(Item + "#2/Text");
        // In edit mode the edit label turns to 删除 and a click ticks an item; leaving for the home
        // page opens the delete panel, and No leaves edit mode, clearing the tick and hiding the
        // item buttons.
        Run($"click {Fav}Btn_Edit\nclick {Item}#2/Btn_Edit");
        Assert.Equal(("删除", "tick"), (TextOf(Fav + "Btn_Edit/Text"), Sprite(Item + "#2/Btn_Edit")));
        Run($"click {UI}Bottom_Title/Btn_Home");
        Assert.True(On(Fav + "MyF_DelPanel"));
        Run($"click {Fav}MyF_DelPanel/Btn_No");
        Assert.Equal(("编辑", "circle", false), (TextOf(Fav + "Btn_Edit/Text"), Sprite(Item + "#2/Btn_Edit"), On(Item + "#2/Btn_Edit")));
        // Three ticked, the first ticked again is unticked: two to delete.
        Run($"click {Fav}Btn_Edit\nclick {Item}#2/Btn_Edit\nclick {Item}#3/Btn_Edit\nclick {Item}#4/Btn_Edit\nclick {Item}#2/Btn_Edit");
        Assert.Equal("circle", Sprite(Item + "#2/Btn_Edit"));
        Run($"click {Fav}Btn_Edit");
        // Clicking Edit, now acting as delete, with two items ticked asks for confirmation and
        // counts only the ticked ones.
        Assert.Equal("确定要删除2条收藏？", TextOf(Fav + "MyF_DelPanel/Text"));
        Run($"click {Fav}MyF_DelPanel/Btn_Yes\nwait 0.2");
        Assert.Equal(new[] { first }, Items());
        // Reopening the favorites loads them again, which shows the deletion held.
        Run($"click {Fav}Btn_Return\nclick {UI}HomePage/Btn_MyCollect\nwait 0.2");
        Assert.Equal(new[] { first }, Items());
    }

    [Fact]
    public void NavigationShowsThePageTitleTabsCameraAndMusic()
    {
        var go = Obj("GO");
        // RenderReality on the AR camera is how these checks see whether the camera feed is on.
        bool Camera() => UIManager.GetInstance.ArCamera.GetComponent<EasyAR.ARCameraBaseBehaviour>().RenderReality;
        Run($"click {UI}Bottom_Title/Btn_Effect");
        Assert.Equal(new[] { "Effectpage", "Bottom_Title" }, Shown());
        // The active tab gets its green sprite and a coloured label, while the other tabs go gray.
        Assert.Equal(("Btn_Effect_green", "Btn_Home_gray", "<color=#0FB053FF>特效</color>"), (Sprite(UI + "Bottom_Title/Btn_Effect"), Sprite(UI + "Bottom_Title/Btn_Home"), TextOf(UI + "Bottom_Title/Btn_Effect/Text")));
        Assert.Equal("1386", TextOf(UI + "Effectpage/Img_BG/EffList/Eft_List/ScrollPanel/Content/EffBtn_dt(Clone)/KanTxt"));
        Run($"click {UI}Bottom_Title/Btn_AR");
        Assert.Equal(new[] { "ARPage" }, Shown());
        Assert.True(Camera());
        // More on ARPage leads to the effect page and turns the camera feed off.
        Run($"click {UI}ARPage/Btn_More");
        Assert.Equal(new[] { "Effectpage", "Bottom_Title" }, Shown());
        Assert.False(Camera());
        Assert.Equal((Color.green, Color.grey), (Obj(UI + "Bottom_Title/Btn_Effect").GetComponent<Image>().color, Obj(UI + "Bottom_Title/Btn_Home").GetComponent<Image>().color));
        // Return from AR goes to the detail page, with Home still marked as the bottom tab.
        Run($"click {UI}Bottom_Title/Btn_Home\nclick {UI}Bottom_Title/Btn_AR\nclick {UI}ARPage/Btn_Return");
        Assert.Equal(new[] { "EffDetailPage" }, Shown());
        Assert.Equal("Btn_Home_green", Sprite(UI + "Bottom_Title/Btn_Home"));
        Run($"click {Dt}Btn_Return");
        Assert.Equal(new[] { "HomePage", "Bottom_Title" }, Shown());
        Assert.Equal("1386", TextOf(Effect + "/KanTxt"));
        // A detail's return goes back to the list the last return showed.
        Run($"click {UI}Bottom_Title/Btn_AR\nclick {UI}ARPage/Btn_More\nclick {UI}Effectpage/Img_BG/EffList/Eft_List/ScrollPanel/Content/EffBtn_dt(Clone)\nwait 0.2\nclick {Dt}Btn_Return");
        Assert.Equal(new[] { "Effectpage", "Bottom_Title" }, Shown());

        // Scan plays bgClip; returning from the scan page stops the music and the camera and lands
        // on home.
        Run($"click {UI}Bottom_Title/Btn_AR\nclick {UI}ARPage/Btn_Scan");
        Assert.Equal(new[] { "ScanPage" }, Shown());
        Assert.Equal("bgClip", go.GetComponent<AudioSource>().isPlaying ? go.GetComponent<AudioSource>().clip.name : null);
        Run($"click {UI}ScanPage/Btn_Return");
        Assert.Equal(new[] { "HomePage", "Bottom_Title" }, Shown());
        Assert.False(go.GetComponent<AudioSource>().isPlaying || Camera());
        Run($"click {Effect}\nwait 0.2\nclick {Dt}Btn_Return");
        Assert.Equal(new[] { "HomePage", "Bottom_Title" }, Shown());

        // My collect on the home page opens MePage at the favorites and keeps Home marked; a later
        // Me tab click opens MeCenter instead.
        Run($"click {UI}HomePage/Btn_MyCollect\nwait 0.2");
        Assert.Equal(new[] { "MePage", "Bottom_Title" }, Shown());
        Assert.Equal((true, "Btn_Home_green"), (On(Fav), Sprite(UI + "Bottom_Title/Btn_Home")));
        Run($"click {Fav}Btn_Return");
        Assert.Equal(new[] { "HomePage", "Bottom_Title" }, Shown());
        Run($"click {UI}Bottom_Title/Btn_Me");
        Assert.Equal((true, false), (On(UI + "MePage/MeCenter"), On(Fav)));
    }

    [Fact]
    public void SettingsNotificationsPushAboutExitNicknameAndWallet()
    {
        // Settings hides MeCenter and the bottom bar; each subpage replaces MainSetting, and its
        // Return brings MainSetting back.
        Run($"click {UI}Bottom_Title/Btn_Me\nclick {UI}MePage/MeCenter/Btn_Setting");
        Assert.Equal((true, false, false), (On(Set), On(UI + "MePage/MeCenter"), On(UI + "Bottom_Title")));
        Run($"click {Set}MainSetting/Btn_Tz\nclick {Set}TongzhiSetting/Btn_Switch");
        Assert.Equal((false, true, true, false), (On(Set + "MainSetting"), On(Set + "TongzhiSetting"), On(Set + "TongzhiSetting/SwitchOn"), On(Set + "TongzhiSetting/SwitchOff")));
        // The switch toggles, so the second click turns SwitchOn off again.
        Run($"click {Set}TongzhiSetting/Btn_Switch\nclick {Set}TongzhiSetting/Btn_Return\nclick {Set}MainSetting/Btn_About");
        Assert.Equal((false, true), (On(Set + "TongzhiSetting/SwitchOn"), On(Set + "AboutMeSetting")));
        Assert.Equal("当前版本号：（1.0.0 )", TextOf(Set + "AboutMeSetting/Txt_VersionNumber"));
        Run($"click {Set}AboutMeSetting/Btn_Return\nclick {Set}MainSetting/Btn_Exit\nclick {UI}Img_Confim/Btn_No");
        Assert.Equal((true, false), (On(Set + "MainSetting"), On(UI + "Img_Confim")));
        // Yes only raises the quit flag; the flag is a static property, so it is cleared here for
        // the tests that follow.
        Run($"click {Set}MainSetting/Btn_Exit\nclick {UI}Img_Confim/Btn_Yes");
        Assert.True(Application.QuitRequested);
        Application.QuitRequested = false;

        // Releasing outside the name field ends editing: the new nickname shows, is saved to the
        // prefs, and the field hides.
        Run($"click {Set}MainSetting/Btn_Return\nclick {UI}MePage/MeCenter/HeadPic/Btn_EditName\ntype {UI}MePage/MeCenter/HeadPic/NameField 小红\nrelease {UI}MePage/MeCenter/HeadPic");
        Assert.Equal(("小红", "小红", false), (TextOf(UI + "MePage/MeCenter/HeadPic/Txt_Name"), PlayerPrefs.GetString("mNickName"), On(UI + "MePage/MeCenter/HeadPic/NameField")));
        // Wallet opens its own scene; the short wait lets that load finish.
        Run($"click {UI}MePage/MeCenter/Btn_Wallet\nwait 0.1");
        Assert.Equal("Wallet", SceneManager.GetActiveScene().name);
    }
}
