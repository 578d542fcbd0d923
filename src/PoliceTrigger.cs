using UnityEngine;

/// <summary>
/// A trigger under a police officer: the officer punches while the player is inside it.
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
