/// <summary>
/// Serializable for Inventory's BinaryFormatter save. SaveData grows boughtGuns but writes ammo[i]
/// for every gun, so both start at a length that covers the shop.
/// </summary>
[System.Serializable]
public class GunSave
{
	public bool[] boughtGuns = new bool[10];

	public int[] ammo = new int[10];
}
