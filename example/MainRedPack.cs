// The Main scene: the red-packet hunt and the AR card red pack, both on the scan page (Canvas/MainUI/ScanPage,
// reached from the AR page's 扫一扫 button: UIManager.BtnChangeEvent("5") opens the AR camera).
// The card (FuCardMannger on GO, where UIManager, MainScreen and FuImageTargetBehaviour look for it): the card
// target FuCard, its scan frame, prompt, red pack and score popup under ScanPage/Card.
// The hunt (CoinMannger on GoManager, which starts with the scan page, where the camera is on): six picture
// targets hunt1..hunt6 for the server's five chances (each tagged with its imgId, its TargetCoin child asking
// the server when the picture is first seen), the hunt's UI under ScanPage/Hunt.
using UnityEngine;
using UnityEngine.UI;
using Engine = UnityEngine.Engine;

public static partial class Scenes
{
    static void MainRedPack()
    {
        var go = Engine.Find("GO", true);
        var scan = Engine.Find("Canvas/MainUI/ScanPage", true).transform;
        var cam = Engine.Find("EasyAR_Startup/CameraPose/ARCamera", true).GetComponent<Camera>();
        var coin = Engine.MakeAsset(B.Go("Coin"));
        AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
        var bg = Clip("bgClip", 30);
        var haha = Clip("hahaClip", 1.5f);

        // The AR card: found → red pack and prompt; open → coins and score; hide the score.
        var card = B.Add<FuCardMannger>(go, f => { f.mCamera = cam; f.coinPrefabs = coin; f.bgClip = bg; f.hahaClip = haha; });
        var cardUi = B.Ui("Card", scan).transform;
        card.ScanFrame = B.Ui("ScanFrame", cardUi, typeof(Image));
        card.PromptTxt = B.Off(B.Label(cardUi, "PromptTxt", "哈哈，这都被你找到了···").gameObject);
        card.redPack = B.Off(B.Btn(cardUi, "RedPack", "拆红包", card, "OpenRedPackBtn").gameObject);
        card.Img_Bounced = B.Off(B.Btn(cardUi, "Img_Bounced", "收下", card, "HideRedScoreBtn").gameObject);
        card.ScroreTxt = B.Label(card.Img_Bounced.transform, "ScroreTxt");
        card.RCountTxt = B.Label(card.Img_Bounced.transform, "RCountTxt");
        var fu = B.Add<Sample.FuImageTargetBehaviour>(B.Go("FuCard", scan), t => t.Name = "fucard");
        card.TargetFuCard = B.Go("TargetFuCard", fu.transform);

        // The hunt: chances from listRed, a found picture asks imgCount, the red pack gives coins, scanningRed.
        var mgr = B.Go("GoManager", scan, typeof(AudioSource));
        var hunt = B.Add<CoinMannger>(mgr, c =>
        {
            c.mCamera = cam; c.coinPrefabs = coin; c.bgClip = bg; c.hahaClip = haha;
            c.noCoinClip = Clip("noCoinClip", 2); c.foundAllClip = Clip("foundAllClip", 3);
        });
        var targets = B.Go("HuntTargets", mgr.transform);
        for (int i = 1; i <= 6; i++)
        {
            var t = B.Add<EasyAR.ImageTargetBehaviour>(B.Go("ImageTarget" + i, targets.transform), x => x.Name = "hunt" + i);
            t.tag = i.ToString();
            B.Add<TargetCoinCtrl>(B.Go("TargetCoin", t.transform));
        }
        hunt.AllGoes = new[] { targets };
        var huntUi = B.Ui("Hunt", scan).transform;
        hunt.ScanFrame = B.Ui("ScanFrame", huntUi, typeof(Image));
        hunt.PromptTxt = B.Off(B.Label(huntUi, "PromptTxt").gameObject);
        var pack = B.Btn(huntUi, "RedPack", "拆红包");
        pack.onClick.AddPersistentListener(B.Add<RedPackCtrl>(pack.gameObject), "InitCoin");
        hunt.redPack = B.Off(pack.gameObject);
        hunt.Img_Bounced = B.Off(B.Btn(huntUi, "Img_Bounced", "收下", hunt, "HideRedScoreBtn").gameObject);
        hunt.ScroreTxt = B.Label(hunt.Img_Bounced.transform, "ScroreTxt");
        hunt.RCountTxt = B.Label(hunt.Img_Bounced.transform, "RCountTxt");
        B.Btn(huntUi, "ReturnBtn", "返回", hunt, "ReturnBtn");
        B.Btn(huntUi, "ExitBtn", "退出", hunt, "ExitBtn");
    }
}
