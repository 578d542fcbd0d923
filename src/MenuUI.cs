/*
 * Drives the main menu. On Start it shows one random background and one random character, then
 * Menu reads the saved settings from PlayerPrefs, falling back to defaults chosen from system
 * memory. Menu applies those settings to Unity quality, shadows, screen resolution and
 * ProgressManager.Instance, and copies them onto the toggles and sliders. Later, each UI callback
 * changes one setting and writes both PlayerPrefs and ProgressManager, so the two stay in step.
 * Several actions also call Java methods on the current Android activity.
 * Loader.Instance.IsLoading blocks closing settings and exiting while a load runs, and Start
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuUI : MonoBehaviour
{
    public Toggle shadowTGL,fpsToggle,SMKToggle;
    public Slider ResSlider,senSlider;
    public RectTransform qualitySelecter;
    public GameObject[] backs,peeps;
    public GameObject CharacterScreen;
    /// <summary>
    /// Cached in Awake and used by ShowSettings, so an Animator is expected on the same GameObject.
    /// </summary>
    Animator animator;
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }
    public void ShowSettings(bool show)
    {
        if (!Loader.Instance.IsLoading)
        {
            animator.SetBool("ShowSettings",show);
            // Slider values are read and applied when the panel closes, and the float resolution
            // value is truncated to an int.
            if (!show)
            {
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        activity.Call("ShowAD2");
                    }
                }
                ApplyResolution((int)ResSlider.value);
                ApplySensitivity(senSlider.value);
            }
        }
    }
    public void SetQuality(int level)
    {
        // Menu level 1..3 maps to Unity quality level 6..8 (level+5). Any other value keeps
        // drawDistance and selectorPos at 0.
        QualitySettings.SetQualityLevel(level+5);
        float selectorPos=0, drawDistance=0;
        if(level==1)
        {
            drawDistance = 0.5f;
            selectorPos = -187;
        }
        else if(level==2)
        {
            drawDistance = 1;
            selectorPos = 12;
        }
        else if(level==3)
        {
            drawDistance = 3;
            selectorPos = 208;
        }
        // For example, level 2 puts the selector at x=12 and sets the draw distance multiplier to
        // 1.
        qualitySelecter.anchoredPosition3D = new Vector3(selectorPos, -68, 0);
        ProgressManager.Instance.drawDistanceMultiplyer=drawDistance;
        ProgressManager.Instance.qualityLevel=level;
        PlayerPrefs.SetInt(MyPlayerPrefs.Quality, level);
        // Changing the quality level applies that level's own shadow setting, so the saved shadow
        // choice is applied again here. If no choice is saved, the default of 1 turns shadows on.
        if(PlayerPrefs.GetInt(MyPlayerPrefs.Shadow, 1)==0)
        {
            QualitySettings.shadows=ShadowQuality.Disable;
        }
        else
        {
            QualitySettings.shadows=ShadowQuality.HardOnly;
        }
    }

    public void ApplyResolution(int size)
    {
        // Starts from the stored maximum and caps it to 1920x1080 whenever the height is over
        // 1080, whatever the aspect ratio.
        Vector2 res=ProgressManager.Instance.maxRes;
        if(res.y>1080)
        {
            res.x=1920;
            res.y=1080;
        }
        // Size 1 halves the resolution, size 2 gives three quarters, and any other value keeps
        // full size. For example, 1920x1080 at size 2 becomes 480*3 by 270*3, which is 1440x810.
        if(size==1)
        {
            res/=2;
        }
        else if(size==2)
        {
            res/=4;
            res*=3;
        }
        Screen.SetResolution((int)res.x,(int)res.y,true);
        PlayerPrefs.SetInt(MyPlayerPrefs.Resolution, size);
    }

    public void ApplySensitivity(float sensitivity)
    {
        ProgressManager.Instance.sensitivity=sensitivity;
        PlayerPrefs.SetFloat(MyPlayerPrefs.Sensitivity, sensitivity);
    }

    /// <summary>
    /// SetQuality reads the pref written here, so both methods agree on the shadow state.
    /// </summary>
    private void SetShadow(bool on)
    {
        if(on)
        {
            QualitySettings.shadows=ShadowQuality.HardOnly;
            PlayerPrefs.SetInt(MyPlayerPrefs.Shadow, 1);
        }
        else
        {
            QualitySettings.shadows=ShadowQuality.Disable;
            PlayerPrefs.SetInt(MyPlayerPrefs.Shadow, 0);
        }
        ProgressManager.Instance.shadowStatus=on;
    }

    public void SetShadows()
    {
        SetShadow(shadowTGL.isOn);
    }

    private void SetFps(bool on)
    {
        if(on)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.FPS, 1);
        }
        else
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.FPS, 0);
        }
        ProgressManager.Instance.ShowFps=on;
    }

    private void Update()
    {
        // Escape only closes the character screen; when that screen is hidden, the key does
        // nothing in this class.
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

    private void SetSMK(bool on)
    {
        if(on)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.SMK, 1);
        }
        else
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.SMK, 0);
        }
        ProgressManager.Instance.SMKs=on;
    }

    public void SetSlowMoKills()
    {
        SetSMK(SMKToggle.isOn);
    }

    public void Pro()
    {
        using (var unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("OpenP");
            }
        }
    }

    public void OpenCharSelectionMenu()
    {
        // Do ads
        using (var unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowAD");
            }
        }
        CharacterScreen.SetActive(true);
    }

    public void Play()
    {
        using (var unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowAD2");
            }
        }
        // The Java call is made before the scene load is started.
        ProgressManager.Instance.LoadGameScene();
    }

    public void Exit()
    {
        if (!Loader.Instance.IsLoading)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("U3DToAndroidExit");
                }
            }
        }
    }

    void Menu()
    {
        // The memory tiers are in MB and pick defaults that are used only when no pref is saved.
        // Under 2100 gives quality 1, under 4200 gives quality 2, under 6300 gives quality 3, and
        // 6300 or more gives quality 3 with shadows on. For example, 3000 MB gives quality 2 with
        // shadows off.
        int def=1, shadDef=0;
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
        // SetShadow must run after SetQuality. On a first launch SetQuality turns shadows on by
        // its own default, and SetShadow then applies and saves the memory-based default.
        SetQuality(quality);
        SetShadow(shadow==1);
        ApplyResolution(res);
        ApplySensitivity(sens);
        // The controls are set after the settings are applied, so they show the values now in
        // effect.
        shadowTGL.isOn=shadow==1;
        fpsToggle.isOn = fps==1;
        SMKToggle.isOn=smk==1;
        ResSlider.value=res;
        senSlider.value=sens;
    }

    void Start()
    {
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
        // Length-1. Each array needs at least one element.
        backs[UnityEngine.Random.Range(0,backs.Length)].SetActive(true);
        peeps[UnityEngine.Random.Range(0,peeps.Length)].SetActive(true);
        Menu();
        Time.timeScale=1;
        // Clears the loading flag so ShowSettings and Exit respond again.
        Loader.Instance.IsLoading=false;
        using (var unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowBanner");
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
