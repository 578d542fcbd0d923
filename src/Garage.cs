using UnityEngine;

public class Garage : MonoBehaviour
{
	public GameObject parkedCar;

	public void SaveParkedCar()
	{
		// Saved under the garage's name; "" when no car is parked.
		PlayerPrefs.SetString(name, parkedCar != null ? parkedCar.name : "");
	}
}
