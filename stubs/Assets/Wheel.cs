// Stand-in for the vehicle-physics asset-store package's Wheel: WheelCheckGroup sets getContact on it.
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public bool getContact;
}
