// Stand-in for Unity's Transform: the hierarchy (parent, children, paths) and plain position/rotation/scale values (world = parent's + local).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// Unlike Unity, world position here ignores the parent's rotation and scale and is just
		/// the parent's position plus localPosition; TransformPoint and worldToLocalMatrix likewise
		/// only translate.
		/// </summary>
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
			set { localPosition = parentValue == null ? value : value - parentValue.position; }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => Find(name);
		public Vector3 TransformPoint(Vector3 p) => position + p;
		public Matrix4x4 worldToLocalMatrix => Matrix4x4.Translate(-position);
		public void SetParent(Transform newParent) => SetParent(newParent, true);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			for (Transform t = newParent; t != null; t = t.parentValue)
			{
				if (t == this)
				{
					return;
				}
			}
			if (newParent == parentValue)
			{
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			parentValue?.children.Remove(this);
			parentValue = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			PlayerLoop.Sync(gameObject);
		}

		static float Div(float a, float b) => b == 0f ? a : a / b;

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length > 0)
				{
					// Unity's Find returns null for a missing child; here a missing name goes to
					// Blank.Child, and null results only if that gives null.
					t = t.children.Find(c => c.name == part && !c.destroyedFlag) ?? Blank.Child(t.gameObject, part, t.gameObject.fillDepth);
					if (t == null)
					{
						return null;
					}
				}
			}
			return t;
		}
	}
}
