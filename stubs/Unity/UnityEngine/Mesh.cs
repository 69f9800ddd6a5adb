// Stands in for Unity's engine mesh classes (UnityEngine): Mesh, BoneWeight, CombineInstance and
// MeshFilter. A Mesh holds its arrays; CombineMeshes, RecalculateBounds and RecalculateNormals do the
// real work on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		Vector2[] m_UV1 = new Vector2[0];
		int[] m_Triangles = new int[0];
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		Bounds m_Bounds;

		public Mesh() { }

		// The getters hand out copies, as Unity does.
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); } }
		/// <summary>
		/// These setters keep any array as given. Unity logs an error and rejects a normals or uv
		/// array whose length differs from the vertex count. It also rejects a triangle list whose
		/// length is not a multiple of three or that indexes past the vertices.
		/// </summary>
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = Copy(value); } }
		public Vector2[] uv1 { get { return (Vector2[])m_UV1.Clone(); } set { m_UV1 = Copy(value); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = Copy(value); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_BoneWeights.Clone(); } set { m_BoneWeights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_Bindposes.Clone(); } set { m_Bindposes = Copy(value); } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
		public int vertexCount { get { return m_Vertices.Length; } }

		static T[] Copy<T>(T[] source) { return source == null ? new T[0] : (T[])source.Clone(); }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		/// <summary>Vertex normals as the normalized sum of the adjacent faces' normals.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		/// <summary>Reorders for the GPU in Unity; the data stay the same here.</summary>
		public void Optimize() { }

		/// <summary>Replaces this mesh's data with the instances' meshes appended (vertices moved by their matrices when useMatrices).</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<Vector2> uv1 = new List<Vector2>();
			List<int> triangles = new List<int>();
			List<BoneWeight> weights = new List<BoneWeight>();
			// The stub ignores mergeSubMeshes and each instance's subMeshIndex, so every triangle
			// of every mesh joins one list. Unity takes only the chosen submesh of each instance,
			// and keeps the instances as separate submeshes when mergeSubMeshes is false.
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if ((object)m == null) continue;
				int offset = vertices.Count;
				Matrix4x4 matrix = ci.transform;
				foreach (Vector3 v in m.m_Vertices) vertices.Add(useMatrices ? matrix.MultiplyPoint3x4(v) : v);
				for (int i = 0; i < m.m_Vertices.Length; i++)
				{
					normals.Add(i < m.m_Normals.Length ? (useMatrices ? matrix.MultiplyVector(m.m_Normals[i]).normalized : m.m_Normals[i]) : Vector3.zero);
					uv.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
					uv1.Add(i < m.m_UV1.Length ? m.m_UV1[i] : Vector2.zero);
					weights.Add(i < m.m_BoneWeights.Length ? m.m_BoneWeights[i] : new BoneWeight());
				}
				foreach (int t in m.m_Triangles) triangles.Add(t + offset);
			}
			m_Vertices = vertices.ToArray();
			m_Normals = normals.ToArray();
			m_UV = uv.ToArray();
			m_UV1 = uv1.ToArray();
			m_Triangles = triangles.ToArray();
			m_BoneWeights = weights.ToArray();
			RecalculateBounds();
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_SharedMesh;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
	}
}
