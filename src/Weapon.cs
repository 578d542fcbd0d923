using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
	public WeaponType type;

	public int ammo;

	public int loadedBullets;

	public int magSize = 30;

	/// <summary>
	/// Rounds that one shop purchase adds.
	/// </summary>
	public int shopAmmo = 30;

	public bool IsLocked = true;

	/// <summary>
	/// Shown while a grenade is in hand.
	/// </summary>
	public GameObject fakeGrenade;

	public Text bulletCounter;

	public void LoadMagazine()
	{
		int rounds = Mathf.Min(magSize - loadedBullets, ammo);
		loadedBullets += rounds;
		ammo -= rounds;
	}

	public void UpdateBulletCounter()
	{
		bulletCounter.text = loadedBullets + "/" + ammo;
	}
}
