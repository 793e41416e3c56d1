// Stand-in for Unity's engine (not rebuilt here): Transform, the hierarchy with local and world
// position, rotation (about z) and scale composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale relative to the parent; enumerates its children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _parent is null ? localRotation : Quaternion.Multiply(_parent.rotation, localRotation);
			set => localRotation = _parent is null ? value : Quaternion.Multiply(_parent.rotation.Inverse(), value);
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 up => rotation.Rotate(new Vector3(0, 1));

		/// <summary>Setting keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get => _parent;
			set => SetParent(value, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = parent is null ? scale : Vector3.Divide(scale, parent.lossyScale);
			}
			if (was != go.activeInHierarchy)
				Engine.ActiveChanged(go, !was);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			var p = localPosition + localRotation.Rotate(Vector3.Scale(localScale, point));
			return _parent is null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = _parent is null ? point : _parent.InverseTransformPoint(point);
			return Vector3.Divide(localRotation.Inverse().Rotate(p - localPosition), localScale);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>A snapshot of the children, so they may be moved or destroyed while enumerating.</summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
