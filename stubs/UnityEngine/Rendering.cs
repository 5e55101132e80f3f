// Stand-in for the Unity engine (not rebuilt): display components and art. Nothing is drawn: renderers,
// text meshes and GUI textures keep their state so the game's logic can read it; art assets are blank
// placeholder objects with a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name; Unity returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; set; } = 256;
		public int height { get; set; } = 256;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Cubemap : Texture { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		/// <summary>
		/// The extra named colours and textures are not copied, unlike Unity, which copies every
		/// property.
		/// </summary>
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; renderQueue = source.renderQueue;
		}
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; else colors[property] = c; }
		public void SetTexture(string property, Texture t) { if (property == "_MainTex") mainTexture = t; else textures[property] = t; }
		public Texture GetTexture(string property) { return property == "_MainTex" ? mainTexture : textures.TryGetValue(property, out Texture t) ? t : null; }
		public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex" || colors.ContainsKey(property) || textures.ContainsKey(property); }
		public Color GetColor(string property) { return property == "_Color" ? color : colors.TryGetValue(property, out Color c) ? c : Color.clear; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		Material shared;
		bool instanced;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>
		/// Only the first material is kept; Unity keeps one per entry.
		/// </summary>
		public Material[] sharedMaterials { get { return new[] { shared }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		/// <summary>Like the engine: reading it gives this renderer its own copy.</summary>
		public Material material
		{
			get
			{
				if (!instanced && shared != null) { shared = new Material(shared); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		/// <summary>
		/// A box of the transform's scale at its position, not the mesh's bounds as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// True whenever enabled and active; in Unity it needs some camera to render the object.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}
	public struct BoneWeight
	{
		public float weight0, weight1, weight2, weight3;
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}
	public class Skybox : Behaviour { public Material material; }
	public class LineRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public Bounds bounds;
		public void Clear() { vertices = normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		/// <summary>
		/// Empty: normals and bounds stay as set, where Unity computes them from the vertices.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public Material material;
	}

	public enum LightType { Spot, Directional, Point }
	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public LightShadows shadows;
	}

	public class Flare : Object { }
	public class LensFlare : Behaviour { public float brightness = 1f; }

	public class Particle { }
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public float minEmission, maxEmission;
		/// <summary>
		/// No particles exist here: the count is always 0 and Emit does nothing.
		/// </summary>
		public int particleCount { get { return 0; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}
	public class ParticleRenderer : Renderer { }
	public class ParticleAnimator : Component { public bool autodestruct; }

	public class AnimationClip : Object { public float length = 1f; }
	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
	}
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer, StopAll }

	/// <summary>Keeps which clip plays; the clips are art and move nothing.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { return Play(clip == null ? "default" : clip.name); }
		/// <summary>
		/// Always returns true, making a state for any name; Unity returns false for a clip it
		/// lacks.
		/// </summary>
		public bool Play(string name) { playing = name; this[name].enabled = true; this[name].time = 0; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public void Sample() { }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}

	/// <summary>Like the standalone player, the level is kept in the player's prefs (UnityGraphicsQuality), so it survives a restart.</summary>
	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return PlayerPrefs.GetInt("UnityGraphicsQuality", 3); }
		public static void SetQualityLevel(int index) { PlayerPrefs.SetInt("UnityGraphicsQuality", Mathf.Clamp(index, 0, names.Length - 1)); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
		public static QualityLevel currentLevel { get { return (QualityLevel)GetQualityLevel(); } set { SetQualityLevel((int)value); } }
	}
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
}
