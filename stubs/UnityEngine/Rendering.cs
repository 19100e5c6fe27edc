// Stand-in for the Unity engine: renderers, materials, meshes, cameras and RenderSettings. Nothing is drawn; they keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Find always returns a new Shader with the given name; Unity returns null when no shader has
    /// that name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name = "Material") { this.name = name; }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats); shader = source.shader; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var f) ? f : 0f;
        public bool HasProperty(string property) => colors.ContainsKey(property) || floats.ContainsKey(property);
        public void Lerp(Material start, Material end, float t)
        {
            foreach (var k in start.colors.Keys) if (end.colors.ContainsKey(k)) colors[k] = Color.Lerp(start.colors[k], end.colors[k], t);
            foreach (var k in start.floats.Keys) if (end.floats.ContainsKey(k)) floats[k] = Mathf.Lerp(start.floats[k], end.floats[k], t);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>
        /// Both recalculations do nothing here; Unity rebuilds the normals or bounds from the
        /// vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        Mesh instance;
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => instance ??= sharedMesh == null ? new Mesh() : Instantiate(sharedMesh); set => instance = sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        Material[] instances;
        public Material[] materials
        {
            get
            {
                if (instances == null || instances.Length != sharedMaterials.Length)
                {
                    instances = new Material[sharedMaterials.Length];
                    for (int i = 0; i < instances.Length; i++) instances[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]);
                    sharedMaterials = (Material[])instances.Clone();
                }
                return instances;
            }
            set { instances = value; sharedMaterials = (Material[])value.Clone(); }
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return materials[0]; }
            set { sharedMaterial = value; instances = null; }
        }
        /// <summary>
        /// Visible whenever enabled; Unity reports true only while some camera renders the object.
        /// </summary>
        public bool isVisible => enabled;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out var w) ? w : 0f;
    }
    public class LineRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.AllObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Color backgroundColor { get; set; }

        // A pinhole camera of fieldOfView over the Screen: enough to turn a tap into a ray or a world point.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((pos.x / Screen.width * 2f - 1f) * h * aspect, (pos.y / Screen.height * 2f - 1f) * h, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            var ray = ScreenPointToRay(pos);
            var dir = Quaternion.Inverse(transform.rotation) * ray.direction;
            return ray.origin + ray.direction * (pos.z / dir.z);
        }
    }

    public class Light : Behaviour { public float intensity { get; set; } = 1f; public Color color { get; set; } = Color.white; }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
