using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Rendering;

// Meshes in one block, little-endian: int32 mesh count; for each mesh its name (a BinaryReader string),
// int32 vertex count and the vertices' float x, y, z, int32 index count and the int32 triangle indices.
internal class MeshBundle: object
{
    
    public MeshBundle()
    {
    }
    
    internal static IList<Mesh> ReadMeshes(byte[] data)
    {
        List<Mesh> meshes = new List<Mesh>();
        // A truncated block makes the reader throw EndOfStreamException, so no partial list comes
        // back.
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            int meshCount = reader.ReadInt32();
            for (int meshIndex = 0; (meshIndex < meshCount); meshIndex++)
            {
                Mesh mesh = new Mesh();
                mesh.name = reader.ReadString();
                // A negative count throws OverflowException when the array is made.
                Vector3[] vertices = new Vector3[reader.ReadInt32()];
                for (int index = 0; (index < vertices.Length); index++)
                {
                    vertices[index] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                }
                // This must come before the vertices are assigned: with the default 16-bit format,
                // more than 65535 vertices are refused and the mesh keeps its old ones.
                if ((vertices.Length > ushort.MaxValue))
                {
                    mesh.indexFormat = IndexFormat.UInt32;
                }
                mesh.vertices = vertices;
                int[] triangles = new int[reader.ReadInt32()];
                for (int index = 0; (index < triangles.Length); index++)
                {
                    triangles[index] = reader.ReadInt32();
                }
                mesh.triangles = triangles;
                meshes.Add(mesh);
            }
        }
        return meshes;
    }
}
