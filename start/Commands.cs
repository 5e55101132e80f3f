// The commands a person types to the start, one a line: click, key, hold, release, type, gui, wait, show, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Each command sets Input and then advances the engine with Engine.Step, so the game's own
	/// Update methods see it.
	/// </summary>
	public static class Commands
	{
		public static void Execute(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with # return before anything is logged.
			if (line == "" || line.StartsWith("#")) return;
			// The verb runs to the first space and the trimmed remainder is its argument: "hold
			// Mouse X 0.5" gives verb hold and rest "Mouse X 0.5".
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			Debug.Log("> " + line);
			switch (verb)
			{
				case "click": Click(rest); break;
				case "key": Key(rest); break;
				case "hold":
					// The value is the last word, so axis names may hold spaces: "Mouse X 0.5"
					// sets axis "Mouse X" to 0.5; parsing is culture-invariant, so a dot is always
					// the decimal point.
					int cut = rest.LastIndexOf(' ');
					float value;
					if (cut < 0 || !float.TryParse(rest.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) { Debug.Log("usage: hold AXIS VALUE"); break; }
					Input.SetAxis(rest.Substring(0, cut), value);
					Engine.Step();
					break;
				case "release": Input.SetAxis(rest, 0); Engine.Step(); break;
				case "type":
					// Each character gets a step of its own.
					foreach (char c in rest) { Input.Type(c.ToString()); Engine.Step(); }
					break;
				case "gui":
					// The click is queued by label for the step to consume; if it is still pending
					// afterwards, no control had that label and it is dropped.
					GUI.Click(rest);
					Engine.Step();
					if (GUI.ClickPending) { Debug.Log("no GUI control labelled " + rest); GUI.DropClick(); }
					break;
				case "wait":
					float seconds;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Debug.Log("usage: wait SECONDS"); break; }
					Engine.Run(seconds);
					break;
				case "show": Show(); break;
				case "quit": Application.Quit(); break;
				default: Debug.Log("unknown command: " + verb + " (click, key, hold, release, type, gui, wait, show, quit)"); break;
			}
		}

		/// <summary>
		/// Combinations join keys with +, as "LeftShift+a"; names parse ignoring case, and all are
		/// parsed before any is pressed, so one unknown name presses nothing. All keys go down for
		/// one step and come up on the next.
		/// </summary>
		static void Key(string name)
		{
			string[] parts = name.Split('+');
			KeyCode[] keys = new KeyCode[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				if (!Enum.TryParse(parts[i], true, out keys[i])) { Debug.Log("unknown key: " + parts[i]); return; }
			foreach (KeyCode k in keys) Input.SetKey(k, true);
			Engine.Step();
			foreach (KeyCode k in keys) Input.SetKey(k, false);
			Engine.Step();
		}

		/// <summary>Moves the mouse over the named object (or the button with that action) through the current screen's camera, then presses and releases the left button.</summary>
		static void Click(string name)
		{
			// A collider matches by object name, by its Button's action or by the cube or card
			// name from Cube; an exact object name sorts first, otherwise the first match found
			// wins.
			Collider target = UnityEngine.Object.FindObjectsOfType<Collider>()
				.Where(c => c.enabled && (c.gameObject.name == name || (c.GetComponent<Button>() != null && c.GetComponent<Button>().action == name) || Cube(c) == name))
				.OrderBy(c => c.gameObject.name == name ? 0 : 1).FirstOrDefault();
			if (target == null) { Debug.Log("nothing to click named " + name); return; }
			GUIController gui = UnityEngine.Object.FindObjectOfType<GUIController>();
			GameScreen screen = gui == null ? null : gui.currentScreen;
			// The first camera of the current screen whose culling mask includes the target's
			// layer; with no GUIController, no current screen or no camera list, Camera.main.
			Camera cam = screen == null || screen.cameras == null ? Camera.main
				: screen.cameras.FirstOrDefault(c => c != null && (c.cullingMask & (1 << target.gameObject.layer)) != 0);
			if (cam == null) { Debug.Log(name + " is on no camera of the current screen"); return; }
			Vector3 p = cam.WorldToScreenPoint(target.bounds.center);
			Input.MoveMouse(new Vector3(p.x, p.y, 0));
			// The pointer rests two steps over the target before the press, and press and release
			// each get a step of their own.
			Engine.Step();
			Engine.Step();
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Step();
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Step();
		}

		/// <summary>The name of the level cube or DLC pack card the collider belongs to (their objects are clones).</summary>
		static string Cube(Collider c)
		{
			LevelButton cube = c.GetComponent<LevelButton>();
			DLCLevelPackCard card = c.GetComponent<DLCLevelPackCard>();
			return cube != null && cube.Data != null ? cube.Data.name : card != null && card.packData != null ? card.packData.name : null;
		}

		/// <summary>Prints the scene, the current screen, every TextMesh and button (with its look) an enabled camera shows and the IMGUI controls.</summary>
		public static void Show()
		{
			GUIController gui = UnityEngine.Object.FindObjectOfType<GUIController>();
			GameScreen screen = gui == null ? null : gui.currentScreen;
			Debug.Log("scene: " + Application.loadedLevelName + ", screen: " + (screen == null ? "none" : screen.name));
			// ORs the culling masks of Camera.allCameras, the enabled cameras; a text counts as
			// shown when any of them renders its layer, whether or not it is in view.
			int shown = Camera.allCameras.Aggregate(0, (mask, c) => mask | c.cullingMask);
			foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			{
				Renderer r = t.GetComponent<Renderer>();
				// Texts with a disabled renderer, an unshown layer or no text are skipped; line
				// breaks print as " / ".
				if ((r == null || r.enabled) && (shown & (1 << t.gameObject.layer)) != 0 && !string.IsNullOrEmpty(t.text)) Debug.Log("  " + t.gameObject.name + ": " + t.text.Replace("\n", " / "));
			}
			foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
				if (!string.IsNullOrEmpty(b.action) && b.collider != null && b.collider.enabled && b.renderer != null && b.renderer.enabled && (shown & (1 << b.gameObject.layer)) != 0)
					Debug.Log("  button " + b.action + ": " + b.renderer.sharedMaterial.name);
			foreach (string s in GUI.Shown) Debug.Log("  gui " + s.Replace("\n", " / "));
		}
	}
}
