// Stand-in for UnityEngine.Transform: a real hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTrans;
		Vector3 pos, scale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		static int changes;
		int changed;
		public Vector3 localPosition { get { return pos; } set { pos = value; changed = ++changes; } }
		public Quaternion localRotation { get { return rot; } set { rot = value; changed = ++changes; } }
		public Vector3 localScale { get { return scale; } set { scale = value; changed = ++changes; } }
		/// <summary>Changes whenever this transform or one above it moves, turns, scales or changes parent.</summary>
		internal int Stamp { get { int s = 0; for (Transform t = this; t != null; t = t.parentTrans) s = System.Math.Max(s, t.changed); return s; } }

		public Transform parent
		{
			get { return parentTrans; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentTrans != null) parentTrans.children.Remove(this);
				parentTrans = value;
				if (value != null) value.children.Add(this);
				GameObject.activations++;
				position = p; rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTrans == null ? localPosition : parentTrans.TransformPoint(localPosition); }
			set { localPosition = parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTrans == null ? localRotation : parentTrans.rotation * localRotation; }
			set { localRotation = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTrans == null ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>
		/// Scales by lossyScale along this transform's own axes, so rotations nested under a
		/// non-uniform scale give no skew, unlike Unity's full matrix.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public void LookAt(Vector3 worldPosition) { if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position); }

		public Transform root { get { return parentTrans == null ? this : parentTrans.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
