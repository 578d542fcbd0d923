/// <summary>
/// Serializable for Inventory's BinaryFormatter save; SaveProperty grows the array to the dealers.
/// </summary>
[System.Serializable]
public class Property
{
	public bool[] RealEstate = new bool[0];
}
