// Stands in for Unity's Transform: not Unity. Local position, rotation and scale under a parent; the world
// ones follow from the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Quaternion local = Quaternion.identity;

		public Quaternion localRotation { get { return local; } set { local = value.Normalized(); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Keeps the world position, rotation and scale.
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		/// <summary>
		/// Multiplies the scales down the chain axis by axis and ignores the parents' rotations.
		/// Unity derives lossyScale from the world matrix, so the two differ under a rotated parent
		/// with uneven scale.
		/// </summary>
		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? local : parent.rotation * local; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value.Normalized(); }
		}

		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		// The obsolete forms: the angle in radians, about the object's own position.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
		public void RotateAroundLocal(Vector3 axis, float angle) { localRotation = local * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }

		internal void SetLocal(Transform parent, Transform source)
		{
			parentTransform = parent;
			parent?.children.Add(this);
			localPosition = source.localPosition;
			local = source.local;
			localScale = source.localScale;
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z)); }
	}
}
