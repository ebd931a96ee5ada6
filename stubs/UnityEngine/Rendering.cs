// Part of the Unity engine stand-in: renderers (Renderer, SpriteRenderer, MeshRenderer); they keep values, nothing is drawn.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material m_material;

        public int sortingOrder { get; set; }

        // the renderer's own material, made on first use
        public Material material
        {
            get => m_material ?? (m_material = new Material { name = name + " (Instance)" });
            set => m_material = value;
        }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public partial class MeshRenderer : Renderer { }
}
