// The Main scene: the home page, lists, categories, details, likes, collections, navigation and settings.
// Canvas/MainUI holds the six pages that UIManager switches (UIGoes: HomePage, Effectpage, ARPage, MePage,
// EffDetailPage, ScanPage), the bottom bar and the exit prompt; GO holds UIManager and the scripts that
// sit with it; Inrerface_Img_Mannger loads the banners and effects. The Effectpage starts active beneath
// the home page (earlier sibling), as its scripts (ButtonScrollListTX, EffBtnType_Ctrl) must wake for the
// loader; the first tab click hides it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine = UnityEngine.Engine;

public static partial class Scenes
{
    /// <summary>
    /// Sprites here carry only a name, which is what Show prints after sprite=; no picture data is
    /// set on them.
    /// </summary>
    static Sprite Pic(string name) => new Sprite { name = name };

    /// <summary>A prefab (an asset, never awake) with an Image and a Button, and Text children of these names.</summary>
    static GameObject Prefab(string name, params string[] texts)
    {
        var g = B.Ui(name, null, typeof(Image), typeof(Button));
        // Only a child named LoadText gets the loading label; every other Text child starts empty.
        foreach (var t in texts) B.Label(g.transform, t, t == "LoadText" ? "加载中..." : "");
        return Engine.MakeAsset(g);
    }

    /// <summary>A button whose click makes each (component, method, argument) call, in order.</summary>
    static Button Btn(Transform parent, string name, string label, params (Object target, string method, object arg)[] calls)
    {
        // The base button is built without a method, so it has no listener of its own; each tuple
        // then adds one persistent listener, and the tuple order is the order in which a click
        // makes the calls.
        var b = B.Btn(parent, name, label);
        foreach (var (t, m, a) in calls) b.onClick.AddPersistentListener(t, m, a);
        return b;
    }

    /// <summary>A vertical list: child 0 the loading indicator (off), child 1 the content.</summary>
    static Transform List(Transform parent, string name, bool vertical = true)
    {
        // The Loading label is added before Content, so it is child 0 and Content child 1. Callers
        // get Content back and reach the ScrollRect object through its parent.
        var g = B.Ui(name, parent, typeof(ScrollRect));
        // Every list built here takes the default, so each scrolls only up and down.
        g.GetComponent<ScrollRect>().horizontal = !vertical;
        g.GetComponent<ScrollRect>().vertical = vertical;
        B.Off(B.Label(g.transform, "Loading", "正在刷新..."));
        return B.Ui("Content", g.transform).transform;
    }

