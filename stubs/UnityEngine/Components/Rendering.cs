// Stand-in for the engine (UnityEngine): renderers, sprites, text meshes, meshes, materials,
// textures and particle systems as plain data with world bounds (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D( int width, int height ) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class Sprite : Object
	{
		// Local bounds: rect size / pixelsPerUnit, placed by the pivot, flat in z.
		public Bounds bounds { get; private set; }

		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot )
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit )
		{
			var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
			return new Sprite { bounds = new Bounds(center, size) };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[System.NonSerialized] private Material instance;

		// Each renderer gets its own material on first use.
		public Material material
		{
			get {
				if( instance == null ) instance = new Material();
				return instance;
			}
		}

		// Local bounds of what is drawn, placed by the transform into world space.
		public Bounds bounds
		{
			get {
				Bounds local;
				if( !LocalBounds(out local) ) return new Bounds(transform.position, Vector3.zero);
				Box b = Box.Of(transform, local.center, local.size);
				return b.Aabb();
			}
		}

		internal virtual bool LocalBounds( out Bounds local )
		{
			local = new Bounds();
			return false;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override bool LocalBounds( out Bounds local )
		{
			local = sprite != null ? sprite.bounds : new Bounds();
			return sprite != null;
		}
	}

	// Bounds of a TextMesh beside it, else of the MeshFilter's mesh.
	public class MeshRenderer : Renderer
	{
		internal override bool LocalBounds( out Bounds local )
		{
			local = new Bounds();
			var text = GetComponent<TextMesh>();
			if( text != null ) {
				local = text.LocalBounds();
				return true;
			}
			var filter = GetComponent<MeshFilter>();
			if( filter != null && filter.mesh != null ) {
				local = filter.mesh.bounds;
				return true;
			}
			return false;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;

		// Each character is 0.5 × 1 units, lines stacked, centred on the position.
		private const float charWidth = 0.5f, lineHeight = 1f;

		internal Bounds LocalBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach( var line in lines ) longest = System.Math.Max(longest, line.Length);
			return new Bounds(Vector3.zero, new Vector3(longest * charWidth, lines.Length * lineHeight, 0f));
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public float startRotation;

		// Nothing is drawn, so there is nothing to play or emit.
		public void Play() { }
		public void Stop() { }
		public void Emit( int count ) { }
	}
}
