/*
 * Tests the boot scene, the loader and the main menu. Each test boots through Program, advances
 * simulated time with Host, then checks menu objects, PlayerPrefs values saved under the
 * MyPlayerPrefs keys, quality and screen settings, and the bridge calls that
 * AndroidJavaObject.calls records in order. Menu() waits past the menu delay and then clears that
 * record, so Calls holds only what the test triggered. Settings live in the ProgressManager
 * singleton.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using K = MyPlayerPrefs;
using P = UnityEngine.PlayerPrefs;

public class MenuTests
{
    static string[] Calls => AndroidJavaObject.calls.Select(c => c.method).ToArray();
    static (int, int) Res => (Screen.width, Screen.height);
    static ProgressManager Progress => ProgressManager.Instance;

    static MenuUI Menu()
    {
        Program.Boot();
        Host.Run(1.5f);
        AndroidJavaObject.calls.Clear();
        return Program.menu;
    }

    [Fact]
    public void BootKeptAndMenuLoadsAfterDelay()
    {
        Program.Boot();
        var b = GameObject.Find("Boot");
        // The menu is absent at 0.9 s and present at 1.1 s, and the Boot object survives that load
        // as the same instance.
        Host.Run(0.9f);
        Assert.Null(GameObject.Find("MenuUI"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("MenuUI"));
        Assert.True(b && GameObject.Find("Boot") == b);
    }

    [Fact]
    public void LoaderFadesInLoadsOnceAndFadesOut()
    {
        Program.Boot();
        Random.InitState(4);
        Host.Run(1.5f);
        var m = Program.menu;
        var l = Loader.Instance;
        var ui = l.GetComponentInChildren<CanvasGroup>();
        var s = l.GetComponent<AudioSource>();
        Assert.Single(l.backgrounds, t => t.gameObject.activeSelf);
        Assert.Single(l.dudes, t => t.gameObject.activeSelf);
        Assert.Equal((0f, 0f, false), (ui.alpha, s.volume, s.isPlaying));
        // The second call comes while the first is running and must be ignored: at 1.9 s the old
        // menu still exists and no GameManager appears, and by 2.1 s a new menu has replaced the
        // old one.
        l.StartLoading(1, 2);
        l.StartLoading(2, 0);
        Host.Run(1.9f);
        Assert.True(l.IsLoading && s.isPlaying && m && s.volume > 0.8f);
        Assert.Equal(1f, ui.alpha);
        Assert.Null(GameObject.Find("GameManager"));
        Host.Run(0.2f);
        Assert.False(m);
        Assert.True(Program.menu && !l.IsLoading);
        // One second later the canvas and volume have faded back to 0, and exactly one background
        // and one dude are shown.
        Host.Run(1f);
        Assert.Equal((0f, 0f), (ui.alpha, s.volume));
        Assert.Single(l.backgrounds, t => t.gameObject.activeSelf);
        Assert.Single(l.dudes, t => t.gameObject.activeSelf);
    }

    [Fact]
    public void MenuStartAppliesSavedSettings()
    {
        Program.Boot();
        // The saved values and a time scale of 0.5 are set before the menu starts at 1.5 s; the
        // menu must reset the time scale to 1.
        P.SetInt(K.Quality, 1);
        P.SetInt(K.Resolution, 1);
        P.SetFloat(K.Sensitivity, 20f);
        P.SetInt(K.Shadow, 1);
        P.SetInt(K.FPS, 1);
        P.SetInt(K.SMK, 0);
        Time.timeScale = 0.5f;
        Host.Run(3f);
        var m = Program.menu;
        Assert.Single(m.backs, g => g.activeSelf);
        Assert.Single(m.peeps, g => g.activeSelf);
        // Quality 1 maps to quality level 6 and a draw distance multiplier of 0.5; resolution 1
        // gives 1170 by 540, half of the 2340 by 1080 maximum.
        Assert.Equal((6, 0.5f, ShadowQuality.HardOnly), (QualitySettings.GetQualityLevel(), Progress.drawDistanceMultiplyer, QualitySettings.shadows));
        Assert.True(Progress.shadowStatus && m.shadowTGL.isOn && m.fpsToggle.isOn && !m.SMKToggle.isOn && Progress.ShowFps && !Progress.SMKs);
        Assert.Equal((1170, 540), Res);
        Assert.Equal((20f, 20f, 1f, 1f), (Progress.sensitivity, m.senSlider.value, m.ResSlider.value, Time.timeScale));
        Assert.Equal(new[] { "ShowBanner" }, AndroidJavaObject.calls.Select(c => c.method));
    }

    [Fact]
    public void MemoryTiersPickDefaults()
    {
        int mem = SystemInfo.systemMemorySize;
        // The memory size is static and shared by all tests, so the finally block restores it even
        // when an assertion fails.
        try
        {
            // 2099 MB gives quality 1, 2100 gives 2, and 4200 and 63000 give 3; only 63000 turns
            // shadows on. Every tier defaults to 1755 by 810, sensitivity 12.5, slow-motion kills
            // on and the FPS counter off.
            foreach (var (mb, q, sh) in new[] { (2099, 1, false), (2100, 2, false), (4200, 3, false), (63000, 3, true) })
            {
                SystemInfo.systemMemorySize = mb;
                var m = Menu();
                Assert.Equal((q, sh, sh), (Progress.qualityLevel, m.shadowTGL.isOn, QualitySettings.shadows == ShadowQuality.HardOnly));
                Assert.Equal((1755, 810, 12.5f), (Screen.width, Screen.height, Progress.sensitivity));
                Assert.True(m.SMKToggle.isOn && !m.fpsToggle.isOn && Progress.SMKs && !Progress.ShowFps);
            }
        }
        finally { SystemInfo.systemMemorySize = mem; }
    }

    [Fact]
    public void SettingsSaveAndApply()
    {
        var m = Menu();
        // Each tuple holds the quality index, its draw distance multiplier and the selector's x;
        // index a sets quality level a + 5 and is saved, so index 0 gives level 5 with multiplier
        // 0.
        foreach (var (a, dm, x) in new[] { (1, .5f, -187f), (2, 1f, 12f), (3, 3f, 208f), (0, 0f, 0f) })
        {
            m.SetQuality(a);
            Assert.Equal((a + 5, dm, a, a), (QualitySettings.GetQualityLevel(), Progress.drawDistanceMultiplyer, Progress.qualityLevel, P.GetInt(K.Quality)));
            Assert.Equal(new Vector3(x, -68, 0), m.qualitySelecter.anchoredPosition3D);
        }
        foreach (bool on in new[] { true, false })
        {
            m.shadowTGL.isOn = m.fpsToggle.isOn = on;
            m.SMKToggle.isOn = !on;
            m.SetShadows();
            m.SetFPS();
            m.SetSlowMoKills();
            var q = on ? ShadowQuality.HardOnly : ShadowQuality.Disable;
            Assert.Equal(q, QualitySettings.shadows);
            // Forcing all shadows and then changing quality checks that the shadow toggle is
            // applied again; toggles are saved as 1 for on and 0 for off.
            QualitySettings.shadows = ShadowQuality.All;
            m.SetQuality(2);
            Assert.Equal(q, QualitySettings.shadows);
            Assert.Equal((on, on, !on), (Progress.shadowStatus, Progress.ShowFps, Progress.SMKs));
            int i = on ? 1 : 0;
            Assert.Equal((i, i, 1 - i), (P.GetInt(K.Shadow), P.GetInt(K.FPS), P.GetInt(K.SMK)));
        }
        m.ApplySensitivity(30f);
        Assert.Equal((30f, 30f), (Progress.sensitivity, P.GetFloat(K.Sensitivity)));
    }

    [Fact]
    public void ResolutionStepsAndCap()
    {
        var m = Menu();
        Assert.Equal(new Vector2(2340, 1080), Progress.maxRes);
        // Each step sets the height to 540, 810 or 1080 and takes the width from the maximum's
        // aspect: for 2560 by 1440, step 1 gives 540 × 2560 / 1440 = 960, and step 0 tops out at
        // 1920 by 1080.
        foreach (var (w, h, a, r) in new[] { (2340, 1080, 1, (1170, 540)), (2340, 1080, 2, (1755, 810)), (2340, 1080, 3, (2340, 1080)), (2560, 1440, 1, (960, 540)), (2560, 1440, 2, (1440, 810)), (2560, 1440, 0, (1920, 1080)) })
        {
            Progress.maxRes = new Vector2(w, h);
            m.ApplyResolution(a);
            Assert.Equal(r, Res);
            Assert.Equal(a, P.GetInt(K.Resolution));
        }
    }

    [Fact]
    public void ShowSettingsClosingAppliesSliders()
    {
        var m = Menu();
        var an = m.GetComponent<Animator>();
        m.ShowSettings(true);
        Assert.True(an.GetBool("ShowSettings"));
        // Opening settings makes no bridge call; closing applies both sliders (resolution 1 gives
        // 1170 by 540 and is saved) and then records ShowAD2.
        Assert.Empty(Calls);
        m.ResSlider.value = 1;
        m.senSlider.value = 30;
        m.ShowSettings(false);
        Assert.False(an.GetBool("ShowSettings"));
        Assert.Equal((1170, 540), Res);
        Assert.Equal((30f, 1), (Progress.sensitivity, P.GetInt(K.Resolution)));
        Assert.Equal(new[] { "ShowAD2" }, Calls);
    }

    [Fact]
    public void PlayLoadsGameAndMenuIgnoresCallsMeanwhile()
    {
        var m = Menu();
        var an = m.GetComponent<Animator>();
        // During loading, the settings calls and Exit have no effect: the animator flag stays off,
        // sensitivity stays at the default 12.5 and only one ShowAD2 is recorded; the GameManager
        // appears between 0.9 and 1.2 s.
        m.Play();
        Assert.True(Loader.Instance.IsLoading);
        m.ShowSettings(true);
        m.senSlider.value = 40;
        m.ShowSettings(false);
        m.Exit();
        Assert.False(an.GetBool("ShowSettings"));
        Assert.Equal(12.5f, Progress.sensitivity);
        Assert.Equal(new[] { "ShowAD2" }, Calls);
        Host.Run(0.9f);
        Assert.Null(GameObject.Find("GameManager"));
        Host.Run(0.3f);
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.False(Loader.Instance.IsLoading);
    }

    [Fact]
    public void MenuButtons()
    {
        var m = Menu();
        m.OpenCharSelectionMenu();
        Host.Run(0.1f);
        Assert.True(m.CharacterScreen.activeSelf);
        // The key is read on the next frame, and Escape closes the character screen.
        Input.keysDown.Add(KeyCode.Escape);
        Host.RunFrame(0.02f);
        Assert.False(m.CharacterScreen.activeSelf);
        m.Exit();
        m.Pro();
        m.OpenInstagram();
        m.OpenTwitter();
        m.OpenYT();
        // Together, Exit, Pro and the three social buttons record these three bridge calls, and
        // the social buttons open their sites in this order.
        Assert.Equal(new[] { "ShowAD", "U3DToAndroidExit", "OpenP" }, Calls);
        Assert.Matches("^https://instagram.com/.* https://twitter.com/.* https://www.youtube.com/", string.Join(" ", Application.openedURLs));
    }

    [Fact]
    public void LookTurnsByTouchAndClampsPitch()
    {
        Program.EnterGame();
        Look k = Program.look;
        // The camera's parent carries yaw as its world y angle, and the camera carries pitch as
        // its local x angle.
        Transform c = k.transform, b = c.parent;
        Assert.Equal(12.5f, k.sensitivity);
        void Drag(float x, float dx, float dy, TouchPhase ph = TouchPhase.Moved)
        {
            for (int i = 0; i < 10; i++)
            {
                Input.touches = new[] { new Touch { position = new Vector2(x, 500), deltaPosition = new Vector2(dx, dy), phase = ph } };
                Host.RunFrame(0.02f);
            }
            Host.Run(2f);
        }
        // A drag at x 500 and a touch held in Began both leave yaw and pitch at 0.
        Drag(500, 50, 50);
        Drag(1000, 50, 50, TouchPhase.Began);
        Assert.Equal((0f, 0f), (b.eulerAngles.y, c.localEulerAngles.x));
        // Ten frames with dx 8 turn the yaw to 20 degrees; a large downward dy stops the pitch at
        // 70.
        Drag(1000, 8, -1000);
        Assert.Equal(20f, b.eulerAngles.y, 1);
        Assert.Equal(70f, c.localEulerAngles.x, 1);
        // A short recoil of 5, then its release, leaves the pitch at 45.
        k.SetRecoil(5);
        Host.Run(0.1f);
        k.SetRecoil(0);
        Host.Run(2f);
        Assert.Equal(45f, c.localEulerAngles.x, 1);
        // A large upward drag stops at the other limit, which reads back as 290: -70 wrapped into
        // 0 to 360.
        Drag(1000, 0, 1000);
        Assert.Equal(290f, c.localEulerAngles.x, 1);
        k.SetYaw(90);
        Host.Run(2f);
        Assert.Equal(90f, b.eulerAngles.y, 1);
        k.sensitivity = 50;
        k.ResetSensitivity();
        Assert.Equal(12.5f, k.sensitivity);
    }
}
