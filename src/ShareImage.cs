using UnityEngine;

public class ShareImage : MonoBehaviour
{
	private string ScreenShotPath
	{
		get { return Application.persistentDataPath + "/Selfie.png"; }
	}

	public void CaptureScreenShot()
	{
		// On a phone the file name is taken under persistentDataPath, which is ScreenShotPath.
		ScreenCapture.CaptureScreenshot("Selfie.png");
	}

	/// <summary>
	/// Asks the Android activity to share the captured file.
	/// </summary>
	public void ShareScreenShot()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("ShareImage", ScreenShotPath);
			}
		}
	}
}
