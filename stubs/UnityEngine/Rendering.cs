// Stand-in for the Unity engine's rendering types (not Unity's code): renderers, materials, meshes, textures and the
// legacy particle emitter. Nothing is drawn; the values set are kept so callers can read them back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, Vector2> kv in source.offsets)
				offsets[kv.Key] = kv.Value;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		Material[] _materials = new Material[0];
		bool instanced;					// _materials are this renderer's own copies

		public bool enabled = true;

		// A copy made by Instantiate shares the material assets and makes its own copies on first use.
		internal override void OnCloned()
		{
			_materials = (Material[])_materials.Clone();
			instanced = false;
		}

		// The shared materials (assets), as set.
		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_materials.Clone(); }
			set
			{
				_materials = (Material[])value.Clone();
				instanced = false;
			}
		}

		// This renderer's own copies of its materials (made on first use, as Unity does).
		public Material material
		{
			get
			{
				Material[] m = materials;
				return m.Length > 0 ? m[0] : null;
			}
			set
			{
				Material[] m = (Material[])_materials.Clone();
				if (m.Length == 0)
					m = new Material[1];
				m[0] = value;
				_materials = m;
			}
		}

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					Material[] m = new Material[_materials.Length];
					for (int i = 0; i < m.Length; i++)
					{
						if (_materials[i] != null)
						{
							m[i] = new Material(_materials[i]);
							m[i].name = _materials[i].name + " (Instance)";
						}
					}
					_materials = m;
					instanced = true;
				}
				return (Material[])_materials.Clone();
			}
			set { _materials = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
	}

	// Arrays are copied in and out, as Unity does.
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set { _vertices = (Vector3[])value.Clone(); }
		}
		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = (Vector2[])value.Clone(); }
		}
		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = (Color[])value.Clone(); }
		}
		public int[] triangles
		{
			get { return (int[])_triangles.Clone(); }
			set { _triangles = (int[])value.Clone(); }
		}

		// Normals and bounds are not kept: nothing here draws or reads them.
		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	// Legacy particles: nothing is emitted; the settings are kept.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;

		public void Simulate(float deltaTime)
		{
		}
	}
}
