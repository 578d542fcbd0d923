using UnityEngine;

//<summary>
// Represents the force provided by some part of the drivetrain on
// a particular frame. This class is used for the drive force output and
// feedback loops on a cyclical drivetrain calculation.
//<summary>
[AddComponentMenu("RVP/C#/Drivetrain/Drive Force", 3)]
public class DriveForce : MonoBehaviour
{
    /// <summary>
    /// Per-frame values, never saved or shown in the Inspector; active keeps its initial true.
    /// </summary>
    [System.NonSerialized] public float rpm;
    [System.NonSerialized] public float torque;
    [System.NonSerialized] public AnimationCurve curve;
    [System.NonSerialized] public float feedbackRPM;
    [System.NonSerialized] public bool active = true;

	//<summary>
	// Copies another drive force to this one. If a torque multiplier
	// is supplied, the torque of the other drive force is multiplied before
	// being copied.
	//<summary>
	public void SetDrive(DriveForce other, float torqueFactor)
	{
		// curve is shared by reference; feedbackRPM and active stay unchanged.
		rpm = other.rpm;
		torque = other.torque * torqueFactor;
		curve = other.curve;
	}
	
	//<summary>
	 // Copies another drive force to this one.
	//<summary>
	public void SetDrive(DriveForce other)
	{
		rpm = other.rpm;
		torque = other.torque;
		curve = other.curve;
	}
}
