using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Keeps the player's settings, the saved preferences and the menu controls in step. Ads, banner
/// and exit go through the Android activity.
/// </summary>
public class MenuUI : MonoBehaviour
{
    public Toggle shadowTGL,fpsToggle,SMKToggle;
    public Slider ResSlider,senSlider;
    public RectTransform qualitySelecter;
    public GameObject[] backs,peeps;
    public GameObject CharacterScreen;
    Animator ds;
    private void Awake()
    {
        ds = GetComponent<Animator>();
    }
    public void ShowSettings(bool a)
    {
        if (!Loader.Instance.IsLoading)
        {
            // Settings can't be opened or closed while a load is in progress.
            ds.SetBool("ShowSettings",a);
            // Closing the panel is when the slider values are applied and saved.
            if (!a)
            {
                using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (var jc2 = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jc2.Call("ShowAD2");
                    }
                }
                ApplyResolution((int)ResSlider.value);
                ApplySensitivity(senSlider.value);
            }
        }
    }
    public void SetQuality(int a)
    {
        // Menu level a (1..3) maps to Unity quality level a+5 (6..8). Any other value keeps dm and
        // selectorPos at 0.
        QualitySettings.SetQualityLevel(a+5);
        float selectorPos=0, dm=0;
        if(a==1)
        {
            dm = 0.5f;
            selectorPos = -187;
        }
        else if(a==2)
        {
            dm = 1;
            selectorPos = 12;
        }
        else if(a==3)
        {
            dm = 3;
            selectorPos = 208;
        }
        qualitySelecter.anchoredPosition3D = new Vector3(selectorPos, -68, 0);
        ProgressManager.Instance.drawDistanceMultiplyer=dm;
        ProgressManager.Instance.qualityLevel=a;
        PlayerPrefs.SetInt(MyPlayerPrefs.Quality, a);
        // Changing the quality level replaces the shadow setting with that level's own, so the
        // saved shadow choice is applied again here.
        if(PlayerPrefs.GetInt(MyPlayerPrefs.Shadow, 1)==0)
        {
            QualitySettings.shadows=ShadowQuality.Disable;
        }
        else
        {
            QualitySettings.shadows=ShadowQuality.HardOnly;
        }
    }

    public void ApplyResolution(int a)
    {
        Vector2 res=ProgressManager.Instance.maxRes;
        // Screens taller than 1080 are capped to 1920x1080.
        if(res.y>1080)
        {
            res.x=1920;
            res.y=1080;
        }
        // 1 gives half size and 2 gives three quarters. Any other value keeps the full size. For a
        // 1920x1080 screen, 1 gives 960x540 and 2 gives 1440x810.
        if(a==1)
        {
            res/=2;
        }
        else if(a==2)
        {
            res/=4;
            res*=3;
        }
        // The float size is truncated to whole pixels.
        Screen.SetResolution((int)res.x,(int)res.y,true);
        PlayerPrefs.SetInt(MyPlayerPrefs.Resolution, a);
    }

    public void ApplySensitivity(float a)
    {
        ProgressManager.Instance.sensitivity=a;
        PlayerPrefs.SetFloat(MyPlayerPrefs.Sensitivity, a);
    }

    private void SetShadow(bool a)
    {
        if(a)
        {
            QualitySettings.shadows=ShadowQuality.HardOnly;
            PlayerPrefs.SetInt(MyPlayerPrefs.Shadow, 1);
        }
        else
        {
            QualitySettings.shadows=ShadowQuality.Disable;
            PlayerPrefs.SetInt(MyPlayerPrefs.Shadow, 0);
        }
        ProgressManager.Instance.shadowStatus=a;
    }

    public void SetShadows()
    {
        SetShadow(shadowTGL.isOn);
    }

    private void SetFps(bool a)
    {
        if(a)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.FPS, 1);
        }
        else
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.FPS, 0);
        }
        ProgressManager.Instance.ShowFps=a;
    }

    private void Update()
    {
        // Escape is the Android back button. It only closes the character screen.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(CharacterScreen.activeInHierarchy)
            {
                CharacterScreen.SetActive(false);
            }
        }
    }

    public void SetFPS()
    {
        SetFps(fpsToggle.isOn);
    }

    private void SetSMK(bool a)
    {
        if(a)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.SMK, 1);
        }
        else
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.SMK, 0);
        }
        ProgressManager.Instance.SMKs=a;
    }

    public void SetSlowMoKills()
    {
        SetSMK(SMKToggle.isOn);
    }

    public void Pro()
    {
        using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jc2=jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jc2.Call("OpenP");
            }
        }
    }

    public void OpenCharSelectionMenu()
    {
        // Do ads
        using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jc2=jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jc2.Call("ShowAD");
            }
        }
        CharacterScreen.SetActive(true);
    }

    public void Play()
    {
        using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jc2=jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jc2.Call("ShowAD2");
            }
        }
        ProgressManager.Instance.LoadGameScene();
    }

    public void Exit()
    {
        if (!Loader.Instance.IsLoading)
        {
            using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var jc2 = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jc2.Call("U3DToAndroidExit");
                }
            }
        }
    }

    void Menu()
    {
        int def=1, shadDef=0;
        // Size in megabytes. These tiers only pick defaults used when no choice has been saved
        // yet.
        int mem=SystemInfo.systemMemorySize;

        if(mem<2100)
        {
            def=1;
            shadDef=0;
        }
        else if(mem<4200)
        {
            def=2;
            shadDef=0;
        }
        else if(mem<6300)
        {
            def=3;
            shadDef=0;
        }
        else
        {
            def=3;
            shadDef=1;
        }
        int quality=PlayerPrefs.GetInt(MyPlayerPrefs.Quality, def);
        int res=PlayerPrefs.GetInt(MyPlayerPrefs.Resolution, 2);
        float sens=PlayerPrefs.GetFloat(MyPlayerPrefs.Sensitivity, 12.5f);
        int shadow=PlayerPrefs.GetInt(MyPlayerPrefs.Shadow, shadDef);
        int fps=PlayerPrefs.GetInt(MyPlayerPrefs.FPS, 0);
        int smk=PlayerPrefs.GetInt(MyPlayerPrefs.SMK, 1);
        // SetQuality must come before SetShadow, because it resets the shadows. SetShadow then
        // applies the loaded value.
        SetQuality(quality);
        SetShadow(shadow==1);
        ApplyResolution(res);
        ApplySensitivity(sens);
        shadowTGL.isOn=shadow==1;
        fpsToggle.isOn = fps==1;
        SMKToggle.isOn=smk==1;
        ResSlider.value=res;
        senSlider.value=sens;
    }

    void Start()
    {
        // Random.Range with ints excludes the upper bound, so any element can be picked. An empty
        // array throws.
        backs[UnityEngine.Random.Range(0,backs.Length)].SetActive(true);
        peeps[UnityEngine.Random.Range(0,peeps.Length)].SetActive(true);
        Menu();
        // Time runs at normal speed again in the menu.
        Time.timeScale=1;
        // This lets ShowSettings and Exit respond again.
        Loader.Instance.IsLoading=false;
        using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jc2=jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jc2.Call("ShowBanner");
            }
        }
    }

    public void OpenInstagram()
    {
        Application.OpenURL("https://instagram.com/example_gamedev");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/example_gamedev");
    }

    public void OpenYT()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }
}
