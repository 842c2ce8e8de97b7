/*
 * Drives the scan page's red-pack hunt and the card flow through scripted commands (wait, click,
 * found, lost, send), then checks prompt text, which objects are shown, the AR camera pose, the
 * current audio clip and what the server recorded. Each test logs in a new phone and opens the
 * scan page with OpenScan, then finds pictures and opens packs. NewSession logs the same account
 * in again to show that finds and coins carry over between log-ins. The waits inside the command
 * strings give animations and delayed hides time to finish before the asserts read the scene.
 */
using System;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;
using Engine = UnityEngine.Engine;

public class RedPackTests : PlayerTest
{
    /// <summary>
    /// Both prefixes end in a slash, so child names are appended directly, as in Hunt +
    /// "PromptTxt".
    /// </summary>
    const string Hunt = "Canvas/MainUI/ScanPage/Hunt/", Card = "Canvas/MainUI/ScanPage/Card/";

    /// <summary>From the home page through the AR page's 扫一扫 to the scan page (the camera opens, the hunt starts).</summary>
    static void OpenScan() => Run("wait 2\nclick Canvas/MainUI/Bottom_Title/Btn_AR\nwait 1\nclick Canvas/MainUI/ARPage/Btn_Scan\nwait 1");

    /// <summary>Back to Login with the hunt's return button, log in again (the fields are refilled), scan again.</summary>
    static void NewSession()
    {
        // No typing happens before Btn_Login, so this depends on the Login page still holding the
        // previous phone; the same player comes back with the server's count of finds.
        Run($"click {Hunt}ReturnBtn\nwait 0.5\nclick Canvas/LoginPage/Btn_Login\nwait 0.5");
        OpenScan();
    }

    /// <summary>
    /// Blocks on Result and joins AR_SERVER with path as plain text, so path must begin with a
    /// slash. The tests also call it to log the phone in from outside the app.
    /// </summary>
    static string Server(string path) =>
        new HttpClient().GetStringAsync(Environment.GetEnvironmentVariable("AR_SERVER") + path).Result;

    /// <summary>
    /// Counts spawned coins only among root objects named "Coin(Clone)".
    /// </summary>
    static int Coins() => Engine.Roots.Count(g => g.name == "Coin(Clone)");

    /// <summary>Finds hunt picture i, opens its red pack, waits for the score and puts it away.</summary>
    static void FindAndOpen(int i) =>
        Run($"found hunt{i}\nwait 1\nclick {Hunt}RedPack\nwait 2.1\nclick {Hunt}Img_Bounced\nwait 1.1");

    [Fact]
    public void HuntFindsPictureOpensPackRecordsCoinsAndPopsScore()
    {
        LogIn(NewPhone());
        OpenScan();
        Assert.Equal("恭喜你，你有5次寻宝机会哦·", TextOf(Hunt + "PromptTxt"));
        Run("found hunt1\nwait 1");
        Assert.Equal("哈哈，这都被你找到了···", TextOf(Hunt + "PromptTxt"));
        Assert.True(Obj(Hunt + "RedPack").activeSelf);
        Assert.False(Obj(Hunt + "ScanFrame").activeSelf);

        // The short wait lets the coins be counted while they are still falling; after the later
        // wait 3 none are left.
        Run($"click {Hunt}RedPack\nwait 0.1");
        int n = Coins();
        Assert.InRange(n, 1, 4);
        // The count text is filled as soon as the pack opens, before the score panel pops up.
        Assert.Equal(n + "个", TextOf(Hunt + "Img_Bounced/RCountTxt"));
        Assert.False(Obj(Hunt + "RedPack").activeSelf);
        // While coins fall, the AR camera is moved to this fixed point.
        Assert.Equal(new Vector3(0, 10, 10), Obj("EasyAR_Startup/CameraPose/ARCamera").transform.position);

        Run("wait 2.6");
        Assert.True(Obj(Hunt + "Img_Bounced").activeSelf);
        Assert.Equal(Vector3.one, Obj(Hunt + "Img_Bounced").transform.localScale);
        Assert.Equal($"恭喜您已获得{n}个5G币！", TextOf(Hunt + "Img_Bounced/ScroreTxt"));
        // The trailing comma pins the end of the number, so the server's record must hold exactly
        // n.
        Assert.Contains($"\"gbNumber\":{n},", Server("/app/ar/arRedPacket/listRed?token=" + PlayerPrefs.GetString("mToken")));

        Run($"click {Hunt}Img_Bounced\nwait 1.1");
        Assert.False(Obj(Hunt + "Img_Bounced").activeSelf);
        Assert.True(Obj(Hunt + "ScanFrame").activeSelf);
        Run("wait 3");
        Assert.Equal(0, Coins());
        Run("found hunt2\nwait 1");
        Assert.Equal("哈哈，这都被你找到了···", TextOf(Hunt + "PromptTxt"));
        // An alpha of 1 shows the prompt fully faded back in on the second find.
        Assert.Equal(1, Alpha(Hunt + "PromptTxt"));
    }

