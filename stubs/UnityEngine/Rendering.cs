// Part of the plain stand-in for the Unity engine: renderers, materials, textures, meshes and text meshes (they hold values; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Texture mainTexture { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var o) ? o : Vector2.zero;

		internal override Object Copy() => new Material(this);
	}

	// As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
	public class Renderer : Component
	{
		Material[] shared = new Material[1];
		bool own;

		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		public Material sharedMaterial
		{
			get => shared.Length > 0 ? shared[0] : null;
			set { shared = new[] { value }; own = false; }
		}

		public Material[] sharedMaterials
		{
			get => (Material[])shared.Clone();
			set { shared = (Material[])value.Clone(); own = false; }
		}

		public Material material
		{
			get { Own(); return shared[0]; }
			set => sharedMaterial = value;
		}

		public Material[] materials
		{
			get { Own(); return (Material[])shared.Clone(); }
		}

		internal override void Cloned() => own = false;

		void Own()
		{
			if (own) return;
			own = true;
			if (shared.Length == 0) shared = new Material[1];
			for (int i = 0; i < shared.Length; i++)
				shared[i] = shared[i] == null ? new Material() : new Material(shared[i]) { name = shared[i].name + " (Instance)" };
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float time { get; set; } = 5f;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture { }

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
		public bool Create() => true;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
