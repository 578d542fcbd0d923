/*
 * Adds an Inspector context-menu command that looks up the Rigidbody components in this object's
 * children.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorDebug : MonoBehaviour
{
    void Start()
    {
    }

    [ContextMenu("idhf")]
    void CollisionIgnoreFunction()
    {
        gameObject.GetComponentsInChildren<Rigidbody>();
    }
}
