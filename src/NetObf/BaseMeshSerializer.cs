using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NetObf {

	/// <summary>
	/// Reads meshes from bytes: a mesh count, then for each mesh its vertex count and vertices
	/// (x, y, z floats), then its triangle index count and indices.
	/// </summary>
	class BaseMeshSerializer {

		internal static IList<Mesh> Load(byte[] data) {
			List<Mesh> meshes = new List<Mesh>();
			using (BinaryReader reader = new BinaryReader(new MemoryStream(data))) {
				int count = reader.ReadInt32();
				for (int m = 0; m < count; m++) {
					Vector3[] vertices = new Vector3[reader.ReadInt32()];
					for (int i = 0; i < vertices.Length; i++) {
						vertices[i] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
					}
					int[] triangles = new int[reader.ReadInt32()];
					for (int i = 0; i < triangles.Length; i++) {
						triangles[i] = reader.ReadInt32();
					}
					meshes.Add(new Mesh { vertices = vertices, triangles = triangles });
				}
			}
			return meshes;
		}

	}

}
