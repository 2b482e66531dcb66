// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// Transform: the parent/child tree with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return p is null ? lp : p.TransformPoint(lp); }
			set { lp = p is null ? value : p.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return p is null ? lr : p.rotation * lr; }
			set { lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		// Scale in world space (exact without rotated, non-uniformly scaled parents).
		internal Vector3 lossyScale { get { return p is null ? ls : Vector3.Scale(p.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting the parent keeps the world position, rotation and scale; a destroyed parent is none.
		public Transform parent
		{
			get { return p; }
			set
			{
				Transform np = value ? value : null;
				if (ReferenceEquals(np, p))
					return;
				Vector3 wp = position;
				Quaternion wr = rotation;
				Vector3 ws = lossyScale;
				if (!(p is null))
					p.children.Remove(this);
				p = np;
				if (!(p is null))
					p.children.Add(this);
				position = wp;
				rotation = wr;
				ls = p is null ? ws : Divide(ws, p.lossyScale);
				World.ParentChanged(go);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A child by name, or a path "a/b" below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (c.go.name == part)
					{
						next = c;
						break;
					}
				}
				if (next is null)
					return null;
				t = next;
			}
			return t;
		}

		internal Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = lr * Vector3.Scale(ls, position) + lp;
			return p is null ? v : p.TransformPoint(v);
		}

		internal Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = p is null ? position : p.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(lr) * (v - lp), ls);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Moves along this transform's own axes.
		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}

		// Rotates about this transform's own axes.
		public void Rotate(Vector3 eulerAngles)
		{
			lr = lr * Quaternion.Euler(eulerAngles);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
