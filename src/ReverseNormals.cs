/*
 * Turns the mesh inside out once at startup, so it renders from the other side, then gives the
 * changed mesh to the MeshCollider.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
    void Start()
    {
      MeshFilter filter = GetComponent<MeshFilter>();
      
      // Mesh options
      if(filter != null)
      {
        Mesh mesh = filter.mesh;
      
        // Reverse normal directions
        Vector3[] normals = mesh.normals;
        for (int i=0;i<normals.Length;i++)
          normals[i] = -normals[i];
        mesh.normals = normals;
      
        // Reverse triangles
        for (int m=0;m<mesh.subMeshCount;m++)
        {
          int[] triangles = mesh.GetTriangles(m);
          // Swapping each triangle's first two indices flips its winding, so (0,1,2) becomes
          // (1,0,2) and the front face switches sides.
          for (int i=0;i<triangles.Length;i+=3)
          {
            int temp = triangles[i + 0];
            triangles[i + 0] = triangles[i + 1];
            triangles[i + 1] = temp;
          }
          mesh.SetTriangles(triangles,m);
        }
      }
      
      GetComponent<MeshCollider>().sharedMesh = filter.mesh;
    }
}
