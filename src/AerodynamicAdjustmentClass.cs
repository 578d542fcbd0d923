/*
 * Holds four vehicle aerodynamic settings. System.Serializable lets Unity show them as a nested
 * block on a component. The Range attributes limit feelingHeavy to 0–10 and both down-force values
 * to 0–1 in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class AerodynamicAdjustmentClass {
	[Tooltip("If this variable is true, the script will simulate a force down on the vehicle, leaving jumps more realistic.")]
	public bool extraGravity = true;
	[Range(0,10)][Tooltip("This variable defines how much force will be added to the vehicle suspension to avoid rotations. This makes the vehicle more rigid and harder to knock over.")]
	public float feelingHeavy = 1;
	[Range(0,1)][Tooltip("This variable defines how much force will be simulated on the vehicle while it is in walls. Too high values make the vehicle stick to walls instead of slipping.")]
	public float horizontalDownForce = 0.3f;
	[Range(0,1)][Tooltip("This variable defines how much force will be simulated in the vehicle while on flat terrain. Values too high cause the suspension to reach the spring limit.")]
	public float verticalDownForce = 0.8f;
}
