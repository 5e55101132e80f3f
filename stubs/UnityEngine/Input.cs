// Stand-in for the Unity engine (not rebuilt): the input device. The start (or a test) feeds it keys, mouse
// buttons and position, named axes and typed text; the scripts read it as they would read the engine's Input.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Members here count up from zero, unlike Unity's KeyCode, whose values follow character
	/// codes, so casts between KeyCode and int give other numbers.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get { return Quaternion.identity; } }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), was = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse, lastMouse, mouseDelta;
		static string typed = "", frameTyped = "";

		// The Input Manager's axes that keys drive: name, negative key, positive key.
		static readonly (string axis, KeyCode neg, KeyCode pos)[] keyAxes =
		{
			("MoveHorizontal", KeyCode.LeftArrow, KeyCode.RightArrow), ("MoveHorizontal", KeyCode.A, KeyCode.D),
			("MoveVertical", KeyCode.DownArrow, KeyCode.UpArrow), ("MoveVertical", KeyCode.S, KeyCode.W),
			("Jump", KeyCode.None, KeyCode.Space), ("Okay", KeyCode.None, KeyCode.Return), ("Escape", KeyCode.None, KeyCode.Escape),
			("Parachute", KeyCode.None, KeyCode.Space), ("Espresso", KeyCode.None, KeyCode.LeftShift),
			("Graffiti", KeyCode.None, KeyCode.G), ("ThumbUp", KeyCode.None, KeyCode.T), ("FlipOff", KeyCode.None, KeyCode.F),
			("JoystickMouseClick", KeyCode.None, KeyCode.None),
		};

		/// <summary>Presses (true) or releases (false) a key; mouse buttons are Mouse0..Mouse2.</summary>
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
		/// <summary>Holds a named axis at a value (0 releases it).</summary>
		public static void SetAxis(string name, float value) { if (value == 0) axes.Remove(name); else axes[name] = value; }
		public static void Type(string text) { typed += text; }
		public static void MoveMouse(Vector3 position) { mouse = position; }

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in held) if (!was.Contains(k)) down.Add(k);
			foreach (KeyCode k in was) if (!held.Contains(k)) up.Add(k);
			was.Clear(); was.UnionWith(held);
			frameTyped = typed; typed = "";
			mouseDelta = mouse - lastMouse; lastMouse = mouse;
		}
		internal static void Reset() { held.Clear(); was.Clear(); down.Clear(); up.Clear(); axes.Clear(); typed = frameTyped = ""; mouse = lastMouse = mouseDelta = Vector3.zero; }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static string inputString { get { return frameTyped; } }
		public static Vector3 mousePosition { get { return mouse; } }

		public static float GetAxisRaw(string name)
		{
			if (axes.TryGetValue(name, out float v)) return v;
			if (name == "Mouse X") return mouseDelta.x / 40f;
			if (name == "Mouse Y") return mouseDelta.y / 40f;
			float sum = keyAxes.Where(a => a.axis == name).Sum(a => (held.Contains(a.pos) ? 1 : 0) - (held.Contains(a.neg) ? 1 : 0));
			return Mathf.Clamp(sum, -1, 1);
		}
		/// <summary>
		/// No smoothing is applied here, unlike Unity's GetAxis, which eases keyboard-driven axes
		/// toward their target over time.
		/// </summary>
		public static float GetAxis(string name) { return GetAxisRaw(name); }

		/// <summary>
		/// Touch, accelerometer and gyroscope report fixed empty or zero values here, unlike Unity,
		/// which reads them from the device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool isGyroAvailable { get { return false; } }
		public static Gyroscope gyro { get; } = new Gyroscope();
	}
}
