// Stand-in for the Unity engine (not rebuilt): Transform, a real parent/child hierarchy with local and world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;
		[System.NonSerialized] Transform parentT;
		[System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { lrot = Quaternion.Euler(value); } }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT == value) return;
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				var before = Engine.ActiveStates(gameObject);
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				lscale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Engine.ActiveChanged(before);
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public void SetParent(Transform p) { parent = p; }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here. Unity throws
		/// its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in children.ToList()) c.parent = null; }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform d in c.Descendants()) yield return d;
		}

		public Vector3 position
		{
			get { return parentT == null ? lpos : parentT.TransformPoint(lpos); }
			set { lpos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? lrot : parentT.rotation * lrot; }
			set { lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = lpos + lrot * Vector3.Scale(lscale, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lrot) * (inParent - lpos);
			return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 d, Space space = Space.Self) { position += space == Space.Self ? TransformDirection(d) : d; }
		public void Translate(float x, float y, float z, Space space = Space.Self) { Translate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 euler, Space space = Space.Self)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) lrot = lrot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space space = Space.Self) { Rotate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (space == Space.Self) lrot = lrot * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 target, Vector3 up) { Vector3 d = target - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, up); }
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Transform target) { LookAt(target.position); }
	}
}
