using UnityEngine;

/// <summary>
/// Lives on the boot object beside DDOL and Loader, so the settings survive scene loads.
/// </summary>
public class ProgressManager : MonoBehaviour
{
	public static ProgressManager Instance;

	public float sensitivity = 12.5f;

	public float drawDistanceMultiplyer = 1f;

	public int qualityLevel;

	public bool shadowStatus;

	public bool ShowFps;

	public bool SMKs;

	/// <summary>
	/// The screen's own size, taken before any resolution is applied.
	/// </summary>
	public Vector2 maxRes;

	private void Awake()
	{
		Instance = this;
		maxRes = new Vector2(Screen.width, Screen.height);
	}

	public void LoadGameScene()
	{
		// Scene 0 boots, 1 is the menu, 2 the game.
		Loader.Instance.StartLoading(2, 1);
	}

	public void ReportGunPurchase(string gunName)
	{
		Social.ReportProgress(gunName, 100.0, success => { });
	}
}
