using UnityEngine;

public class PlayerGaze : MonoBehaviour
{
	public float range = 10f;

	/// <summary>
	/// The object of the first collider straight ahead within range, else null.
	/// </summary>
	public GameObject GetObjectInView()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, range))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}
