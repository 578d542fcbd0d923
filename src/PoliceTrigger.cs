using UnityEngine;

/// <summary>
/// A trigger under each person: police and fighters punch while the player is inside it; a walker
/// the player enters tumbles.
/// </summary>
public class PoliceTrigger : MonoBehaviour
{
	private ManAI person;

	private void Awake()
	{
		person = transform.parent.GetComponent<ManAI>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			person.StartHitting();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			person.StopHitting();
		}
	}
}
