/*
 * On Start, replaces the skinned mesh renderer's shared mesh with a welded copy in which vertices
 * closer than a threshold are merged. Weld sorts the vertices into a 3D grid of cubic buckets 0.2
 * units wide and keeps the first vertex of each close cluster. It then remaps the triangle indices
 * to the kept vertices and carries over bone weights and bind poses. The new mesh gets
 * recalculated normals and the original name with "Outline" appended.
 */
using UnityEngine;

public class WeldMesh : MonoBehaviour
{
	/// <summary>
	/// Compared against the squared distance, so a threshold of 0.0001 merges vertices within 0.01
	/// units of each other.
	/// </summary>
	public float Threshold;

	private void Start()
	{
		SkinnedMeshRenderer renderer = GetComponent<SkinnedMeshRenderer>();
		Mesh originalMesh = renderer.sharedMesh;
		renderer.sharedMesh = Weld(originalMesh, Threshold, 0.2f);
	}

	private Mesh Weld(Mesh mesh, float threshold, float bucketStep)
	{
		Vector3[] oldVertices = mesh.vertices;
		Vector3[] newVertices = new Vector3[oldVertices.Length];
		Matrix4x4[] oldBindpose = mesh.bindposes; 
		BoneWeight[] oldBoneWeights = mesh.boneWeights;
		BoneWeight[] newBoneWeights = new BoneWeight[oldVertices.Length];
		int[] indices = new int[oldVertices.Length];

		int vertexCount = 0;
		// bucketMax starts at MaxValue and is lowered to the smallest coordinate on each axis,
		// while bucketMin is raised to the largest. Bucket indices are offsets from bucketMax.
		Vector3 bucketMax = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 bucketMin = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < oldVertices.Length; ++i)
		{
			if (oldVertices[i].x < bucketMax.x)
				bucketMax.x = oldVertices[i].x;
			if (oldVertices[i].y < bucketMax.y)
				bucketMax.y = oldVertices[i].y;
			if (oldVertices[i].z < bucketMax.z)
				bucketMax.z = oldVertices[i].z;

			if (oldVertices[i].x > bucketMin.x)
				bucketMin.x = oldVertices[i].x;
			if (oldVertices[i].y > bucketMin.y)
				bucketMin.y = oldVertices[i].y;
			if (oldVertices[i].z > bucketMin.z)
				bucketMin.z = oldVertices[i].z;
		}

		// For example, x spanning -1 to 0.5 with step 0.2 gives floor(1.5 / 0.2) + 1 = 8 buckets.
		// The largest coordinate falls in index 7, so every vertex fits.
		int bucketXCount = Mathf.FloorToInt((bucketMin.x - bucketMax.x) / bucketStep) + 1;
		int bucketYCount = Mathf.FloorToInt((bucketMin.y - bucketMax.y) / bucketStep) + 1;
		int bucketZCount = Mathf.FloorToInt((bucketMin.z - bucketMax.z) / bucketStep) + 1;

		var buckets = new System.Collections.Generic.List<int>[bucketXCount, bucketYCount, bucketZCount];

		for (int i = 0; i < oldVertices.Length; ++i)
		{
			int x = Mathf.FloorToInt((oldVertices[i].x - bucketMax.x)/bucketStep);
			int y = Mathf.FloorToInt((oldVertices[i].y - bucketMax.y)/bucketStep);
			int z = Mathf.FloorToInt((oldVertices[i].z - bucketMax.z)/bucketStep);

			if (buckets[x, y, z] == null)
				buckets[x, y, z] = new System.Collections.Generic.List<int>();

			bool welded = false;
			// Only the vertex's own bucket is searched, so two close vertices on opposite sides of
			// a bucket border are both kept.
			for (var j = 0; j < buckets[x, y, z].Count; ++j)
			{
				Vector3 d = newVertices[buckets[x, y, z][j]] - oldVertices[i];
				// Distances are measured to vertices already kept, so each vertex merges into the
				// first kept vertex within range in its bucket.
				if (Vector3.SqrMagnitude(d) < threshold)
				{
					indices[i] = buckets[x, y, z][j];
					welded = true;
					break;
				}
			}

			if (welded)
			{
				continue;
			}
			
			// vertexCount never exceeds i, so the kept vertices are packed at the front of the
			// arrays in their original order.
			newVertices[vertexCount] = oldVertices[i];
			newBoneWeights[vertexCount] = oldBoneWeights[i];
			buckets[x, y, z].Add(vertexCount);
			indices[i] = vertexCount;
			vertexCount++;
		}

		int[] oldTriangles = mesh.triangles;
		int[] newTriangles = new int[oldTriangles.Length];
		for (int i = 0; i < oldTriangles.Length; ++i)
		{
			// Each triangle corner now points at the kept vertex of its cluster; the triangle
			// count does not change.
			newTriangles[i] = indices[oldTriangles[i]];
		}

		// Trims the arrays to the kept vertices only.
		Vector3[] shrinkingVertices = new Vector3[vertexCount];
		BoneWeight[] shrinkingBoneWeights = new BoneWeight[vertexCount];
		for (int i = 0; i < vertexCount; ++i)
		{
			shrinkingVertices[i] = newVertices[i];
			shrinkingBoneWeights[i] = newBoneWeights[i];
		}
		
		var newMesh = new Mesh();
		newMesh.vertices = shrinkingVertices;
		newMesh.triangles = newTriangles;
		newMesh.boneWeights = shrinkingBoneWeights;
		// The bind poses are reused because each kept vertex keeps its original bone weights and
		// bone indices.
		newMesh.bindposes = oldBindpose;

		newMesh.RecalculateNormals();
		newMesh.Optimize();
		newMesh.name = mesh.name + "Outline";
		return newMesh;
	}
}
