// Stand-in for the Unity engine (what would be drawn): renderers with materials and bounds,
// textures that encode to and load from real PNG bytes, sprites, orthographic cameras, text
// meshes, colliders and audio. Nothing is drawn; pixels stay blank.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; color = source.color; shader = source.shader; mainTexture = source.mainTexture; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public void Compress(bool highQuality) { }

		// Real PNG bytes of the texture's size: blank RGB rows.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < h; y++) z.Write(new byte[1 + 3 * w], 0, 1 + 3 * w);
			var png = new MemoryStream();
			png.Write(Signature, 0, 8);
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Takes the size of PNG bytes; false for bytes that are not PNG.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(Signature)) return false;
			w = ReadInt(data, 16); h = ReadInt(data, 20);
			return true;
		}

		internal static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		internal static int ReadInt(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
		static void BigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit = 100;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
		internal Vector3 Size { get { return new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material(Shader.Find("Diffuse")) };
		public int sortingLayerID;
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }

		// Centred on the object, sized by its world scale times its sprite or mesh size, never zero.
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, Size);
				return new Bounds(transform.position, new Vector3(NonZero(s.x), NonZero(s.y), NonZero(s.z)));
			}
		}
		static float NonZero(float f) { return Math.Max(Math.Abs(f), 1e-4f); }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		internal override Vector3 Size { get { return sprite == null ? Vector3.one : sprite.Size; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Scene.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		// The 1920 by 1080 screen mapped onto the camera's view, looking along +z.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * HalfWidth, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * HalfWidth) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
	}

	public class TextMesh : Component { public string text = ""; }

	public class GUIText : Behaviour { public string text = ""; public int fontSize; }

	public class Halo : Behaviour { }

	public class Font : Object { }

	public class TextAsset : Object { public string text = ""; }

	public class Collider : Component { public bool enabled = true; }

	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void Play() { }
		public void Stop() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
