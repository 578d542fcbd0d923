using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using O = UnityEngine.Object;

public class PhoneTests
{
    static IDude P;
    static GameManager G => GameManager.Instance;
    static UIManager U => UIManager.Instance;
    static Bank B => Bank.Instance;
    static AudioManager A => AudioManager.Instance;
    static System.Collections.Generic.List<AudioClip> S => A.GetComponent<AudioSource>().oneShots;
    static string[] C => AndroidJavaObject.calls.Select(c => c.method).ToArray();
    static GameObject F(string n) => GameObject.Find(n + "(Clone)");

    static void Go()
    {
        Program.EnterGame();
        P = Program.phone;
        AndroidJavaObject.calls.Clear();
        S.Clear();
    }

    [Fact]
    public void CheatCodesInAnyCase()
    {
        Go();
        foreach (var (c, s) in new[] { ("GIANTS", 2f), ("Tiny", .5f), ("normal", 1f) })
        {
            U.messageText.text = "";
            U.cheatInput.text = c;
            if (s < 1) P.CheckCheatCode(); else P.ProcessEnteredCheat();
            Assert.Equal("Cheat Activated!", U.messageText.text);
            Assert.All(AIManager.Instance.alivePeople, p => Assert.Equal(Vector3.one * s, p.localScale));
        }
        Assert.Equal(3, S.Count(x => x == A.DigiButton));
    }

    [Fact]
    public void CoinsBuyChairAndFormulaAndAdsGiveCoins()
    {
        Go();
        P.Click_GetFreeCoins();
        P.Click_WatchCoinVideo();
        Assert.Equal(new[] { "coinvideo", "coinvideo" }, C);
        Assert.Equal(100, B.MyMoney);
        P.coinvideo_CallBack();
        P.Click_CollectCoins();
        Assert.Equal(500, B.MyMoney);
        Assert.Equal("$500", U.moneyText.text);
        B.MyMoney = 2800;
        foreach (var (b, n, m) in new (Action, string, int)[] {
            (P.GetChair_Coins, "chair", 2401), (P.Click_BuyChairWithCoins, "chair", 2002),
            (P.GetFormulaCar_Coins, "formula", 1002), (P.GetFormula_Coins, "formula", 2) })
        {
            b();
            Assert.Equal(m, B.MyMoney);
            Assert.Equal("$" + m, U.moneyText.text);
            O.Destroy(F(n));
            Host.RunFrame(.02f);
        }
        Assert.Equal(6, S.Count(x => x == A.DigiButton));
    }

    [Fact]
    public void EachOrderSpawnsItsVehicleAfterCallback()
    {
        Go();
        G.player.transform.position = new Vector3(3, 0, 0);
        Program.look.SetYaw(90);
        Host.Run(3);
        int i = 0;
        foreach (string b in new[] { "OrderQuad", "RequestQuad", "OrderKart", "RequestKart", "OrderLambo", "RequestLambo",
            "OrderRampy", "RequestRampy", "OrderDelorean", "RequestDelorean", "OrderSanchez", "RequestSanchez",
            "OrderSkateBoard", "RequestSkateBoard", "OrderDrifty", "BuyDrifty", "OrderBuggati", "RequestBuggati",
            "OrderCycle", "RequestCycle" })
        {
            string v = b.Replace("Order", "").Replace("Request", "").Replace("Buy", "").Replace("Board", "").ToLower();
            typeof(IDude).GetMethod("Click_" + b).Invoke(P, null);
            Assert.Equal("carvideo", C.Last());
            if (i++ % 2 == 0) P.carvideo_CallBack(); else P.SpawnActualCar();
            Host.Run(.06f);
            Assert.Null(F(v));
            Host.Run(.1f);
            Assert.True(Vector3.Distance(new Vector3(8, 0, 0), F(v).transform.position) < .01f);
            O.Destroy(F(v));
            Host.RunFrame(.02f);
        }
        Assert.Equal(20, C.Length);
        Assert.Equal(20, S.Count(x => x == A.DigiButton));
    }

    [Fact]
    public void RefusesWrongCodeFewCoinsAndUnpaidOrder()
    {
        Go();
        foreach (string c in new[] { "giant", " giants", "" })
        {
            U.cheatInput.text = c;
            P.ProcessEnteredCheat();
            Assert.Equal("Wrong Cheat!", U.messageText.text);
        }
        Assert.All(AIManager.Instance.alivePeople, p => Assert.Equal(Vector3.one, p.localScale));
        S.Clear();
        B.MyMoney = 399;
        P.GetChair_Coins();
        P.Click_BuyChairWithCoins();
        B.MyMoney = 1000;
        P.GetFormulaCar_Coins();
        P.GetFormula_Coins();
        Host.Run(.2f);
        Assert.Equal(1000, B.MyMoney);
        Assert.Null(F("chair"));
        Assert.Null(F("formula"));
        Assert.Empty(S);
        P.Click_OrderLambo();
        Host.Run(2f);
        Assert.Null(F("lambo"));
        O.Destroy(B.gameObject);
        Host.RunFrame(.02f);
        P.GetChair_Coins();
        P.GetFormulaCar_Coins();
        Assert.Null(F("chair"));
    }

