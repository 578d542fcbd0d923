using UnityEngine;

/// <summary>
/// A gun in the shop; its name is the object's name. Inventory removes the BoxCollider beside it
/// once it is bought.
/// </summary>
public class GunId : MonoBehaviour
{
	public int price;

	public bool bought;
}
