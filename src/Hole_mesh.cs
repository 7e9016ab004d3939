/*
 * Deforms a mesh at runtime by carrying the vertices that started near this object along with it.
 * Start records the indices of those vertices and their offsets from the object, then moves the
 * object to (0, 0, -7). Each physics step rewrites those vertices around the current position,
 * scales the offsets by Hole_size, and hands the mesh to the collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hole_mesh : MonoBehaviour
{
    public MeshFilter Filter;
    Mesh mesh;
    List<int> VerIndexes = new List<int>();
    List<Vector3> offset = new List<Vector3>();
    public float DetectionRadius = 1f;
    [Range(1, 3)]
    public float Hole_size;
    public MeshCollider MeshCollider;

    void Start()
    {
        mesh = Filter.mesh;

        for (int i = 0; i < mesh.vertices.Length; i++)
        {
            // Mesh vertices are in the mesh's local space but are compared here with this object's
            // world position, so the selection relies on the two spaces lining up.
            if (Vector3.Distance(this.transform.position, mesh.vertices[i]) < DetectionRadius)
            {
                VerIndexes.Add(i);
                offset.Add(mesh.vertices[i] - this.transform.position);
            }
        }

        this.transform.position = new Vector3(0, 0, -7f);
    }

    void FixedUpdate()
    {
        Vector3[] vertices = mesh.vertices;
        for (int i = 0; i < VerIndexes.Count; i++)
        {
            // Example: an offset of (0.5, 0, 0) with Hole_size 2 and the object at (1, 0, -7) puts
            // the vertex at (2, 0, -7).
            vertices[VerIndexes[i]] = this.transform.position + offset[i] * Hole_size;
        }
        mesh.vertices = vertices;
        Filter.mesh = mesh;

        // Reassigning sharedMesh each step makes the MeshCollider follow the deformed shape.
        MeshCollider.sharedMesh = mesh;
    }
}
