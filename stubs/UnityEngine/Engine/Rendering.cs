// Stand-in for Unity's rendering types (Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Mesh, Material, Shader, Texture, Texture2D): nothing is drawn, the state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public Material[] materials { get; set; }

		/// <summary>
		/// Unity's material getter clones the shared material for this renderer; in this stub
		/// material and sharedMaterial are the same instance, so a change reaches every renderer
		/// that shares it.
		/// </summary>
		public Material material
		{
			get { return materials != null && materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials != null && materials.Length > 0)
				{
					materials[0] = value;
				}
				else
				{
					materials = new[] { value };
				}
			}
		}

		public Material sharedMaterial
		{
			get { return material; }
			set { material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		[field: SerializeField] public Mesh sharedMesh { get; set; }

		/// <summary>
		/// Unity's mesh getter makes a copy for this filter; in this stub it returns the shared
		/// mesh itself.
		/// </summary>
		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			Bounds b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader()
		{
		}

		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader shader))
			{
				shader = new Shader { name = name };
				shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;

		public void SetTextureOffset(string propertyName, Vector2 offset) => properties[propertyName + "_Offset"] = offset;
		public void SetFloat(string propertyName, float value) => properties[propertyName] = value;
		public float GetFloat(string propertyName) => properties.TryGetValue(propertyName, out object v) ? (float)v : 0f;
	}

	public class Texture : Object
	{
		public int width { get; set; } = 2;
		public int height { get; set; } = 2;
	}

	public class Texture2D : Texture
	{
		byte[] data;

		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Unlike Unity, no pixels are decoded; the bytes are only kept, and EncodeToPNG returns
		/// them unchanged.
		/// </summary>
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			}
			return bytes != null && bytes.Length > 0;
		}

		public byte[] EncodeToPNG() => data ?? new byte[0];
		public void Apply()
		{
		}
	}
}
