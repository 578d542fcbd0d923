using UnityEngine;

public class Shooter : MonoBehaviour
{
	public Weapon CurrentGun;

	public int totalGrenades;

	private void Awake()
	{
		// Inventory.SaveAmmo saves them under the same key.
		totalGrenades = PlayerPrefs.GetInt(MyPlayerPrefs.grenades, totalGrenades);
	}
}
