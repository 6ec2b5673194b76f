// Stand-in for the Unity engine, not the engine itself: the asset types that the scripts use, holding their data in memory.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            this.format = format;
            mipmapCount = mipChain ? (int)System.Math.Log2(System.Math.Max(width, height)) + 1 : 1;
            Resize(width, height, new byte[width * height * 4]);
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public TextureFormat format { get; }
        public int mipmapCount { get; }

        // The texture's bytes: RGBA pixels, or the raw data given to LoadRawTextureData.
        public byte[] data { get; private set; }

        internal void Resize(int width, int height, byte[] data)
        {
            this.width = width;
            this.height = height;
            this.data = data;
        }

        public void SetPixel(int x, int y, Color color)
        {
            int offset = (y * width + x) * 4;
            data[offset] = (byte)(color.r * 255);
            data[offset + 1] = (byte)(color.g * 255);
            data[offset + 2] = (byte)(color.b * 255);
            data[offset + 3] = 255;
        }

        public void LoadRawTextureData(byte[] data)
        {
            // Any length is taken here; Unity refuses data too short for the texture's size and
            // format.
            this.data = data;
        }

        // Uploads to the GPU in Unity; the stand-in has no GPU.
        public void Apply()
        {
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Mesh : Object
    {
        Vector3[] vertexArray;

        public Rendering.IndexFormat indexFormat { get; set; }

        // As in the engine, 16-bit indices allow at most 65535 vertices: more are refused and the mesh keeps its old ones.
        public Vector3[] vertices
        {
            get { return vertexArray; }
            set { if (indexFormat == Rendering.IndexFormat.UInt32 || value.Length <= ushort.MaxValue) vertexArray = value; }
        }

        /// <summary>
        /// Indices are not checked against the vertices here; Unity refuses out-of-range ones.
        /// </summary>
        public int[] triangles { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat
    {
        UInt16,
        UInt32
    }
}
