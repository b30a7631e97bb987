// Stand-in for the Unity engine: the renderers (Renderer, MeshRenderer, SpriteRenderer, LineRenderer,
// TrailRenderer, ParticleSystemRenderer), MeshFilter and TextMesh. They are data: nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        internal Material materialField;

        /// <summary>The renderer's material; here the same one as sharedMaterial (no per-renderer copy).</summary>
        public Material material { get { return materialField; } set { materialField = value; } }
        public Material sharedMaterial { get { return materialField; } set { materialField = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        /// <summary>Sets one point; an index outside positionCount is ignored.</summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length) positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public int numCapVertices;

        /// <summary>Does nothing: nothing reads a trail's points.</summary>
        public void AddPosition(Vector3 position) { }
    }

    public class MeshFilter : Component
    {
        internal Mesh meshField;

        /// <summary>The filter's mesh; here the same one as sharedMesh (no per-filter copy).</summary>
        public Mesh mesh { get { return meshField; } set { meshField = value; } }
        public Mesh sharedMesh { get { return meshField; } set { meshField = value; } }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
