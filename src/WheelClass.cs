/*
 * Holds the inspector settings for one wheel: whether it is driven or steered, its visible mesh
 * and its physics collider, plus a skid-mark offset.
 */
using UnityEngine;

[System.Serializable]
public class WheelClass{

	[Tooltip("If this variable is true, this wheel will receive engine torque.")]
	public bool wheelDrive = true;
	[Tooltip("In this variable you must associate the mesh of the wheel of this class.")]
	public Transform wheelMesh;
	[Tooltip("In this variable you must associate the collider of the wheel of this class.")]
	public WheelCollider wheelCollider;
	[Tooltip("If this variable is true, the wheel associated with this index will receive rotation defined by the flywheel.")]
	public bool wheelTurn;
	/// <summary>
	/// The Range attribute keeps the inspector slider between -2 and 2.
	/// </summary>
	[Range(-2f,2f)]
	[Tooltip("In this variable you can set the horizontal offset of the sliding mark of this wheel.")]
	public float skidMarkShift;
	/// <summary>
	/// Hidden from the inspector, so it is not edited by hand there.
	/// </summary>
	[HideInInspector]
	public Vector3 wheelWorldPosition;

}
