using UnityEngine;

/// <summary>
/// Drives an AI car from car target to car target. Disabled, the car is the player's to drive.
/// </summary>
public class FollowAI : MonoBehaviour
{
	public int index;

	public float speed = 10f;

	private void Update()
	{
		Transform target = AIManager.Instance.GetNextCarTarget(index);
		transform.LookAt(target);
		GetComponent<Rigidbody>().velocity = transform.forward * speed;
		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target.position) < 1f)
		{
			index = (index + 1) % AIManager.Instance.carTargets.Length;
		}
	}
}
