// Stands in for Unity's rendering assets and components (records values only, draws nothing).
namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material() { }
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Here this is a plain field, so reading it returns the assigned object. Unity's getter
        /// instead gives the renderer its own copy of a shared material.
        /// </summary>
        public Material material;
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Here mesh is independent of sharedMesh, unlike Unity, where reading mesh copies the
        /// shared mesh.
        /// </summary>
        public Mesh mesh;
        public Mesh sharedMesh;
    }
}
