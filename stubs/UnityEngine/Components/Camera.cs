// Stand-in for the engine (UnityEngine): Camera with perspective/orthographic projection maths
// between world, viewport and screen points (no rendering).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		private float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		// Half the view's height at distance 1 (perspective) or in world units (orthographic).
		private float HalfHeight( float z )
		{
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// z of the result is the distance in front of the camera.
		public Vector3 WorldToViewportPoint( Vector3 position )
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
		}

		public Vector3 ViewportToWorldPoint( Vector3 position )
		{
			float h = HalfHeight(position.z);
			var p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 ScreenToViewportPoint( Vector3 position )
		{
			return new Vector3(
				(position.x - rect.x * Screen.width) / pixelWidth,
				(position.y - rect.y * Screen.height) / pixelHeight,
				position.z);
		}

		private Vector3 ViewportToScreenPoint( Vector3 position )
		{
			return new Vector3(
				rect.x * Screen.width + position.x * pixelWidth,
				rect.y * Screen.height + position.y * pixelHeight,
				position.z);
		}

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint( Vector3 position )
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		// Starts on the near plane; through the eye (perspective) or along forward (orthographic).
		public Ray ScreenPointToRay( Vector3 position )
		{
			Vector3 v = ScreenToViewportPoint(position);
			v.z = nearClipPlane;
			Vector3 start = ViewportToWorldPoint(v);
			Vector3 dir = orthographic ? transform.forward : start - transform.position;
			return new Ray(start, dir);
		}
	}
}