    /// <summary>
    /// MainScene runs this before MainAR, MainRedPack and MainPhoto, which look up GO,
    /// Canvas/MainUI/ARPage, ScanPage, MeCenter and Bottom_Title by the names and fields set here,
    /// so renaming any of them breaks those builders.
    /// </summary>
    static void MainHome()
    {
        var ui = B.Ui("MainUI", Canvas()).transform;
        var go = B.Go("GO", null, typeof(AudioSource));
        var uim = go.AddComponent<UIManager>();
        var bottom = go.AddComponent<BottomBtnCtrl>();
        var myf = go.AddComponent<MyFBtnCtrl>();
        var head = go.AddComponent<SetHeadPic>();
        var mainBtn = go.AddComponent<MainBtnCtrl>();
        go.AddComponent<EffDetailsInterfaces>();
        var mgr = B.Go("Inrerface_Img_Mannger");
        var imgs = mgr.AddComponent<GetImgsFromInterface>();
        B.Add<HomePage_Inrerface>(mgr, h => h.spriteList = new List<Sprite>());
        var reload = mgr.AddComponent<LoadBannerSpritesAll>();
        // The grid fields start empty rather than null; all four point at one shared zero-length
        // array.
        uim.homeGridConnent = uim.makeGridConnent = uim.effdetalGridConnent = uim.btnGridConnent = new GameObject[0];
        imgs.RoastImgs = imgs.PageImgs = imgs.EffectBtn_hp = imgs.EffectBtn_dt = imgs.EffectBtn_mu = imgs.EffectBtn_sc = new GameObject[0];
        imgs.spriteList = new List<Sprite>(); imgs.spriteList_Eff = new List<Sprite>();
        imgs.spriteList_EffName = new List<string>(); imgs.spriteList_EffCount = new List<int>();

        // Prefabs: a banner page, the page markers (the first one on), the effect buttons of the four lists.
        imgs.OriginRoastImgObject = Engine.MakeAsset(B.Ui("Img_Roast", null, typeof(Image)));
        // Two marker prefabs: only the Df one is switched on, so a marker made from it starts as
        // the selected page.
        imgs.OriginPageObject = Engine.MakeAsset(B.Ui("Toggle_Page", null, typeof(Image), typeof(Toggle)));
        imgs.OriginPageObjectDf = Engine.MakeAsset(B.Ui("Toggle_Page_Df", null, typeof(Image), typeof(Toggle)));
        imgs.OriginPageObjectDf.GetComponent<Toggle>().isOn = true;
        // Each list's button prefab gets its own set of Text children; only the home-list one has
        // LoadText.
        imgs.OriginEffectBtn_hp_pb = Prefab("EffBtn_hp", "Text", "KanTxt", "LoadText");
        imgs.OriginEffectBtn_dt_pb = Prefab("EffBtn_dt", "Text", "KanTxt");
        imgs.OriginEffectBtn_mu_pb = Prefab("EffBtn_mu");
        imgs.OriginEffectBtn_sc_pb = Prefab("EffBtn_sc", "Text");
        // The collection prefab carries a hidden edit button with MFBtnEdit_Ctrl, so every copy
        // made from it has one, starting off.
        var edit = B.Off(B.Btn(imgs.OriginEffectBtn_sc_pb.transform, "Btn_Edit", "")).gameObject;
        B.Add<MFBtnEdit_Ctrl>(edit);

        // Effect map page (1): the category bar, the title tabs and the effect list.
        var eff = B.Ui("Effectpage", ui);
        var bg = B.Ui("Img_BG", eff.transform).transform;
        // The callback runs right after AddComponent, so TypeContent is made as a child of the
        // control's own EffTypes object.
        var types = B.Add<EffBtnType_Ctrl>(B.Ui("EffTypes", bg), t =>
        {
            t.OriginObjectEffTypeBtn = Prefab("EffBtn_Type", "Text");
            t.IndexSprite = Pic("line");
            t.listTypeBtns = new List<GameObject>();
            t.ParentTransformEffBtn = B.Ui("TypeContent", t.transform).transform;
        });
        // The All button is placed by hand as the first child of TypeContent, with a type item of
        // id 0.
        var all = B.Btn(types.ParentTransformEffBtn, "EffBtn_Type_All", "全部");
        B.Add<EffBtnClick_Ctrl>(all.gameObject, c => c.EffItems = new EffTypeItems { id = 0, type_name = "全部" });
        // The type prefab and the All button both get an Img_Line child that starts clear.
        foreach (var b in new[] { types.OriginObjectEffTypeBtn.transform, all.transform })
            B.Add<Image>(B.Ui("Img_Line", b), i => i.color = Color.clear);
        var titles = B.Add<EffTitleBtnCtrl>(B.Ui("TitleTabs", bg), t => t.IndexSprite = Pic("line"));
        titles.btns = new Button[3];
        string[] tabs = { "全部", "热门", "最新" };
        for (int i = 0; i < 3; i++)
        {
            // Each tab passes its index as a string, "0" to "2", to BtnChangeColor on the tab
            // control.
            titles.btns[i] = B.Btn(titles.transform, "Tab_" + i, tabs[i], titles, "BtnChangeColor", i.ToString());
            // B.Add runs the callback at once, so it reads this pass's i: tab 0's line starts
            // white and the other two clear, marking the first tab.
            B.Add<Image>(B.Ui("Img_Line", titles.btns[i].transform), l => l.color = i == 0 ? Color.white : Color.clear);
        }
        titles.GridConnentFather = B.Ui("TitleGrid", bg).transform;
        // The Hot and New grids are tagged "1" and "2", the same strings that tabs 1 and 2 pass.
        B.Ui("Hot", titles.GridConnentFather).tag = "1";
        B.Ui("New", titles.GridConnentFather).tag = "2";
        // The path is EffList/Eft_List/ScrollPanel/Content; txList is Content, and its parent
        // ScrollPanel gets ButtonScrollListTX.
        var txList = List(B.Ui("Eft_List", B.Ui("EffList", bg).transform).transform, "ScrollPanel");
        B.Add<ButtonScrollListTX>(txList.parent.gameObject);
        imgs.ParentTransform_dt = txList;

        // Home page (0): banners with their page markers, the home list with its placeholders.
        var home = B.Ui("HomePage", ui);
        var banner = B.Ui("Banner", home.transform, typeof(ScrollRect), typeof(ButtonScrollListHorizontal));
        banner.tag = "IsSlideShow";
        // The banner scrolls only sideways; Slideshow is added disabled, so it stays idle until
        // something enables it.
        banner.GetComponent<ScrollRect>().vertical = false;
        B.Add<Slideshow>(banner, s => s.enabled = false);
        var roast = B.Ui("BannerContent", banner.transform);
        roast.tag = "HomePageCon";
        // Roast_df is the only banner image present at build time.
        B.Ui("Roast_df", roast.transform, typeof(Image)).tag = "Roast_df";
        var marks = B.Ui("PageNums", banner.transform, typeof(ToggleGroup));
        marks.tag = "HomPagePn";
        // imgs and reload are given the same banner parent, page-marker parent, toggle group and
        // prefabs, so both fill the same BannerContent and PageNums; reload gets its own empty
        // sprite list.
        imgs.ParentTransform = reload.ParentTransform = roast.transform;
        imgs.ParentTransformPageNums = reload.ParentTransformPageNums = marks.transform;
        imgs.ParentToggleGroup = reload.ParentToggleGroup = marks.GetComponent<ToggleGroup>();
        reload.OriginRoastImgObject = imgs.OriginRoastImgObject;
        reload.OriginPageObject = imgs.OriginPageObject;
        reload.OriginPageObjectDf = imgs.OriginPageObjectDf;
        reload.spriteList = new List<Sprite>();
        var hpList = List(home.transform, "HomeList");
        B.Add<ButtonScrollListHP>(hpList.parent.gameObject);
        imgs.ParentTransform_hp = hpList;
        // Three placeholders tagged BtnHpDf sit in the home list's Content at start.
        for (int i = 0; i < 3; i++) B.Ui("EffBtn_Df", hpList, typeof(Image)).tag = "BtnHpDf";
        // The call order is UIManager first, then BottomBtnCtrl, both with the same string.
        Btn(home.transform, "Btn_MyCollect", "我的收藏", (uim, "BtnReturnAROrTxOrSc", "sy"), (bottom, "BtnReturnAROrTxOrSc_Color", "sy"));

        // AR page (2) and scan page (5): their contents are MainAR's and MainRedPack's.
        var ar = B.Off(B.Ui("ARPage", ui));
        // Each return or switch button pairs a UIManager call with BottomBtnCtrl's _Color method,
        // passing the same string; Btn_More and the scan page's return also call MainBtnCtrl.
        Btn(ar.transform, "Btn_Return", "返回", (uim, "BtnReturnAROrTxOrSc", "mu"), (bottom, "BtnReturnAROrTxOrSc_Color", "mu"));
        Btn(ar.transform, "Btn_More", "更多特效", (uim, "BtnReturnAROrTxOrSc", "tx"), (bottom, "BtnReturnAROrTxOrSc_Color", "tx"), (mainBtn, "BtnReturnAROrTx", "tx"));
        // "5" matches ScanPage's position in UIGoes, which is set at the end of this method.
        Btn(ar.transform, "Btn_Scan", "扫一扫", (uim, "BtnChangeEvent", "5"));
        var scan = B.Off(B.Ui("ScanPage", ui));
        Btn(scan.transform, "Btn_Return", "返回", (uim, "BtnReturnAROrTxOrSc", "fh"), (bottom, "BtnReturnAROrTxOrSc_Color", "fh"), (mainBtn, "BtnReturnAROrTx", "fh"));

        // Me page (3): profile (nickname edit), my collection, settings, wallet.
        var me = B.Off(B.Ui("MePage", ui)).transform;
        uim.MeCenter = B.Ui("MeCenter", me);
        var pic = B.Ui("HeadPic", uim.MeCenter.transform, typeof(Image), typeof(OnHeadPicCtrl)).transform;
        head.nameText = B.Label(pic, "Txt_Name");
        head.nameField = B.Off(B.Field(pic, "NameField"));
        // The persistent listener calls GameObject.SetActive with the bool true on the hidden name
        // field.
        Btn(pic, "Btn_EditName", "编辑", (head.nameField.gameObject, "SetActive", true));
        Btn(uim.MeCenter.transform, "Btn_MyCollect", "我的收藏", (uim, "MyShouCang", null));
        Btn(uim.MeCenter.transform, "Btn_Setting", "设置", (uim, "ClickMySetting", null));
        Btn(uim.MeCenter.transform, "Btn_Wallet", "钱包", (uim, "LoadWallet", null));

        uim.MyFavorite = B.Off(B.Ui("MyFavorite", me));
        var fav = uim.MyFavorite.transform;
        Btn(fav, "Btn_Return", "返回", (uim, "MyShouCang", null));
        uim.CollectEditBtn = Btn(fav, "Btn_Edit", "编辑", (myf, "EditBtnShow", null));
        // MePage is off, so the true argument is needed to find the Text on this inactive button.
        myf.editTxt = uim.CollectEditBtn.GetComponentInChildren<Text>(true);
        myf.whiteBgPic = B.Ui("WhiteBg", fav, typeof(Image));
        // imgs.ParentTransform_sc and myf.EditGridConnent are the same Content, under
        // WhiteBg/CollList.
        imgs.ParentTransform_sc = myf.EditGridConnent = B.Ui("Content", B.Ui("CollList", myf.whiteBgPic.transform, typeof(ScrollRect)).transform).transform;
        // The no-collection label and the delete confirmation both start hidden; the
        // confirmation's Yes and No go to MyFBtnCtrl.
        uim.MyF_NotCollect = B.Off(B.Label(fav, "MyF_NotCollect", "暂无收藏").gameObject);
        myf.MyF_DelPanel = B.Off(B.Ui("MyF_DelPanel", fav, typeof(Image)));
        B.Label(myf.MyF_DelPanel.transform, "Text");
        Btn(myf.MyF_DelPanel.transform, "Btn_Yes", "确定", (myf, "YesDelBtn", null));
        Btn(myf.MyF_DelPanel.transform, "Btn_No", "取消", (myf, "NotDelBtn", null));
        myf.tickImg = Pic("tick"); myf.circleImg = Pic("circle");

        uim.MeSetting = B.Off(B.Ui("MeSetting", me));
        // MainSetting stays active inside the hidden MeSetting, so it shows whenever MeSetting
        // does; the two sub-panels below start off.
        uim.MainSetting = B.Ui("MainSetting", uim.MeSetting.transform);
        var set = uim.MainSetting.transform;
        Btn(set, "Btn_Tz", "通知", (uim, "Click_Btn_Tz", null));
        Btn(set, "Btn_About", "关于", (uim, "Click_Btn_AboutMe", null));
        Btn(set, "Btn_Exit", "退出", (uim, "ClickExitBtn", null));
        // Every return button in the settings calls the same method as the button that opened its
        // panel.
        Btn(set, "Btn_Return", "返回", (uim, "ClickMySetting", null));
        uim.TongzhiSetting = B.Off(B.Ui("TongzhiSetting", uim.MeSetting.transform));
        var tz = uim.TongzhiSetting.transform;
        Btn(tz, "Btn_Switch", "推送", (uim, "OnValueChange", null));
        uim.SwitchOn = B.Off(B.Ui("SwitchOn", tz, typeof(Image)));
        // SwitchOn starts hidden and SwitchOff shown, so the switch first shows its off picture.
        uim.SwitchOff = B.Ui("SwitchOff", tz, typeof(Image));
        Btn(tz, "Btn_Return", "返回", (uim, "Click_Btn_Tz", null));
        uim.AboutMeSetting = B.Off(B.Ui("AboutMeSetting", uim.MeSetting.transform));
        uim.Txt_VersionNumber = B.Label(uim.AboutMeSetting.transform, "Txt_VersionNumber");
        Btn(uim.AboutMeSetting.transform, "Btn_Return", "返回", (uim, "Click_Btn_AboutMe", null));

        // Effect detail page (4): name, picture, like and collect, start making, the model list.
        var dt = B.Off(B.Ui("EffDetailPage", ui)).transform;
        uim.Img_V_BG = B.Ui("Img_V_BG", dt).AddComponent<Image>();
        uim.makeImg = B.Ui("Img_Eff", dt).AddComponent<Image>();
        uim.makeName = B.Label(dt, "Txt_Name");
        // UIManager keeps the like and collect buttons as GameObjects, along with their yes and no
        // sprites; both counters start at "0".
        uim.DianZanImg = Btn(dt, "Btn_DianZan", "", (uim, "ClickDianZan", null)).gameObject;
        uim.dianzanNumber = B.Label(dt, "Txt_DianZan", "0");
        uim.ShoucangImg = Btn(dt, "Btn_ShouCang", "", (uim, "ClickXinBtn", null)).gameObject;
        uim.shoucangNumber = B.Label(dt, "Txt_ShouCang", "0");
        uim.YesZanImg = Pic("zan_yes"); uim.NotZanImg = Pic("zan_no");
        uim.YesShouImg = Pic("shou_yes"); uim.NotShouImg = Pic("shou_no");
        Btn(dt, "Btn_StartMake", "开始制作", (uim, "StartMake", null));
        Btn(dt, "Btn_Return", "返回", (uim, "BtnReturnAROrTxOrSc", "Params"), (bottom, "BtnReturnAROrTxOrSc_Color", "Params"));
        var muList = List(dt, "MuList");
        B.Add<ButtonScrollList>(muList.parent.gameObject);
        imgs.ParentTransform_mu = muList;

        // The bottom bar: home, effects, AR, me; locked until the effects are in.
        uim.Bottom_Title = bottom.Bottom_Title = mainBtn.Bottom_Title = B.Ui("Bottom_Title", ui);
        string[] names = { "Btn_Home", "Btn_Effect", "Btn_AR", "Btn_Me" }, labels = { "首页", "特效", "AR", "我" };
        // One Button[4] is shared by uim.btns, bottom.BottomBtn and mainBtn.btns, so filling
        // uim.btns[i] fills all three, just as Bottom_Title is one object for all three.
        uim.btns = bottom.BottomBtn = mainBtn.btns = new Button[4];
        bottom.sprite_Green = new Sprite[4]; bottom.sprite_Gray = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            bottom.sprite_Green[i] = Pic(names[i] + "_green");
            bottom.sprite_Gray[i] = Pic(names[i] + "_gray");
            // Each button passes its index twice: as a string to BtnChangeEvent, where "0" to "3"
            // line up with the first four UIGoes pages, and as an int to ColorChangeBtn.
            uim.btns[i] = Btn(uim.Bottom_Title.transform, names[i], labels[i], (uim, "BtnChangeEvent", i.ToString()), (bottom, "ColorChangeBtn", i));
            // Only Btn_Home starts green, in keeping with HomePage, the one page active at start.
            uim.btns[i].GetComponent<Image>().sprite = i == 0 ? bottom.sprite_Green[i] : bottom.sprite_Gray[i];
        }
        // ConvertAll builds a new array from the filled buttons, so it has to come after the loop.
        imgs.Bottom_Btns = System.Array.ConvertAll(uim.btns, b => b.gameObject);

        uim.Img_Confim = B.Off(B.Ui("Img_Confim", ui, typeof(Image)));
        B.Label(uim.Img_Confim.transform, "Text", "确定要退出吗？");
        Btn(uim.Img_Confim.transform, "Btn_Yes", "退出", (uim, "YesCloseBtn", null));
        Btn(uim.Img_Confim.transform, "Btn_No", "取消", (uim, "NotCloseBtn", null));

        uim.HomePage = home;
        // The page indexes the buttons pass are positions in this array; mainBtn.goes holds only
        // the first four, the bottom bar's pages.
        uim.UIGoes = new[] { home, eff, ar.gameObject, me.gameObject, dt.gameObject, scan };
        mainBtn.goes = new[] { home, eff, ar.gameObject, me.gameObject };
    }
}
