// Stand-in for UnityEngine.UI.VertexHelper with UnityEngine.UIVertex and UnityEngine.Mesh: vertex streams built up and
// written into a mesh's arrays, as uGUI graphics build their geometry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position, normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0, uv1;
        public static UIVertex simpleVert = new UIVertex { position = Vector3.zero, normal = new Vector3(0, 0, -1), tangent = new Vector4(1, 0, 0, -1), color = new Color32(255, 255, 255, 255) };
    }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// The getter hands back the stored array itself. Unity's Mesh.vertices returns a new copy,
        /// so editing the result here changes the mesh at once.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        /// <summary>
        /// Nothing is checked here. Unity reports an error for triangle indices beyond the vertex
        /// array or for a count not divisible by three.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public void Clear() { vertices = new Vector3[0]; colors32 = new Color32[0]; uv = uv2 = new Vector2[0]; normals = new Vector3[0]; tangents = new Vector4[0]; triangles = new int[0]; }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public VertexHelper() { }
        public VertexHelper(Mesh m)
        {
            for (int i = 0; i < m.vertexCount; i++)
                verts.Add(new UIVertex { position = m.vertices[i], color = m.colors32[i], uv0 = m.uv[i], uv1 = m.uv2[i], normal = m.normals[i], tangent = m.tangents[i] });
            indices.AddRange(m.triangles);
        }
        public void Clear() { verts.Clear(); indices.Clear(); }
        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;

        public void FillMesh(Mesh mesh)
        {
            if (verts.Count >= 65000) throw new ArgumentException("Mesh can not have more than 65000 vertices");
            mesh.Clear();
            mesh.vertices = verts.ConvertAll(v => v.position).ToArray();
            mesh.colors32 = verts.ConvertAll(v => v.color).ToArray();
            mesh.uv = verts.ConvertAll(v => v.uv0).ToArray();
            mesh.uv2 = verts.ConvertAll(v => v.uv1).ToArray();
            mesh.normals = verts.ConvertAll(v => v.normal).ToArray();
            mesh.tangents = verts.ConvertAll(v => v.tangent).ToArray();
            mesh.triangles = indices.ToArray();
        }
        public void Dispose() => Clear();

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0, Vector2 uv1, Vector3 normal, Vector4 tangent) =>
            verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) =>
            AddVert(position, color, uv0, Vector2.zero, UIVertex.simpleVert.normal, UIVertex.simpleVert.tangent);
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++) AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null) this.verts.AddRange(verts);
            if (indices != null) this.indices.AddRange(indices);
        }
        // A triangle list: replaces the content with these vertices, three per triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            Clear();
            this.verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) indices.Add(i);
        }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
    }
}