    [Fact]
    public void AfterFiveFindsTheHuntSaysAllAreFound()
    {
        LogIn(NewPhone());
        OpenScan();
        // Five opened packs use up the five chances that the opening prompt announces.
        for (int i = 1; i <= 5; i++) FindAndOpen(i);
        Run("found hunt6\nwait 1");
        Assert.Equal("恭喜您已经抢到所有红包了!", TextOf(Hunt + "PromptTxt"));
        Assert.Equal(1, Alpha(Hunt + "PromptTxt"));
        Assert.False(Obj(Hunt + "RedPack").activeSelf);
        Assert.False(Obj("Canvas/MainUI/ScanPage/GoManager/HuntTargets").activeSelf);

        NewSession();
        // A fresh session uses a different wording from the one shown right after the sixth find,
        // and the targets stay hidden.
        Assert.Equal("恭喜您已经抢到所有红包!", TextOf(Hunt + "PromptTxt"));
        Assert.False(Obj("Canvas/MainUI/ScanPage/GoManager/HuntTargets").activeSelf);
    }

    [Fact]
    public void PicturePaidInAnEarlierSessionHasNoCoinsLeft()
    {
        LogIn(NewPhone());
        OpenScan();
        FindAndOpen(1);
        NewSession();
        // After one opened pack in the earlier session, the start prompt counts down from five to
        // four.
        Assert.Equal("来，来，来，你还有4次寻宝机会哦·", TextOf(Hunt + "PromptTxt"));
        // The wait lets the start prompt finish before hunt1 is found a second time.
        Run("wait 6\nfound hunt1\nwait 1");
        Assert.Equal("这里已经没有5G币了···", TextOf(Hunt + "PromptTxt"));
        Assert.Equal(1, Alpha(Hunt + "PromptTxt"));
        Assert.False(Obj(Hunt + "RedPack").activeSelf);
        Assert.Equal("noCoinClip", Obj("Canvas/MainUI/ScanPage/GoManager").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void LoggedInElsewhereReturnsToLogin()
    {
        string phone = LogIn(NewPhone());
        OpenScan();
        Run("found hunt1\nwait 1");
        // The outside log-in leaves the app's token stale, so the next pack click gets the
        // elsewhere-login answer.
        Server($"/ar/app/toLogin.do?mobile={phone}&password=secret1");
        Run($"click {Hunt}RedPack\nwait 2.1");
        Assert.Equal("你手机在别处登录···", TextOf(Hunt + "PromptTxt"));
        // About five seconds after that prompt, the app switches back to the Login scene.
        Run("wait 5.1");
        Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ListRedRefusedSaysServerErrorAndExitQuits()
    {
        string phone = LogIn(NewPhone());
        // Logging in from outside before the scan page opens makes the red-pack list request fail,
        // so the server-error prompt shows.
        Server($"/ar/app/toLogin.do?mobile={phone}&password=secret1");
        OpenScan();
        Assert.Equal("服务器内部错误，稍后再试", TextOf(Hunt + "PromptTxt"));
        Run($"click {Hunt}ExitBtn");
        Assert.True(Application.QuitRequested);
        // The flag is cleared so later tests do not see a stale quit request.
        Application.QuitRequested = false;
    }

    [Fact]
    public void CardFoundShowsPackOpensCoinsScoreAndReturnResetsCamera()
    {
        LogIn(NewPhone());
        OpenScan();
        Run("found fucard\nwait 0.1");
        Assert.True(Obj(Card + "RedPack").activeSelf);
        Assert.True(Obj(Card + "PromptTxt").activeSelf);
        Assert.False(Obj(Card + "ScanFrame").activeSelf);
        Assert.Equal("hahaClip", Obj("GO").GetComponent<AudioSource>().clip.name);

        Run($"click {Card}RedPack\nwait 0.1");
        int n = Coins();
        Assert.InRange(n, 1, 4);
        Assert.Equal(new Vector3(0, 10, 10), Obj("EasyAR_Startup/CameraPose/ARCamera").transform.position);
        Run("wait 2.1");
        Assert.Equal($"恭喜您已获得{n}个5G币！", TextOf(Card + "Img_Bounced/ScroreTxt"));
        // Losing and finding the card again while the score shows must not bring the pack back.
        Run("lost fucard\nfound fucard");
        Assert.False(Obj(Card + "RedPack").activeSelf);

        Run($"click {Card}Img_Bounced\nwait 1.1");
        Assert.False(Obj(Card + "Img_Bounced").activeSelf);
        Assert.True(Obj(Card + "ScanFrame").activeSelf);
        // Once the panel is closed, losing and finding the card shows the prompt again at full
        // alpha.
        Run("wait 2\nlost fucard\nfound fucard\nwait 0.1");
        Assert.True(Obj(Card + "PromptTxt").activeSelf);
        Assert.Equal(1, Alpha(Card + "PromptTxt"));
        Run("click Canvas/MainUI/ScanPage/Btn_Return\nwait 0.1");
        // Btn_Return puts the camera back under CameraPose and raises the pose to (0, 20, 0).
        Assert.Equal(Vector3.zero, Obj("EasyAR_Startup/CameraPose/ARCamera").transform.localPosition);
        Assert.Equal(new Vector3(0, 20, 0), Obj("EasyAR_Startup/CameraPose").transform.localPosition);
    }

    [Fact]
    public void CardSeenBeforeTheScanPageAndItsBundlesMissingOnTheServerRaiseNothing()
    {
        var log = Logged(() =>
        {
            Engine.LoadScene("Main");
            // The message is sent before the scan page has ever started its background audio.
            Run("wait 1.5\nsend GO RedPackActive"); // before 扫一扫 ever played the background audio
            Assert.True(Obj(Card + "PromptTxt").activeSelf);
            Assert.Equal("hahaClip", Obj("GO").GetComponent<AudioSource>().clip.name);
            Run("send GO InstRedPack\nwait 1"); // the server has no 5gcoin, redpack or imgbounced bundle
        });
        // The test passes only if no line logged during the run contains "Exception".
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }
}
