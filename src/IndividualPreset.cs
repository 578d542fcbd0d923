/*
 * Holds one serializable array of on/off flags for a preset.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class IndividualPreset
{
    [Tooltip("Must be equal to the SuspensionPropertyToggle properties array length")]
    public bool[] preset;
}
