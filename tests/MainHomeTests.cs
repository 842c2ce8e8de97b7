/*
 * Covers the Main scene's home and effect pages after a real log-in: server banners, the four
 * 36-item effect lists, page snapping of scroll views, pull-to-reload, category filtering and
 * title tabs. The constructor logs in a new phone and waits one second, so lists and banners have
 * loaded before any test reads them. Drags and sends go through player commands and are followed
 * by waits long enough for the snap or reload to settle, then normalized scroll positions are
 * compared. DropOneFrame fails the pictures requested in a single frame, which shows that a failed
 * picture drops only its own item.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityEngine.Engine;

public class MainHomeTests : PlayerTest
{
    /// <summary>
    /// Path prefixes for the home page and the effect page background; every other path in this
    /// class is built on them.
    /// </summary>
    const string Home = "Canvas/MainUI/HomePage/", Eff = "Canvas/MainUI/Effectpage/Img_BG/";
    const string TxList = Eff + "EffList/Eft_List/ScrollPanel";

    public MainHomeTests() { LogIn(NewPhone()); Run("wait 1"); }

    /// <summary>
    /// Direct children in transform order, the order in which the lists and the banner hold their
    /// items.
    /// </summary>
    static Transform[] Children(string path) => Obj(path).transform.Cast<Transform>().ToArray();
    static ScrollRect Scroll(string path) => Obj(path).GetComponent<ScrollRect>();

    [Fact]
    public void HomePageLoadsBannersEffectsAndTheDefaultEffect()
    {
        var banners = Children(Home + "Banner/BannerContent");
        Assert.Equal(4, banners.Length);
        Assert.All(banners, b => Assert.NotNull(b.GetComponent<Image>().sprite));
        Assert.Null(GameObject.FindWithTag("Roast_df"));
        Assert.Null(GameObject.FindWithTag("BtnHpDf"));
        var marks = Children(Home + "Banner/PageNums").Select(t => t.GetComponent<Toggle>()).ToArray();
        // Only the first page mark is on at start, and every mark belongs to the PageNums
        // ToggleGroup, so turning one on turns the others off.
        Assert.Equal(new[] { true, false, false, false }, marks.Select(t => t.isOn));
        Assert.All(marks, t => Assert.Same(Obj(Home + "Banner/PageNums").GetComponent<ToggleGroup>(), t.group));

        // The home list, effect list, detail MuList and favorites list each get one child per
        // effect the server returns, 36 here.
        foreach (var list in new[] { Home + "HomeList/Content", TxList + "/Content", "Canvas/MainUI/EffDetailPage/MuList/Content", "Canvas/MainUI/MePage/MyFavorite/WhiteBg/CollList/Content" })
            Assert.Equal(36, Children(list).Length);
        var first = Children(Home + "HomeList/Content")[0];
        Assert.Equal("三味真火", first.Find("Text").GetComponent<Text>().text);
        Assert.Equal("1385", first.Find("KanTxt").GetComponent<Text>().text);
        Assert.False(first.Find("LoadText").gameObject.activeSelf);
        Assert.Equal("暴风雨来袭", Children(TxList + "/Content")[35].Find("Text").GetComponent<Text>().text);
        Assert.Equal("三味真火", TextOf("Canvas/MainUI/EffDetailPage/Txt_Name"));
        // The detail page opens on the first effect by default and shares the very sprite instance
        // that the first home button shows.
        Assert.Same(first.GetComponent<Image>().sprite, Obj("Canvas/MainUI/EffDetailPage/Img_Eff").GetComponent<Image>().sprite);
        Assert.All(Children("Canvas/MainUI/Bottom_Title"), b => Assert.True(b.GetComponent<Button>().interactable));
        Assert.Equal(36, UIManager.GetInstance.homeGridConnent.Length);
        Assert.Same(first.gameObject, UIManager.GetInstance.homeGridConnent[0]);

        // The slideshow advances on its own: after three seconds the second mark is on, and two
        // seconds later the scroll sits near 1/3, the second of four pages at 0, 1/3, 2/3 and 1.
        Assert.True(Obj(Home + "Banner").GetComponent<Slideshow>().enabled);
        Run("wait 3");
        Assert.True(marks[1].isOn);
        Assert.False(marks[0].isOn);
        Run("wait 2");
        Assert.InRange(Scroll(Home + "Banner").horizontalNormalizedPosition, 0.3f, 0.34f);
    }

    [Fact]
    public void DragsSnapToTheNearestPage()
    {
        // Each drag sets a normalized position, and the three-second wait lets the view settle on
        // the nearest page; for example, 0.2 lies nearer 0.333 than 0 and settles on 0.333.
        Run($"drag {Home}HomeList 0.5\nwait 3");
        Assert.Equal(0.666f, Scroll(Home + "HomeList").verticalNormalizedPosition, 2);
        Run($"drag {TxList} 0.2\nwait 3");
        Assert.Equal(0.333f, Scroll(TxList).verticalNormalizedPosition, 2);
        // The slideshow is switched off first, so its own timer cannot move the banner while the
        // drag snaps.
        Obj(Home + "Banner").GetComponent<Slideshow>().enabled = false;
        Run($"drag {Home}Banner 0.9\nwait 3");
        Assert.Equal(1f, Scroll(Home + "Banner").horizontalNormalizedPosition, 2);
        Run($"send {Home}Banner MoveToPage2 true\nwait 3");
        Assert.Equal(0.333f, Scroll(Home + "Banner").horizontalNormalizedPosition, 2);
        Run($"send {Home}Banner MoveToPage7 true\nsend {Home}Banner MoveToPage1 false\nwait 3");
        Assert.Equal(1f, Scroll(Home + "Banner").horizontalNormalizedPosition, 2);
        // The detail page's list snaps the same way once a home button has opened it.
        Run($"click {Home}HomeList/Content/EffBtn_hp(Clone)\nwait 0.2\ndrag Canvas/MainUI/EffDetailPage/MuList 0.5\nwait 3");
        Assert.Equal(0.666f, Scroll("Canvas/MainUI/EffDetailPage/MuList").verticalNormalizedPosition, 2);
    }

    [Fact]
    public void PullingListsPastTheTopReloads()
    {
        // A drag past the top (1.2) starts a reload: Loading shows and the category buttons stay
        // disabled until the fresh items replace the old ones.
        var old = Children(TxList + "/Content")[0];
        Run($"drag {TxList} 1.2");
        Assert.True(Obj(TxList + "/Loading").activeSelf);
        Assert.False(Obj(Eff + "EffTypes/TypeContent/EffBtn_Type(Clone)").GetComponent<Button>().interactable);
        Run("wait 3");
        Assert.False(Obj(TxList + "/Loading").activeSelf);
        // A destroyed Unity object compares equal to null, so this shows the old item was removed
        // and not just hidden.
        Assert.True(old == null);
        Assert.Equal(36, Children(TxList + "/Content").Length);
        Assert.Equal(36, Children(Home + "HomeList/Content").Length);
        Assert.True(Obj(Eff + "EffTypes/TypeContent/EffBtn_Type(Clone)").GetComponent<Button>().interactable);

        // The object found as GO is held so that the check below can show the home list reload
        // rebuilt the scene, while the scene name stays Main.
        var go = Obj("GO");
        var log = Logged(() =>
        {
            // Armed once by the loaded list: the ease back from above the top and a second pull start nothing more.
            Run($"drag {Home}HomeList 1.2");
            Assert.True(Obj(Home + "HomeList/Loading").activeSelf);
            Run($"wait 0.5\ndrag {Home}HomeList 1.2\nwait 2");
        });
        // The second pull within those seconds adds no log line, so exactly one load ran.
        Assert.Single(log, l => l.StartsWith("执行加载的方法"));
        Assert.True(go == null);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BannersRebuildWithTheirPictures()
    {
        var old = Children(Home + "Banner/BannerContent");
        Run("send Inrerface_Img_Mannger ReLoadBannerSprites\nwait 1");
        var banners = Children(Home + "Banner/BannerContent");
        Assert.Equal(4, banners.Length);
        Assert.DoesNotContain(banners, old.Contains);
        Assert.All(banners, b => Assert.NotNull(b.GetComponent<Image>().sprite));
        Assert.Equal(banners.Select(b => b.gameObject), GetImgsFromInterface.GetInstance.RoastImgs);
        Assert.Equal(Children(Home + "Banner/PageNums").Select(b => b.gameObject), GetImgsFromInterface.GetInstance.PageImgs);
    }

    /// <summary>Runs frames until ready, then one frame with the network down: the pictures asked for then fail.</summary>
    static void DropOneFrame(System.Func<bool> ready)
    {
        while (!ready()) Engine.RunFrame();
        // Only this frame runs with the network down, so only the requests made in it fail; the
        // frames before and after reach the server.
        Offline(Engine.RunFrame);
    }

    [Fact]
    public void AFailedPictureLeavesOutOnlyItsOwnBannerOrButton()
    {
        // The scene reloads (home list pulled past the top); the third banner and the third effect picture fail.
        var old = GetImgsFromInterface.GetInstance;
        Run($"drag {Home}HomeList 1.2");
        // Old is kept so that the wait accepts only the instance the reloaded scene creates, not
        // the one being torn down.
        DropOneFrame(() => GetImgsFromInterface.GetInstance != old && GetImgsFromInterface.GetInstance.spriteList.Count == 1);
        Run("wait 1");
        var banners = Children(Home + "Banner/BannerContent");
        Assert.Equal(3, banners.Length);
        Assert.All(banners, b => Assert.NotNull(b.GetComponent<Image>().sprite));
        Assert.Equal(3, Children(Home + "Banner/PageNums").Length);
        var buttons = Children(Home + "HomeList/Content").Where(t => t.name == "EffBtn_hp(Clone)").ToArray();
        // 35 of the 36 buttons remain; the one whose picture failed, 炮台, is left out rather than
        // shown blank.
        Assert.Equal(35, buttons.Length);
        Assert.All(buttons, b => Assert.NotNull(b.GetComponent<Image>().sprite));
        Assert.DoesNotContain("炮台", buttons.Select(b => b.Find("Text").GetComponent<Text>().text));

        // The manual banner reload is failed the same way and must also build only the three
        // banners whose pictures arrived.
        var reload = Obj("Inrerface_Img_Mannger").GetComponent<LoadBannerSpritesAll>();
        Run("send Inrerface_Img_Mannger ReLoadBannerSprites");
        DropOneFrame(() => reload.spriteList.Count == 1);
        Run("wait 1");
        banners = Children(Home + "Banner/BannerContent");
        Assert.Equal(3, banners.Length);
        Assert.All(banners, b => Assert.NotNull(b.GetComponent<Image>().sprite));
    }

    [Fact]
    public void CategoriesFilterTheEffectMap()
    {
        // Type buttons are in display order: index 0 is 全部 and index 1 is the first clone, which
        // is the one the click below hits.
        var types = Children(Eff + "EffTypes/TypeContent");
        Assert.Equal(new[] { "全部", "火焰爆炸", "动物世界", "武器战斗", "自然天象", "生活趣味" }, types.Select(t => t.Find("Text").GetComponent<Text>().text));
        Assert.All(types, t => Assert.True(t.GetComponent<Button>().interactable));
        Run($"click {Eff}EffTypes/TypeContent/EffBtn_Type(Clone)\nwait 0.5");
        // Filtering hides rather than removes the items outside the category, so the list keeps 36
        // children and only the active ones are counted.
        var shown = Children(TxList + "/Content").Where(t => t.gameObject.activeSelf).Select(t => t.Find("Text").GetComponent<Text>().text).ToArray();
        Assert.Equal(new[] { "三味真火", "核弹", "炸弹", "火球", "火龙", "暴力火" }, shown);
        Assert.Equal(Color.white, types[1].Find("Img_Line").GetComponent<Image>().color);
        Assert.Equal(Color.clear, types[0].Find("Img_Line").GetComponent<Image>().color);
        Run($"click {Eff}EffTypes/TypeContent/EffBtn_Type_All\nwait 0.5");
        Assert.Equal(36, Children(TxList + "/Content").Count(t => t.gameObject.activeSelf));
        Assert.Equal(Color.clear, types[1].Find("Img_Line").GetComponent<Image>().color);
    }

    [Fact]
    public void TitleTabsShowTheChildrenTaggedWithTheirIndex()
    {
        // A tab shows only the TitleGrid children tagged with its index and turns its own line
        // white; Tab_0 shows them all.
        Run($"click {Eff}TitleTabs/Tab_2");
        Assert.False(Obj(Eff + "TitleGrid/Hot").activeSelf);
        Assert.True(Obj(Eff + "TitleGrid/New").activeSelf);
        Assert.Equal(Color.white, Obj(Eff + "TitleTabs/Tab_2/Img_Line").GetComponent<Image>().color);
        Assert.Equal(Color.clear, Obj(Eff + "TitleTabs/Tab_0/Img_Line").GetComponent<Image>().color);
        Run($"click {Eff}TitleTabs/Tab_0");
        Assert.True(Obj(Eff + "TitleGrid/Hot").activeSelf && Obj(Eff + "TitleGrid/New").activeSelf);
    }
}
