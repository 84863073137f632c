// Stand-in for Unity's Transform and RectTransform: the hierarchy with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
			parentTransform = t.parentTransform;
			children = t.children;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(t)] = this;
			foreach (Transform child in children) child.parentTransform = this;
		}

		internal void SetParentRaw(Transform value)
		{
			children = new List<Transform>();
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Transform parent
		{
			get { return parentTransform; }
			// Only world position and rotation survive the change of parent in this stub. Unity's
			// parent setter also keeps the world scale by adjusting localScale.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
					Runtime.SetInScene(gameObject, value.gameObject.inScene);
				}
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? q : parentTransform.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
			q = Quaternion.Inverse(localRotation) * q;
			return new Vector3(Divide(q.x, localScale.x), Divide(q.y, localScale.y), Divide(q.z, localScale.z));
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		/// <summary>
		/// In this stub it is simply localPosition. In Unity it is measured from the anchors'
		/// reference point, not from the parent's pivot.
		/// </summary>
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
