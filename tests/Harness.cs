// Each test starts the player afresh at the Login scene, with its own data folder, against the server
// stand-in that tests/run started (AR_SERVER, its console in AR_SERVER_LOG).
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityEngine.Engine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayerTest : IDisposable
{
    static int phones = Environment.ProcessId % 1000 * 10000 + DateTime.Now.Second * 100;

    protected PlayerTest()
    {
        Environment.SetEnvironmentVariable("AR_DATA", Directory.CreateTempSubdirectory("ar-test").FullName);
        Engine.Reset();
        UnityEngine.Random.InitState(1); // the same Random state whatever test ran before
        Player.Start();
    }

    public void Dispose() => Engine.Reset();

    /// <summary>Runs player commands, one a line; returns what they printed.</summary>
    protected static string Run(string commands) =>
        string.Concat(commands.Split('\n').Select(Player.Exec));

    protected static GameObject Obj(string path) => Player.Find(path);
    protected static string TextOf(string path) => Obj(path).GetComponent<Text>().text;
    protected static float Alpha(string path) => Obj(path).GetComponent<Graphic>().alpha;

    /// <summary>Runs ACT with the network down: every request it makes fails.</summary>
    protected static void Offline(Action act)
    {
        string server = Environment.GetEnvironmentVariable("AR_SERVER");
        Environment.SetEnvironmentVariable("AR_SERVER", "http://127.0.0.1:9");
        try { act(); }
        finally { Environment.SetEnvironmentVariable("AR_SERVER", server); }
    }

    /// <summary>What the engine logged while ACT ran, a line an entry.</summary>
    protected static System.Collections.Generic.List<string> Logged(Action act)
    {
        var log = new System.Collections.Generic.List<string>();
        var output = Debug.Output;
        Debug.Output = log.Add;
        try { act(); }
        finally { Debug.Output = output; }
        return log;
    }

    /// <summary>A phone number that the server has not seen.</summary>
    protected static string NewPhone() => "138" + (++phones).ToString("00000000");

    /// <summary>The last code the server texted to a phone (its console).</summary>
    protected static string Sms(string phone)
    {
        string log = Environment.GetEnvironmentVariable("AR_SERVER_LOG");
        using var s = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        var m = Regex.Matches(new StreamReader(s).ReadToEnd(), $"SMS to {phone}: code (\\d{{4}})");
        return m.Last().Groups[1].Value;
    }

    /// <summary>Registers a phone and logs in with it, ending in the Main scene.</summary>
    protected static string LogIn(string phone, string password = "secret1")
    {
        Run($@"click Canvas/LoginPage/Btn_Register
type Canvas/PhonePage/InputFieldMobile {phone}
click Canvas/PhonePage/Regi_MobileNumber_NextBtn
wait 2.2");
        Run($@"type Canvas/CodePage/InputFieldVerificationCode {Sms(phone)}
click Canvas/CodePage/Regi_VerificationCode_NextBtn
wait 2.2
type Canvas/InfoPage/Docu_Name 小明
type Canvas/InfoPage/Docu_Pw {password}
type Canvas/InfoPage/Docu_PwCon {password}
click Canvas/InfoPage/Btn_Submit
wait 2.2
type Canvas/LoginPage/Txt_User {phone}
type Canvas/LoginPage/Txt_Password {password}
click Canvas/LoginPage/Btn_Login
wait 0.2");
        return phone;
    }
}
