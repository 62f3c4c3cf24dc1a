// Part of the plain stand-in for the Unity engine: renderers, materials, textures, meshes and text meshes (they hold values; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Texture mainTexture { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;
		/// <summary>
		/// The offset is discarded, whereas Unity stores it on the material.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	// As in Unity, reading material(s) gives this renderer its own copy of the shared material.
	public class Renderer : Component
	{
		Material shared;
		bool own;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Ignores cameras: in Unity, isVisible is true only when some camera renders the object.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		public Material sharedMaterial
		{
			get => shared;
			set { shared = value; own = false; }
		}

		public Material material
		{
			get
			{
				if (!own) shared = shared == null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
				own = true;
				return shared;
			}
			set => sharedMaterial = value;
		}

		/// <summary>
		/// Always has one element, the instanced material, since this renderer keeps a single
		/// material.
		/// </summary>
		public Material[] materials => new[] { material };

		internal override void Cloned() => own = false;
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

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
		public bool Create() => true;
		public void Release() { }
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
