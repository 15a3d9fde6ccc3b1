// Stand-in for the Unity engine: Transform, the hierarchy and the placement of objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform pParent;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return pParent; }
			set { SetParent(value, true); }
		}
		public Transform root { get { return pParent == null ? this : pParent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform theParent) { SetParent(theParent, true); }
		public void SetParent(Transform theParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if (pParent != null) {
				pParent.children.Remove(this);
			}
			pParent = theParent;
			if (pParent != null) {
				pParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = p;
				rotation = r;
				Vector3 ps = pParent == null ? Vector3.one : pParent.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public void SetSiblingIndex(int index)
		{
			if (pParent == null) {
				return;
			}
			pParent.children.Remove(this);
			pParent.children.Insert(Mathf.Min(index, pParent.children.Count), this);
		}

		public Vector3 lossyScale {
			get {
				Vector3 ps = pParent == null ? Vector3.one : pParent.lossyScale;
				return Vector3.Scale(ps, localScale);
			}
		}

		public Vector3 position {
			get { return pParent == null ? localPosition : pParent.TransformPoint(localPosition); }
			set { localPosition = pParent == null ? value : pParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return pParent == null ? localRotation : pParent.rotation * localRotation; }
			set { localRotation = pParent == null ? value : Quaternion.Inverse(pParent.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) {
				localRotation = localRotation * q;
			} else {
				rotation = q * rotation;
			}
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) {
				rotation = Quaternion.LookRotation(d);
			}
		}

		// A child that the missing prefab would hold is made as a blank object.
		public Transform Find(string path)
		{
			// In this stub a name with no live child creates a new blank object under the current
			// transform and carries on from it, so Find never gives null; Unity's Transform.Find
			// gives null when a name is not found.
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform found = null;
				foreach (Transform child in t.children) {
					if (child.gameObject.name == part && !child.destroyed) {
						found = child;
						break;
					}
				}
				if (found == null) {
					var blank = new GameObject(part);
					blank.transform.SetParent(t, false);
					found = blank.transform;
				}
				t = found;
			}
			return t;
		}
	}

	public enum Space { World, Self }
}
