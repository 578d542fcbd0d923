/*
 * Routes public UI handlers to the game's singletons: it shows and hides panels, checks typed
 * cheats, buys items from the bank balance, and drives the selfie camera and photo sharing.
 * Vehicle orders take two steps. First, an order method stores one of GameManager's order
 * delegates in currentOrder and asks the Android activity to run "carvideo". Later,
 * carvideo_CallBack or SpawnActualCar runs that delegate and schedules SpawnOrderedCar. Photo
 * capture is a timed chain built on Invoke (CapturePhoto, then TakePhotoNow, then ShowSelfieUI),
 * so it waits while ShowShareScreen holds the time scale at zero. Many public methods only forward
 * to another, so several names share one behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class IDude : MonoBehaviour
{
    /// <summary>
    /// Panels that Click_OpenCarApp, Click_OpenCoinApp and their toggle aliases show or hide; the
    /// method's bool goes straight to SetActive.
    /// </summary>
    public GameObject carApp, coinApp;
    public GameObject cheatApp;
    /// <summary>
    /// Panel shown while ShowShareScreen pauses the game and hidden when it resumes.
    /// </summary>
    public GameObject viewPic;
    /// <summary>
    /// Set in Awake from a ShareImage on this same GameObject; both capture and sharing go through
    /// it, so without that component they hit a null reference.
    /// </summary>
    ShareImage shareImg;

    /// <summary>
    /// Switches between camera modes, flips image
    /// </summary>
    public void SwitchCameraMode()
    {
        // The selfie camera's local Y angle is the mode flag: exactly 180 is one mode, and any
        // other value, including 0, is the other. Example: at 180 the camera turns to 0 and
        // inverseDirection becomes 1; at 0 it turns to 180 and inverseDirection becomes -1.
        float modeAngle = GameManager.Instance.player.selfieCam.transform.localEulerAngles.y;
        if (modeAngle == 180)
        {
            GameManager.Instance.player.controller.inverseDirection = 1;
            GameManager.Instance.player.selfieCam.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            GameManager.Instance.player.controller.inverseDirection = -1;
            GameManager.Instance.player.selfieCam.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        // Setting the view to 60 and the slider to 0 starts each mode unzoomed, matching
        // SetCamZoom, where slider 0 gives 60.
        GameManager.Instance.player.selfieCam.fieldOfView = 60;
        UIManager.Instance.camSLider.value = 0;
    }

    #region ChairShop

    /// <summary>
    /// Buys a chair
    /// </summary>
	private void Click_BuyChair()
    {
        // Spawns first, then charges; this method does no balance check itself, so its callers do
        // it.
        GameManager.Instance.SpawnChair();
        Bank.Instance.DeductMoney(399);
    }

    /// <summary>
    /// get a chair for free using coins
    /// </summary>
	public void GetChair_Coins()
    {
        // The balance must be strictly above the 399 price, so a balance of exactly 399 buys
        // nothing; the Bank.Instance test skips the purchase when no bank exists.
        if (Bank.Instance && Bank.Instance.MyMoney > 399)
        {
            AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
            Click_BuyChair();
        }
    }
    #endregion

    /// <summary>
    /// gets callback from button click, activates cheats
    /// </summary>
    public void ProcessEnteredCheat()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
        // Stays -1 unless some entry matches, which leads to the wrong-cheat message; an empty
        // cheat list also ends there.
        int cheatCode = -1;
        for (int i = 0; i < GameManager.Instance.cheatCodes.Length; i++)
        {
            // Both sides are lowered, so case is ignored: typed "ABC" matches a stored "abc". The
            // first matching entry wins, and its array index is the number passed to
            // ActivateCheat.
            if (UIManager.Instance.cheatInput.text.ToLower() == GameManager.Instance.cheatCodes[i].ToLower())
            {
                cheatCode = i;
                break;
            }
        }

        if (cheatCode > -1)
        {
            GameManager.Instance.ActivateCheat(cheatCode);
        }
        else
        {
            UIManager.Instance.ShowOtherMessage("Wrong Cheat!");
        }
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_RequestQuad()
    {
        // Stores the order to run after the video; carvideo_CallBack or SpawnActualCar invokes it,
        // so it must be set before either runs. Click_OrderQuad does exactly the same steps.
        GameManager.Instance.currentOrder = GameManager.Instance.OrderQuad;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        // Gets the current Android activity through Unity's UnityPlayer class and calls its
        // carvideo method; the using blocks release the Java references when the call returns.
        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderKart()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderKart;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// show share screen
    /// </summary>
    public void ShowShareScreen(bool _active)
    {
        viewPic.SetActive(_active);
        // A time scale of 0 also holds back the Invoke delays in this class and the
        // SpawnOrderedCar Invoke until the screen is closed with false, which sets the scale back
        // to 1.
        Time.timeScale = _active ? 0 : 1;
    }
    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderLambo()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderLambo;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Spawns previously paid for car
    /// </summary>
    public void SpawnActualCar()
    {
        // Runs the stored order delegate, then asks GameManager to call SpawnOrderedCar by name
        // 0.1 s later in scaled time, so the spawn follows the order step. If currentOrder was
        // never set, this call throws.
        GameManager.Instance.currentOrder();
        GameManager.Instance.Invoke("SpawnOrderedCar", 0.1f);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderRampy()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderRampy;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Shares the captured image to other apps
    /// </summary>
	public void SharePhoto()
    {
        shareImg.ShareScreenShot();
    }

    /// <summary>
    /// get free coins after watching ad
    /// </summary>
	public void coinvideo_CallBack()
    {
        // Adds 200 coins with no check, so each call pays out again.
        Bank.Instance.CollectMoney(200);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderQuad()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderQuad;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderDelorean()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderDelorean;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderSanchez()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderSanchez;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    private void Awake()
    {
        shareImg = GetComponent<ShareImage>();
    }

    /// <summary>
    /// Spawns previously paid for car
    /// </summary>
    public void carvideo_CallBack()
    {
        // Same steps as SpawnActualCar: the stored order runs, then SpawnOrderedCar follows 0.1 s
        // later.
        GameManager.Instance.currentOrder();
        GameManager.Instance.Invoke("SpawnOrderedCar", 0.1f);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_RequestSkateBoard()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderSkate;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Buys a chair with coins
    /// </summary>
	public void Click_BuyChairWithCoins()
    {
        // Same rule as GetChair_Coins: more than 399 is needed, and exactly 399 does nothing.
        if (Bank.Instance && Bank.Instance.MyMoney > 399)
        {
            AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
            Click_BuyChair();
        }
    }

    /// <summary>
    /// Buys a Formula car
    /// </summary>
	private void Click_BuyFormula()
    {
        // Spawns the formula car, then takes 1000; GetFormulaCar_Coins supplies the balance check.
        GameManager.Instance.SpawnFormula();
        Bank.Instance.DeductMoney(1000);
    }

    #region formula
    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_BuyDrifty()
    {
        // Here the activity call comes before currentOrder is set, the reverse of most order
        // methods; Click_OrderDrifty uses the same order of steps.
        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }

        GameManager.Instance.currentOrder = GameManager.Instance.OrderDrifty;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

	public void GetFormulaCar_Coins()
    {
        // The balance must be more than 1000, so a balance of exactly 1000 does nothing.
        if (Bank.Instance && Bank.Instance.MyMoney > 1000)
        {
            AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
            Click_BuyFormula();
        }
    }
    #endregion

    public void Click_OpenCoinApp(bool _active)
    {
        coinApp.SetActive(_active);
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderDrifty()
    {
        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }

        GameManager.Instance.currentOrder = GameManager.Instance.OrderDrifty;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    /// <summary>
    /// Zooms in or out the camera
    /// </summary>
	public void SetCamZoom()
    {
        // Maps the slider onto the view angle: value 0 gives 60, 0.5 gives 45 and 1 gives 30, so
        // larger values zoom in. The tick sound plays on every call.
        GameManager.Instance.player.selfieCam.fieldOfView = 60 - (30 * UIManager.Instance.camSLider.value);
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.tick);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderSkateBoard()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderSkate;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Captures screenshot after a slight delay
    /// </summary>
	public void CapturePhoto()
    {
        // Hides the selfie controls and shows the logo, so the screenshot taken 0.05 s later has
        // the logo and not the controls.
        UIManager.Instance.selfieUi.SetActive(false);
        UIManager.Instance.logo.SetActive(true);
        Invoke("TakePhotoNow", 0.05f);
    }

    /// <summary>
    /// Displays ads to gain coins
    /// </summary>
	public void Click_GetFreeCoins()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Asks the activity for "coinvideo" instead of "carvideo"; coinvideo_CallBack is
                // the method here that then adds 200 coins.
                AppLovinPlugin.Call("coinvideo");
            }
        }
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_RequestRampy()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderRampy;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// get free coins after watching ad
    /// </summary>
	public void Click_CollectCoins()
    {
        Bank.Instance.CollectMoney(200);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_RequestKart()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderKart;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Switches between first person and third person camera
    /// </summary>
	public void OpenSelfieCamera(bool _active)
    {
        // If the camera faces 0, SwitchCameraMode turns it to 180, sets inverseDirection to -1 and
        // resets zoom before selfie mode changes. This check runs for both true and false.
        if (GameManager.Instance.player.selfieCam.transform.localEulerAngles.y == 0)
        {
            SwitchCameraMode();
        }

        GameManager.Instance.player.EnableSelfieMode(_active);
        UIManager.Instance.EnableSelfieUI(_active);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_RequestCycle()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderCycle;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// activates selfie camera
    /// </summary>
	public void Click_PhotoBooth(bool _active)
    {
        // Same steps as OpenSelfieCamera.
        if (GameManager.Instance.player.selfieCam.transform.localEulerAngles.y == 0)
        {
            SwitchCameraMode();
        }

        GameManager.Instance.player.EnableSelfieMode(_active);
        UIManager.Instance.EnableSelfieUI(_active);
    }

    public void Click_OpenCarApp(bool _active)
    {
        carApp.SetActive(_active);
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    /// <summary>
    /// Captures screenshot
    /// </summary>
	void TakePhotoNow()
    {
        // The capture happens while the logo is shown; ShowSelfieUI brings the controls back and
        // hides the logo 0.1 s later. The flash and shutter sound start in this same call.
        shareImg.CaptureScreenShot();
        Invoke("ShowSelfieUI", 0.1f);
        UIManager.Instance.Flash();
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shutter);
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
	public void Click_OrderBuggati()
    {
        GameManager.Instance.currentOrder = GameManager.Instance.OrderBuggati;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass GoogleBuildPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject AppLovinPlugin = GoogleBuildPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AppLovinPlugin.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// show UI for selfies
    /// </summary>
    void ShowSelfieUI()
    {
        // Undoes the UI changes CapturePhoto made before the capture.
        UIManager.Instance.selfieUi.SetActive(true);
        UIManager.Instance.logo.SetActive(false);
    }

    /// <summary>
    /// Only plays the button sound.
    /// </summary>
    public void Click_OpenApp()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    /// <summary>
    /// Shares the captured image to other apps
    /// </summary>
    public void ShareCapturedPhoto()
    {
        SharePhoto();
    }

    /// <summary>
    /// Captures screenshot after a slight delay
    /// </summary>
    public void CaptureSelfie()
    {
        CapturePhoto();
    }

    /// <summary>
    /// Cash packs only play the button sound
    /// </summary>
    public void Click_BuyCash(int _pack)
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    public void Click_PurchaseCash(int _pack)
    {
        Click_BuyCash(_pack);
    }

    /// <summary>
    /// Only plays the button sound.
    /// </summary>
    public void Click_RemoveAds()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    public void Click_OpenCheatsApp(bool _active)
    {
        cheatApp.SetActive(_active);
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);
    }

    /// <summary>
    /// Alias of Click_OpenCheatsApp; the flag shows or hides the cheats panel.
    /// </summary>
    public void Click_ToggleCheatsApp(bool _active)
    {
        Click_OpenCheatsApp(_active);
    }

    public void Click_ToggleCoinApp(bool _active)
    {
        Click_OpenCoinApp(_active);
    }

    public void Click_ToggleCarApp(bool _active)
    {
        Click_OpenCarApp(_active);
    }

    /// <summary>
    /// Displays ads to gain coins
    /// </summary>
    public void Click_WatchCoinVideo()
    {
        Click_GetFreeCoins();
    }

    /// <summary>
    /// Shows a video ad to order the car
    /// </summary>
    public void Click_OrderCycle()
    {
        // Same steps as Click_RequestCycle: store OrderCycle, then start the car video.
        GameManager.Instance.currentOrder = GameManager.Instance.OrderCycle;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.DigiButton);

        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("carvideo");
            }
        }
    }

    /// <summary>
    /// Forwards to Click_OrderSanchez, so both names store the same order and start the same video;
    /// the three methods below do the same for their cars.
    /// </summary>
    public void Click_RequestSanchez()
    {
        Click_OrderSanchez();
    }

    public void Click_RequestLambo()
    {
        Click_OrderLambo();
    }

    public void Click_RequestDelorean()
    {
        Click_OrderDelorean();
    }

    public void Click_RequestBuggati()
    {
        Click_OrderBuggati();
    }

    /// <summary>
    /// Alias of ProcessEnteredCheat.
    /// </summary>
    public void CheckCheatCode()
    {
        ProcessEnteredCheat();
    }

    /// <summary>
    /// Alias of SetCamZoom.
    /// </summary>
    public void SetSelfieZoom()
    {
        SetCamZoom();
    }

    /// <summary>
    /// Alias of SwitchCameraMode.
    /// </summary>
    public void ToggleCameraDirection()
    {
        SwitchCameraMode();
    }

    /// <summary>
    /// Alias of GetFormulaCar_Coins, with the same more-than-1000 rule.
    /// </summary>
    public void GetFormula_Coins()
    {
        GetFormulaCar_Coins();
    }

    /// <summary>
    /// Alias of ShowShareScreen, so it also pauses or resumes time.
    /// </summary>
    public void ToggleShareScreen(bool _active)
    {
        ShowShareScreen(_active);
    }
}
