/*
 * Drives the in-game phone through its handler methods after entering the game. It checks the
 * effects on shared singletons: money and its label, people's scale, the selfie camera, spawned
 * vehicles, saved photos, recorded Android calls and one-shot sounds. Go clears the recorded calls
 * and sounds after start-up, so each test's counts cover only its own clicks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using O = UnityEngine.Object;

public class PhoneTests
{
    static IDude Phone;
    static GameManager Game => GameManager.Instance;
    static UIManager Ui => UIManager.Instance;
    static Bank Money => Bank.Instance;
    static AudioManager Sound => AudioManager.Instance;
    /// <summary>
    /// Clips played as one-shots, in play order; tests count one clip to see how many clicks made a
    /// sound.
    /// </summary>
    static System.Collections.Generic.List<AudioClip> Shots => Sound.GetComponent<AudioSource>().oneShots;
    static string[] Calls => AndroidJavaObject.calls.Select(c => c.method).ToArray();
    /// <summary>
    /// Spawned prefabs carry Unity's (Clone) suffix; this gives null when no such object exists.
    /// </summary>
    static GameObject Spawned(string n) => GameObject.Find(n + "(Clone)");

    static void Go()
    {
        Program.EnterGame();
        Phone = Program.phone;
        AndroidJavaObject.calls.Clear();
        Shots.Clear();
    }

    [Fact]
    public void CheatCodesInAnyCase()
    {
        Go();
        // Each code is typed in a different case and expects its own scale: GIANTS gives 2, Tiny
        // gives 0.5 and normal gives 1. Only Tiny goes through CheckCheatCode, so both entry
        // points are covered.
        foreach (var (c, s) in new[] { ("GIANTS", 2f), ("Tiny", .5f), ("normal", 1f) })
        {
            Ui.messageText.text = "";
            Ui.cheatInput.text = c;
            if (s < 1) Phone.CheckCheatCode(); else Phone.ProcessEnteredCheat();
            Assert.Equal("Cheat Activated!", Ui.messageText.text);
            Assert.All(AIManager.Instance.alivePeople, p => Assert.Equal(Vector3.one * s, p.localScale));
        }
        Assert.Equal(3, Shots.Count(x => x == Sound.DigiButton));
    }

    [Fact]
    public void CoinsBuyChairAndFormulaAndAdsGiveCoins()
    {
        Go();
        Phone.Click_GetFreeCoins();
        Phone.Click_WatchCoinVideo();
        // Both coin clicks start the same coinvideo call and pay nothing; only the callback
        // followed by collecting raises 100 to 500.
        Assert.Equal(new[] { "coinvideo", "coinvideo" }, Calls);
        Assert.Equal(100, Money.MyMoney);
        Phone.coinvideo_CallBack();
        Phone.Click_CollectCoins();
        Assert.Equal(500, Money.MyMoney);
        Assert.Equal("$500", Ui.moneyText.text);
        Money.MyMoney = 2800;
        // From 2800, each chair purchase takes 399 (to 2401, then 2002) and each formula purchase
        // takes 1000 (to 1002, then 2), and the label follows the balance.
        foreach (var (b, n, m) in new (Action, string, int)[] {
            (Phone.GetChair_Coins, "chair", 2401), (Phone.Click_BuyChairWithCoins, "chair", 2002),
            (Phone.GetFormulaCar_Coins, "formula", 1002), (Phone.GetFormula_Coins, "formula", 2) })
        {
            b();
            Assert.Equal(m, Money.MyMoney);
            Assert.Equal("$" + m, Ui.moneyText.text);
            // Destroy takes effect at the end of the frame, so a frame runs before the next
            // purchase looks up the same clone name.
            O.Destroy(Spawned(n));
            Host.RunFrame(.02f);
        }
        Assert.Equal(6, Shots.Count(x => x == Sound.DigiButton));
    }

    [Fact]
    public void EachOrderSpawnsItsVehicleAfterCallback()
    {
        Go();
        // At x 3 facing yaw 90, forward is +x, so each vehicle is expected 5 units ahead at (8, 0,
        // 0).
        Game.player.transform.position = new Vector3(3, 0, 0);
        Program.look.SetYaw(90);
        Host.Run(3);
        int i = 0;
        foreach (string b in new[] { "OrderQuad", "RequestQuad", "OrderKart", "RequestKart", "OrderLambo", "RequestLambo",
            "OrderRampy", "RequestRampy", "OrderDelorean", "RequestDelorean", "OrderSanchez", "RequestSanchez",
            "OrderSkateBoard", "RequestSkateBoard", "OrderDrifty", "BuyDrifty", "OrderBuggati", "RequestBuggati",
            "OrderCycle", "RequestCycle" })
        {
            // For example, OrderSkateBoard gives skate and BuyDrifty gives drifty, matching the
            // prefab names.
            string v = b.Replace("Order", "").Replace("Request", "").Replace("Buy", "").Replace("Board", "").ToLower();
            typeof(IDude).GetMethod("Click_" + b).Invoke(Phone, null);
            Assert.Equal("carvideo", Calls.Last());
            // Each vehicle is listed twice, so it goes once through the video callback and once
            // through SpawnActualCar.
            if (i++ % 2 == 0) Phone.carvideo_CallBack(); else Phone.SpawnActualCar();
            Host.Run(.06f);
            // The vehicle is absent after 0.06 s but present 0.1 s later, so the spawn delay lies
            // between these two times.
            Assert.Null(Spawned(v));
            Host.Run(.1f);
            Assert.True(Vector3.Distance(new Vector3(8, 0, 0), Spawned(v).transform.position) < .01f);
            O.Destroy(Spawned(v));
            Host.RunFrame(.02f);
        }
        Assert.Equal(20, Calls.Length);
        Assert.Equal(20, Shots.Count(x => x == Sound.DigiButton));
    }

    [Fact]
    public void RefusesWrongCodeFewCoinsAndUnpaidOrder()
    {
        Go();
        // Near misses are refused, including a leading space, so the input is not trimmed; empty
        // input is refused too.
        foreach (string c in new[] { "giant", " giants", "" })
        {
            Ui.cheatInput.text = c;
            Phone.ProcessEnteredCheat();
            Assert.Equal("Wrong Cheat!", Ui.messageText.text);
        }
        Assert.All(AIManager.Instance.alivePeople, p => Assert.Equal(Vector3.one, p.localScale));
        Shots.Clear();
        // These balances are refused: nothing spawns, the 1000 stays unspent and no sound plays.
        Money.MyMoney = 399;
        Phone.GetChair_Coins();
        Phone.Click_BuyChairWithCoins();
        Money.MyMoney = 1000;
        Phone.GetFormulaCar_Coins();
        Phone.GetFormula_Coins();
        Host.Run(.2f);
        Assert.Equal(1000, Money.MyMoney);
        Assert.Null(Spawned("chair"));
        Assert.Null(Spawned("formula"));
        Assert.Empty(Shots);
        // Without the video callback, an order never spawns its vehicle.
        Phone.Click_OrderLambo();
        Host.Run(2f);
        Assert.Null(Spawned("lambo"));
        // With no bank, buying must neither throw nor spawn anything.
        O.Destroy(Money.gameObject);
        Host.RunFrame(.02f);
        Phone.GetChair_Coins();
        Phone.GetFormulaCar_Coins();
        Assert.Null(Spawned("chair"));
    }

    [Fact]
    public void SelfieCameraFacesPlayerFlipsAndZooms()
    {
        Go();
        Camera cam = Game.player.selfieCam;
        PlayerController pc = Game.player.controller;
        // Opening turns the camera to face the player (yaw 180) and sets inverseDirection to -1.
        Phone.OpenSelfieCamera(true);
        Assert.True(cam.gameObject.activeSelf);
        Assert.True(Ui.selfieUi.activeSelf);
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.Equal(-1, pc.inverseDirection);
        // Field of view runs from 60 at slider 0 to 30 at slider 1, so 0.5 gives 45; each zoom
        // call plays one tick.
        Ui.camSLider.value = .5f;
        Phone.SetCamZoom();
        Assert.Equal(45, cam.fieldOfView);
        Ui.camSLider.value = 1;
        Phone.SetSelfieZoom();
        Assert.Equal(30, cam.fieldOfView);
        Assert.Equal(2, Shots.Count(x => x == Sound.tick));
        // Switching back resets yaw to 0, direction to 1, field of view to 60 and the slider to 0.
        Phone.SwitchCameraMode();
        Assert.Equal(0, cam.transform.localEulerAngles.y);
        Assert.Equal(1, pc.inverseDirection);
        Assert.Equal(60, cam.fieldOfView);
        Assert.Equal(0, Ui.camSLider.value);
        Phone.ToggleCameraDirection();
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.Equal(-1, pc.inverseDirection);
        Phone.OpenSelfieCamera(false);
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.False(cam.gameObject.activeSelf);
        Assert.False(Ui.selfieUi.activeSelf);
        // The photo booth opens in selfie orientation even after a switch to the rear view.
        Phone.SwitchCameraMode();
        Phone.Click_PhotoBooth(true);
        Assert.Equal(180, cam.transform.localEulerAngles.y);
        Assert.Equal(-1, pc.inverseDirection);
        Assert.True(cam.gameObject.activeSelf);
        Assert.True(Ui.selfieUi.activeSelf);
    }

    [Fact]
    public void CaptureSavesFlashesAndShares()
    {
        Go();
        string f = Application.persistentDataPath + "/Selfie.png";
        Phone.OpenSelfieCamera(true);
        Phone.ShowShareScreen(true);
        Assert.True(Phone.viewPic.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // While time scale is 0, the capture writes nothing, even after a second.
        Phone.CapturePhoto();
        Assert.False(Ui.selfieUi.activeSelf);
        Assert.True(Ui.logo.activeSelf);
        Host.Run(1);
        Assert.False(File.Exists(f));
        Phone.ToggleShareScreen(false);
        Assert.False(Phone.viewPic.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Once unpaused, the file, flash and shutter sound come within 0.06 s with the logo still
        // shown; 0.2 s later the selfie UI returns and the logo and flash are hidden.
        Host.Run(.06f);
        Assert.True(File.Exists(f));
        Assert.True(Ui.flash.activeSelf);
        Assert.Contains(Sound.shutter, Shots);
        Assert.True(Ui.logo.activeSelf);
        Host.Run(.2f);
        Assert.True(Ui.selfieUi.activeSelf);
        Assert.False(Ui.logo.activeSelf);
        Assert.False(Ui.flash.activeSelf);
        File.Delete(f);
        Phone.CaptureSelfie();
        Host.Run(.3f);
        Assert.True(File.Exists(f));
        Phone.ToggleShareScreen(true);
        Assert.Equal(0, Time.timeScale);
        Phone.ShowShareScreen(false);
        // Each share method sends one ShareImage call whose only argument is the saved file path.
        Phone.SharePhoto();
        Phone.ShareCapturedPhoto();
        Assert.Equal(new[] { "ShareImage", "ShareImage" }, Calls);
        Assert.All(AndroidJavaObject.calls, c => Assert.Equal(f, c.args.Single()));
    }

    [Fact]
    public void AppsShowAndHideAndShopOnlySounds()
    {
        Go();
        // The open and toggle handlers both show and hide the same panel; twelve calls give twelve
        // button sounds.
        foreach (var (o, t, a) in new (Action<bool>, Action<bool>, GameObject)[] {
            (Phone.Click_OpenCarApp, Phone.Click_ToggleCarApp, Phone.carApp),
            (Phone.Click_OpenCoinApp, Phone.Click_ToggleCoinApp, Phone.coinApp),
            (Phone.Click_OpenCheatsApp, Phone.Click_ToggleCheatsApp, Phone.cheatApp) })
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
        Assert.Equal(12, Shots.Count(x => x == Sound.DigiButton));
        // These four clicks each add one button sound and nothing else: no money, no Android call
        // and no opened URL.
        Phone.Click_BuyCash(1);
        Phone.Click_PurchaseCash(2);
        Phone.Click_RemoveAds();
        Phone.Click_OpenApp();
        Assert.Equal(16, Shots.Count(x => x == Sound.DigiButton));
        Assert.Equal(16, Shots.Count);
        Assert.Equal(100, Money.MyMoney);
        Assert.Empty(Calls);
        Assert.Empty(Application.openedURLs);
    }
}
