// Stand-in for the vehicle-physics asset-store package's HoverWheel: WheelCheckGroup sets getContact on it.
using UnityEngine;

public class HoverWheel : MonoBehaviour
{
	public bool getContact;
}
