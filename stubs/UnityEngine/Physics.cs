// Stand-in for the Unity engine: box colliders and the ray cast against them.
using System;

namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box of size, centred on its transform.
	/// </summary>
	public class Collider : Component
	{
		/// <summary>
		/// Float error left by moving in frame-sized steps: boxes that touch no closer than this
		/// don't overlap.
		/// </summary>
		const float k_Tolerance = 0.0001f;

		public Vector3 size = Vector3.one;

		internal bool Overlaps(Collider other)
		{
			Vector3 distance = transform.position - other.transform.position;
			Vector3 reach = (size + other.size) * 0.5f;
			return Math.Abs(distance.x) < reach.x - k_Tolerance && Math.Abs(distance.y) < reach.y - k_Tolerance && Math.Abs(distance.z) < reach.z - k_Tolerance;
		}

		/// <summary>
		/// How far along the ray it enters this box, or -1 when it misses or starts inside.
		/// </summary>
		internal float Entry(Vector3 origin, Vector3 direction)
		{
			Vector3 centre = transform.position;
			float[] start = { origin.x - centre.x, origin.y - centre.y, origin.z - centre.z };
			float[] step = { direction.x, direction.y, direction.z };
			float[] half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float near = float.MinValue;
			float far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				if (step[axis] == 0.0f)
				{
					if (Math.Abs(start[axis]) > half[axis])
					{
						return -1.0f;
					}

					continue;
				}

				float a = (-half[axis] - start[axis]) / step[axis];
				float b = (half[axis] - start[axis]) / step[axis];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}

			return near >= 0.0f && near <= far ? near : -1.0f;
		}
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest active collider that the ray enters within maxDistance, skipping a box that
		/// holds the origin.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			direction = direction * (1.0f / Vector3.Distance(direction, Vector3.zero));
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Component component in Engine.s_Components)
			{
				if (component is Collider collider && component.gameObject.activeInHierarchy)
				{
					float entry = collider.Entry(origin, direction);
					if (entry >= 0.0f && entry <= maxDistance && entry < nearest)
					{
						nearest = entry;
						hitInfo.transform = collider.transform;
					}
				}
			}

			return hitInfo.transform != null;
		}
	}
}
