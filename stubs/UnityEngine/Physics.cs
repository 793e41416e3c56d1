// Stand-in for Unity's engine (not rebuilt here): 2D box colliders, trigger contacts (Engine.cs
// sends OnTriggerEnter2D), circle casts and point queries, and the camera's screen mapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour { }

	/// <summary>A box of size around offset (local units); rotation is ignored.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector2 centre = transform.TransformPoint(offset);
			var scale = transform.lossyScale;
			var half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
			min = centre - half;
			max = centre + half;
		}
	}

	/// <summary>False when nothing was hit.</summary>
	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D collider, float distance)
		{
			this.collider = collider;
			this.distance = distance;
		}

		public Collider2D collider { get; }
		public float distance { get; }
		public Transform transform => collider?.transform;

		public static implicit operator bool(RaycastHit2D hit) => !(hit.collider is null);
	}

	public static class Physics2D
	{
		const float CastLength = 100;

		/// <summary>Every collider a circle of radius meets moving from origin along direction, nearest first.</summary>
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction)
		{
			var d = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in Engine.Colliders())
			{
				c.Bounds(out var min, out var max);
				float near = 0, far = CastLength;
				if (Slab(origin.x, d.x, min.x - radius, max.x + radius, ref near, ref far) && Slab(origin.y, d.y, min.y - radius, max.y + radius, ref near, ref far))
					hits.Add(new RaycastHit2D(c, near));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Slab(float from, float dir, float low, float high, ref float near, ref float far)
		{
			if (Math.Abs(dir) < 1e-6f)
				return from >= low && from <= high;
			float a = (low - from) / dir, b = (high - from) / dir;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}

		/// <summary>Every collider containing the world point, in creation order.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Engine.Colliders().Where(c =>
			{
				c.Bounds(out var min, out var max);
				return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
			}).ToArray<Collider2D>();
		}
	}

	/// <summary>
	/// An orthographic camera: orthographicSize world units above its centre fill half the screen's height.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The first camera on an active scene object.</summary>
		public static Camera main => Object.FindObjectOfType<Camera>();

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixels = Screen.height / 2f / orthographicSize;
			var centre = transform.position;
			return new Vector3((position.x - centre.x) * pixels + Screen.width / 2f, (position.y - centre.y) * pixels + Screen.height / 2f, position.z);
		}
	}
}
