/// <summary>
/// The PlayerPrefs keys.
/// </summary>
public static class MyPlayerPrefs
{
	/// <summary>
	/// Shooter.Awake reads the saved grenade count under this key, and keeps its own default when
	/// the key is absent.
	/// </summary>
	public const string grenades = "grenades";

	public const string Quality = "Quality";

	public const string Shadow = "Shadow";

	public const string Resolution = "Resolution";

	public const string Sensitivity = "Sensitivity";

	public const string FPS = "FPS";

	public const string SMK = "SMK";
}
