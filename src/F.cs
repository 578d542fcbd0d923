/*
 * Static helpers that pick the value with the largest magnitude and find the highest ancestor that
 * holds a given component.
 */
using UnityEngine;

public static class F
{
    public static float MaxAbs(params float[] nums)
    {
        float? max = null;
        for (int i = 0; i < nums.Length; i++)
        {
            // Example: MaxAbs(3, -5, 2) returns -5 with its sign kept, ties keep the first value,
            // and an empty call returns 0.
            if (Mathf.Abs(nums[i]) > Mathf.Abs(max ?? 0))
            {
                max = nums[i];
            }
        }

        return max ?? 0f;
    }

    public static Component GetTopmostParentComponent<T>(Transform transform)
        where T : Component
    {
        Component topmost = null;

        // The walk starts at the parent, so the component on the given transform itself is never
        // returned. Each later match overwrites the previous one, leaving the match nearest the
        // root, or null if there is none.
        while (transform.parent != null)
        {
            if (transform.parent.GetComponent<T>() != null)
            {
                topmost = transform.parent.GetComponent<T>();
            }

            transform = transform.parent;
        }

        return topmost;
    }
}
