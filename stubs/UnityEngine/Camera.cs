// Stand-in for the Unity engine (not rebuilt): Camera with a real perspective projection from its transform,
// field of view and the Screen size, so ScreenPointToRay and WorldToScreenPoint agree. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);

		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		// Viewport (0..1) point to a point in camera space at depth z.
		Vector3 ViewToLocal(float vx, float vy, float z)
		{
			if (orthographic) return new Vector3((vx * 2 - 1) * orthographicSize * aspect, (vy * 2 - 1) * orthographicSize, z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((vx * 2 - 1) * h * aspect * z, (vy * 2 - 1) * h * z, z);
		}
		Vector2 ScreenToView(Vector3 p) { return new Vector2((p.x / Screen.width - rect.x) / rect.width, (p.y / Screen.height - rect.y) / rect.height); }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector2 v = ScreenToView(p);
			Vector3 near = transform.TransformPoint(ViewToLocal(v.x, v.y, nearClipPlane));
			Vector3 far = orthographic ? transform.TransformPoint(ViewToLocal(v.x, v.y, nearClipPlane + 1)) : near + transform.rotation * ViewToLocal(v.x, v.y, 1f);
			return new Ray(near, orthographic ? far - near : transform.rotation * ViewToLocal(v.x, v.y, 1f));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return transform.position + transform.rotation * ViewToLocal(v.x, v.y, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { Vector2 v = ScreenToView(p); return ViewportToWorldPoint(new Vector3(v.x, v.y, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			if (orthographic) return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2, (l.y / orthographicSize + 1) / 2, l.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Mathf.Abs(l.z) < 1e-6f) l.z = 1e-6f;
			return new Vector3((l.x / (l.z * h * aspect) + 1) / 2, (l.y / (l.z * h) + 1) / 2, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
