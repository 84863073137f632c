// Stand-in for Unity's rendering components and assets: they keep state only, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material[] slots = new Material[1];
		List<Material> instances = new List<Material>();

		public Material sharedMaterial
		{
			get { return slots.Length > 0 ? slots[0] : null; }
			set {
				if (slots.Length == 0) slots = new Material[1];
				slots[0] = value;
			}
		}

		/// <summary>The first material, copied for this renderer alone the first time it is asked for.</summary>
		public Material material { get { return slots.Length > 0 ? Own(0) : null; } set { sharedMaterial = value; } }

		public Material[] materials
		{
			get {
				Material[] result = new Material[slots.Length];
				for (int i = 0; i < slots.Length; i++) result[i] = Own(i);
				return result;
			}
		}

		Material Own(int i)
		{
			if (slots[i] == null || instances.Contains(slots[i])) return slots[i];
			Material copy = new Material(slots[i]);
			copy.name = slots[i].name + " (Instance)";
			instances.Add(copy);
			return slots[i] = copy;
		}

		internal override void Copied() { instances = new List<Material>(); }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color") color = value;
			else colors[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] positions = { Vector3.zero, Vector3.forward };

		public void SetPosition(int index, Vector3 position)
		{
			if (InRange(index)) positions[index] = position;
		}

		bool InRange(int index)
		{
			if (index >= 0 && index < positions.Length) return true;
			Debug.LogError("LineRenderer: index " + index + " out of bounds (vertex count " + positions.Length + ")");
			return false;
		}

		internal override void Copied() { positions = (Vector3[])positions.Clone(); base.Copied(); }
	}

	public sealed class Light : Behaviour
	{
		float lightIntensity = 1f;
		public float range = 10f;

		public float intensity { get { return lightIntensity; } set { lightIntensity = Mathf.Clamp(value, 0f, 8f); } }
		public Color color = Color.white;
	}

	public sealed class Projector : Behaviour
	{
		public Material material;
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		public Bounds bounds { get; private set; }

		/// <summary>Gets a copy of the vertices; setting stores a copy and recomputes the bounds.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set {
				verts = value == null ? new Vector3[0] : (Vector3[])value.Clone();
				if (verts.Length == 0) { bounds = new Bounds(); return; }
				Vector3 lo = verts[0], hi = verts[0];
				foreach (Vector3 v in verts) {
					lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
					hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
				}
				bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		/// <summary>No normals are kept, so there is nothing to recalculate.</summary>
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		Mesh own;

		/// <summary>This object's own mesh: a copy of sharedMesh made on first access.</summary>
		public Mesh mesh
		{
			get {
				if (own == null || own != sharedMesh) {
					own = new Mesh();
					if (sharedMesh != null) {
						own.name = sharedMesh.name + " Instance";
						own.vertices = sharedMesh.vertices;
					}
					sharedMesh = own;
				}
				return own;
			}
			set { sharedMesh = own = value; }
		}

		internal override void Copied() { own = null; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		static uint[] crcTable;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>A PNG (8-bit RGBA) of the pixels; row 0 of the texture is the bottom of the image.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream data = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + width * 4];
				for (int y = height - 1; y >= 0; y--) {
					for (int x = 0; x < width; x++) {
						Color c = pixels[y * width + x];
						row[1 + x * 4] = ToByte(c.r);
						row[2 + x * 4] = ToByte(c.g);
						row[3 + x * 4] = ToByte(c.b);
						row[4 + x * 4] = ToByte(c.a);
					}
					z.Write(row, 0, row.Length);
				}
			}
			byte[] header = new byte[13];
			PutInt(header, 0, (uint)width);
			PutInt(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", data.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		static void PutInt(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			PutInt(chunk, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
			PutInt(chunk, 8 + data.Length, Crc32(chunk, 4, data.Length + 4));
			s.Write(chunk, 0, chunk.Length);
		}

		static uint Crc32(byte[] b, int start, int count)
		{
			if (crcTable == null) {
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public sealed class Sprite : Object { }

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;

		/// <summary>
		/// Play does nothing in this stub, and no particles exist; in Unity it starts the system
		/// emitting.
		/// </summary>
		public void Play() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
	}

	public sealed class ParticleRenderer : Renderer
	{
		public float maxParticleSize = 0.25f;
	}

	public sealed class AnimationState
	{
		public string name;
		public float speed = 1f;

		internal AnimationState(string name) { this.name = name; }
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>The state of the named clip, made on first use and kept.</summary>
		public AnimationState this[string name]
		{
			// A clip name that was never added gets a new state in this stub. Unity's Animation
			// indexer gives null for a name it has no clip for.
			get {
				AnimationState s = states.Find(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState(name));
				return s;
			}
		}

		internal override void Copied()
		{
			List<AnimationState> old = states;
			states = new List<AnimationState>();
			foreach (AnimationState s in old) this[s.name].speed = s.speed;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
