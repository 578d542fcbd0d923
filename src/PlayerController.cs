using UnityEngine;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// 1, or -1 while the selfie camera faces the player (IDude.SwitchCameraMode).
	/// </summary>
	public int inverseDirection = 1;
}
