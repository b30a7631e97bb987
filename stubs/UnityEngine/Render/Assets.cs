// Stand-in for the Unity engine: render assets (Material, Shader, Mesh, Sprite, RenderTexture) and the
// render statics (RenderSettings, Graphics, Gizmos). Assets keep what is set on them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4 }

    public class Material : Object
    {
        // Kept in lists (not a Dictionary) so that Instantiate copies them.
        internal List<string> floatNames = new List<string>();
        internal List<float> floatValues = new List<float>();
        internal List<string> colorNames = new List<string>();
        internal List<Color> colorValues = new List<Color>();
        internal Shader shaderField;

        public MaterialGlobalIlluminationFlags globalIlluminationFlags = MaterialGlobalIlluminationFlags.EmissiveIsBlack;

        private Material() { }

        public Material(Shader shader) { shaderField = shader; }

        public void SetFloat(string propertyName, float value)
        {
            int i = floatNames.IndexOf(propertyName);
            if (i < 0) { floatNames.Add(propertyName); floatValues.Add(value); }
            else floatValues[i] = value;
        }

        public float GetFloat(string propertyName)
        {
            int i = floatNames.IndexOf(propertyName);
            return i < 0 ? 0f : floatValues[i];
        }

        /// <summary>Shader properties are numbers: an int is kept as a float of the same name.</summary>
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }

        public void SetColor(string propertyName, Color value)
        {
            int i = colorNames.IndexOf(propertyName);
            if (i < 0) { colorNames.Add(propertyName); colorValues.Add(value); }
            else colorValues[i] = value;
        }

        public Color GetColor(string propertyName)
        {
            int i = colorNames.IndexOf(propertyName);
            return i < 0 ? new Color(0f, 0f, 0f, 0f) : colorValues[i];
        }

        /// <summary>Does nothing: nothing reads a material's keywords.</summary>
        public void EnableKeyword(string keyword) { }
    }

    public class Shader : Object
    {
        private Shader() { }

        /// <summary>Every shader is there: gives a shader of that name.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class RenderTexture : Object
    {
        private RenderTexture() { }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; } = DefaultSkybox();

        private static Material DefaultSkybox() { return new Material((Shader)null) { name = "Default-Skybox" }; }

        /// <summary>For EngineLoop.Reset: the scene's default skybox again, and Gizmos' color.</summary>
        internal static void ResetState()
        {
            skybox = DefaultSkybox();
            Gizmos.color = Color.white;
        }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>Editor drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
