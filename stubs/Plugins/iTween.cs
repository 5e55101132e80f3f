// Stand-in for the iTween tweening library: each call adds an iTween component to the target that
// moves scale, world rotation or the renderers' material colour (the target's and its children's)
// from the current value to the given one over "time" seconds after "delay" (scaled time), with the
// easeInCubic / easeOutCubic "transition" or "easetype" (anything else is linear), then removes
// itself. A tween that begins stops the begun tweens of the same kind on that object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Scale, Rotate, Color, Punch }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool begun;
	Vector3 from, to;
	Quaternion fromRotation, toRotation;
	Material[] materials;
	Color[] fromColors;
	Color color;
	bool colorFrom;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, Kind.Scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Add(target, Kind.Rotate, args); }
	public static void ColorTo(GameObject target, Hashtable args) { Add(target, Kind.Color, args); }

	// Sets the colour at once and tweens back to the colour the materials had.
	public static void ColorFrom(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, Kind.Color, args);
		tween.colorFrom = true;
		tween.Begin();
	}

	// Shakes the local rotation by up to amount degrees, fading out over time and ending where it began.
	public static void PunchRotation(GameObject target, Vector3 amount, float time)
	{
		Add(target, Kind.Punch, Hash("rotation", amount, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	static iTween Add(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		return tween;
	}

	void Begin()
	{
		begun = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.enabled && other.begun && other.kind == kind)
			{
				other.Finish();
			}
		}
		Transform t = transform;
		if (kind == Kind.Scale)
		{
			from = t.localScale;
			to = (Vector3)args["scale"];
		}
		else if (kind == Kind.Rotate)
		{
			fromRotation = t.rotation;
			toRotation = Quaternion.Euler((Vector3)args["rotation"]);
		}
		else if (kind == Kind.Punch)
		{
			fromRotation = t.localRotation;
			to = (Vector3)args["rotation"];
		}
		else
		{
			List<Material> found = new List<Material>();
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				if (r.material != null)
				{
					found.Add(r.material);
				}
			}
			materials = found.ToArray();
			fromColors = new Color[materials.Length];
			color = (Color)args["color"];
			for (int i = 0; i < materials.Length; i++)
			{
				fromColors[i] = materials[i].color;
			}
			if (colorFrom)
			{
				Apply(0f);
			}
		}
	}

	void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
			{
				return;
			}
		}
		if (!begun)
		{
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(p);
		if (p >= 1f)
		{
			Finish();
		}
	}

	void Apply(float p)
	{
		string ease = (args["easetype"] ?? args["transition"]) as string;
		if (ease == "easeInCubic")
		{
			p = p * p * p;
		}
		else if (ease == "easeOutCubic")
		{
			p = 1f - (1f - p) * (1f - p) * (1f - p);
		}
		if (kind == Kind.Scale)
		{
			transform.localScale = Vector3.Lerp(from, to, p);
		}
		else if (kind == Kind.Rotate)
		{
			transform.rotation = Quaternion.Slerp(fromRotation, toRotation, p);
		}
		else if (kind == Kind.Punch)
		{
			transform.localRotation = fromRotation * Quaternion.Euler(to * (Mathf.Sin(p * Mathf.PI * 6f) * (1f - p)));
		}
		else
		{
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i].color = colorFrom ? Color.Lerp(color, fromColors[i], p) : Color.Lerp(fromColors[i], color, p);
			}
		}
	}

	void Finish()
	{
		enabled = false;
		Destroy(this);
	}
}
