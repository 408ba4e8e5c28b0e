// Stand-in for UnityEngine's renderers and materials (Renderer, MeshRenderer, SkinnedMeshRenderer,
// Material): nothing is drawn; they keep the state the game sets.
namespace UnityEngine
{
	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
