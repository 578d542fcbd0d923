/*
 * A serializable component whose only member, Main, does nothing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class DetachablePartEditor : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
