// Small helpers the scene builders share: objects, cameras, buttons, texts and blank placeholder art.
using UnityEngine;

namespace Start
{
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), int layer = 0)
		{
			GameObject g = new GameObject(name) { layer = layer };
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = position;
			return g;
		}

		public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3), int layer = 0) where T : Component
		{
			return Obj(name, parent, position, layer).AddComponent<T>();
		}

		/// <summary>A camera looking down +z from its position that renders (and lets clicks hit) the given layers.</summary>
		public static Camera Camera(string name, Vector3 position, int cullingMask = -1, string tag = "Untagged")
		{
			Camera c = Add<Camera>(name, null, position);
			c.cullingMask = cullingMask;
			c.gameObject.tag = tag;
			return c;
		}

		/// <summary>A clickable button: a unit box with a renderer and the Button component T with its action.</summary>
		public static T Button<T>(string name, string action, Transform parent, Vector3 position, int layer = 0) where T : Button
		{
			GameObject g = Obj(name, parent, position, layer);
			g.AddComponent<BoxCollider>();
			g.AddComponent<MeshRenderer>().sharedMaterial = Material(name);
			T b = g.AddComponent<T>();
			b.action = action;
			b.materials = new[] { Material(name + " normal"), Material(name + " hover"), Material(name + " pressed") };
			b.audioClips = new AudioClip[6];
			return b;
		}

		public static TextMesh Text(string name, Transform parent, Vector3 position = default(Vector3), string text = "", int layer = 0)
		{
			GameObject g = Obj(name, parent, position, layer);
			g.AddComponent<MeshRenderer>().sharedMaterial = Material(name);
			TextMesh t = g.AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		/// <summary>A plain shape that shows a material (a plane, a panel, an image).</summary>
		public static MeshRenderer Renderer(string name, Transform parent, Vector3 position, int layer = 0)
		{
			MeshRenderer r = Add<MeshRenderer>(name, parent, position, layer);
			r.sharedMaterial = Material(name);
			return r;
		}

		public static Material Material(string name) { return new Material(Shader.Find("Diffuse")) { name = name }; }
		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
		public static Texture2D Texture(string name) { return new Texture2D { name = name }; }
	}
}
