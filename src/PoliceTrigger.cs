using UnityEngine;

/// <summary>
/// A trigger under each person: police and fighters punch while the player is inside it; a walker
/// the player enters tumbles.
/// </summary>
public class PoliceTrigger : MonoBehaviour
{
	private ManAI police;

	private void Awake()
	{
		police = transform.parent.GetComponent<ManAI>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			police.StartHitting();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			police.StopHitting();
		}
	}
}
