/*
 * Bundles mesh arrays and a vertex count for callbacks, and declares two callback types.
 */
using UnityEngine;

namespace Spine.Unity {
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;

		public MeshGenerator meshGenerator;
	}

	/// <summary>
	/// The buffers arrive as a struct copy, so array contents are shared but assigning vertexCount
	/// or a field stays local.
	/// </summary>
	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
