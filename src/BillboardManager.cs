using UnityEngine;

public class BillboardManager : MonoBehaviour
{
	public GameObject[] billboards;

	public int billboardDistance = 50;

	private void Start()
	{
		InvokeRepeating("FaceBillboards", 0f, 0.5f);
	}

	private void FaceBillboards()
	{
		GameObject[] array = billboards;
		foreach (GameObject gameObject in array)
		{
			if (Vector3.Distance(GameManager.Instance.player.transform.position, gameObject.transform.position) < (float)billboardDistance)
			{
				gameObject.transform.LookAt(GameManager.Instance.player.transform);
				// Only the yaw is kept, so boards within billboardDistance turn to face the player
				// but stay upright.
				gameObject.transform.eulerAngles = new Vector3(0f, gameObject.transform.eulerAngles.y, 0f);
			}
		}
	}
}
