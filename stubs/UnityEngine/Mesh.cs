// Stand-in for the Unity engine: Mesh with real arrays, and the vector and colour types it holds.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public sealed class Mesh : Object
    {
        readonly List<int[]> _triangles = new List<int[]>();

        public Mesh()
        {
            Clear();
        }

        /// <summary>
        /// These getters hand back the stored array itself and the setters keep the caller's array,
        /// so editing one in place changes the mesh; Unity's getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public Vector2[] uv { get; set; }
        public Vector2[] uv2 { get; set; }
        public Vector3[] normals { get; set; }
        public Vector4[] tangents { get; set; }

        public int subMeshCount
        {
            get { return _triangles.Count; }
            set
            {
                while (_triangles.Count < value)
                    _triangles.Add(new int[0]);
                _triangles.RemoveRange(value, _triangles.Count - value);
            }
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            colors = new Color[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            subMeshCount = 1;
            _triangles[0] = new int[0];
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])_triangles[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            _triangles[submesh] = (int[])triangles.Clone();
        }
    }

    public class PropertyAttribute : System.Attribute
    {
    }
}
