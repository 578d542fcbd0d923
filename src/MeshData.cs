/*
 * Holds two vertex arrays for a mesh, current and initial, with no behavior.
 */
using UnityEngine;

internal class MeshData
{
    public Vector3[] verts;
    public Vector3[] initialVerts;
}
