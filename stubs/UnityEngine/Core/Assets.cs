// Unity engine stand-in: asset types. Art is a blank placeholder; a texture keeps the PNG it was loaded from.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        internal TextAsset(string name, string text) { this.name = name; content = text; }
        public string text { get { return content; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Takes only PNG and decodes no pixels; Unity also takes JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // A PNG starts with an 8-byte signature and its IHDR chunk, whose first fields are the size.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            png = (byte[])data.Clone();
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
        /// <summary>
        /// Returns the loaded bytes, or an empty array before any load; Unity encodes the pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return png == null ? new byte[0] : (byte[])png.Clone(); }
    }

    public class Material : Object
    {
        Color colorValue = Color.white;
        public Color color { get { return colorValue; } set { colorValue = value; } }
        public Texture mainTexture;
        Vector2 textureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; textureOffset = source.textureOffset; }
        /// <summary>
        /// Ignores the property name, so all properties share one offset; Unity keeps one per
        /// property.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffset = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return textureOffset; }
        // The placeholder shader has a main colour and a main texture.
        public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }
    }

    public enum PhysicMaterialCombine { Average, Multiply, Minimum, Maximum }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f;
        public PhysicMaterialCombine frictionCombine;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Fixed at one second; Unity gives the clip's length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds { get; set; }
        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            bounds = b;
        }
    }
}
