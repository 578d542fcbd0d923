/*
 * Every 0.5 s, turns each billboard within billboardDistance toward the player. It then keeps only
 * the yaw, so the billboard stays upright.
 */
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
		foreach (GameObject billboard in billboards)
		{
			if (Vector3.Distance(GameManager.Instance.player.transform.position, billboard.transform.position) < billboardDistance)
			{
				billboard.transform.LookAt(GameManager.Instance.player.transform);
				billboard.transform.eulerAngles = new Vector3(0f, billboard.transform.eulerAngles.y, 0f);
			}
		}
	}
}
