/*
 * Plain record of one wheel's ground contact: whether it is grounded, what it touched and where,
 * and the surface's properties.
 */
using UnityEngine;

public class WheelContact {

	public bool grounded = false;
    public Collider col;
    public Vector3 point;
    public Vector3 normal;
    public Vector3 relativeVelocity;
    public float distance;
    public float surfaceFriction;
    public int surfaceType;

}
