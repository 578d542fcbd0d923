/*
 * Names the two camera views, a distant one and a first-person one.
 */
using UnityEngine;

public enum CameraAngle
{
    Far,
    FirstPerson,
}