    [Fact]
    public void SelfieCameraFacesPlayerFlipsAndZooms()
    {
        Go();
        Camera cam = G.player.selfieCam;
        PlayerController pc = G.player.controller;
        P.OpenSelfieCamera(true);
        Assert.True(cam.gameObject.activeSelf);
        Assert.True(U.selfieUi.activeSelf);
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.Equal(-1, pc.inverseDirection);
        U.camSLider.value = .5f;
        P.SetCamZoom();
        Assert.Equal(45, cam.fieldOfView);
        U.camSLider.value = 1;
        P.SetSelfieZoom();
        Assert.Equal(30, cam.fieldOfView);
        Assert.Equal(2, S.Count(x => x == A.tick));
        P.SwitchCameraMode();
        Assert.Equal(0, cam.transform.localEulerAngles.y);
        Assert.Equal(1, pc.inverseDirection);
        Assert.Equal(60, cam.fieldOfView);
        Assert.Equal(0, U.camSLider.value);
        P.ToggleCameraDirection();
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.Equal(-1, pc.inverseDirection);
        P.OpenSelfieCamera(false);
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.False(cam.gameObject.activeSelf);
        Assert.False(U.selfieUi.activeSelf);
        P.SwitchCameraMode();
        P.Click_PhotoBooth(true);
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.Equal(-1, pc.inverseDirection);
        Assert.True(cam.gameObject.activeSelf);
        Assert.True(U.selfieUi.activeSelf);
    }

    [Fact]
    public void CaptureSavesFlashesAndShares()
    {
        Go();
        string f = Application.persistentDataPath + "/Selfie.png";
        P.OpenSelfieCamera(true);
        P.ShowShareScreen(true);
        Assert.True(P.viewPic.activeSelf);
        Assert.Equal(0, Time.timeScale);
        P.CapturePhoto();
        Assert.False(U.selfieUi.activeSelf);
        Assert.True(U.logo.activeSelf);
        Host.Run(1);
        Assert.False(File.Exists(f));
        P.ToggleShareScreen(false);
        Assert.False(P.viewPic.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Host.Run(.06f);
        Assert.True(File.Exists(f));
        Assert.True(U.flash.activeSelf);
        Assert.Contains(A.shutter, S);
        Assert.True(U.logo.activeSelf);
        Host.Run(.2f);
        Assert.True(U.selfieUi.activeSelf);
        Assert.False(U.logo.activeSelf);
        Assert.False(U.flash.activeSelf);
        File.Delete(f);
        P.CaptureSelfie();
        Host.Run(.3f);
        Assert.True(File.Exists(f));
        P.ToggleShareScreen(true);
        Assert.Equal(0, Time.timeScale);
        P.ShowShareScreen(false);
        P.SharePhoto();
        P.ShareCapturedPhoto();
        Assert.Equal(new[] { "ShareImage", "ShareImage" }, C);
        Assert.All(AndroidJavaObject.calls, c => Assert.Equal(f, c.args.Single()));
    }

    [Fact]
    public void AppsShowAndHideAndShopOnlySounds()
    {
        Go();
        foreach (var (o, t, a) in new (Action<bool>, Action<bool>, GameObject)[] {
            (P.Click_OpenCarApp, P.Click_ToggleCarApp, P.carApp),
            (P.Click_OpenCoinApp, P.Click_ToggleCoinApp, P.coinApp),
            (P.Click_OpenCheatsApp, P.Click_ToggleCheatsApp, P.cheatApp) })
        {
            o(true);
            Assert.True(a.activeSelf);
            o(false);
            Assert.False(a.activeSelf);
            t(true);
            Assert.True(a.activeSelf);
            t(false);
            Assert.False(a.activeSelf);
        }
        Assert.Equal(12, S.Count(x => x == A.DigiButton));
        P.Click_BuyCash(1);
        P.Click_PurchaseCash(2);
        P.Click_RemoveAds();
        P.Click_OpenApp();
        Assert.Equal(16, S.Count(x => x == A.DigiButton));
        Assert.Equal(16, S.Count);
        Assert.Equal(100, B.MyMoney);
        Assert.Empty(C);
        Assert.Empty(Application.openedURLs);
    }
}
