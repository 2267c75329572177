using UnityEngine;

//This script reverses normals the way we want them, along with the triangles
[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
    void OnEnable() //This function is called when the object becomes enabled and active
    {

        MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        if (filter != null)
        {

            // filter.mesh gives this object its own mesh copy, leaving the shared asset unchanged.
            Mesh mesh = filter.mesh;

            // Reverse the normals
            Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = -normals[i];
            }

            mesh.normals = normals;

            // Reverse the triangle list
            for (int m = 0; m < mesh.subMeshCount; m++)
            {

                int[] triangles = mesh.GetTriangles(m);
                for (int i = 0; i < triangles.Length; i += 3)
                {

                    // Swapping the first two indices of each triangle flips its winding, so faces
                    // render from the side the reversed normals now point to.
                    int temp = triangles[i];
                    triangles[i] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }

                // Assign the new triangle list to the mesh
                mesh.SetTriangles(triangles, m);
            }

        }

    }
}
