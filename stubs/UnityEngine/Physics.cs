// Stand-in for the Unity engine, which no registry serves: rays and sphere overlaps against the
// box colliders in the scene, each box turned as its object is.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component
	{
	}

	/// <summary>A box of the given size about center, along the object's own axes.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		Vector3 ToLocal (Vector3 point)
		{
			return transform.InverseTransformPoint (point) - center;
		}

		internal bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			Vector3 origin = ToLocal (ray.origin);
			Vector3 direction = Quaternion.Inverse (transform.rotation) * ray.direction;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] normal = new float[3];
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-9f) {
					if (Math.Abs (o [i]) > half [i])
						return false;
					continue;
				}
				float t1 = (-half [i] - o [i]) / d [i], t2 = (half [i] - o [i]) / d [i];
				if (Math.Min (t1, t2) > near) {
					near = Math.Min (t1, t2);
					normal = new float[3];
					normal [i] = d [i] > 0 ? -1 : 1;
				}
				far = Math.Min (far, Math.Max (t1, t2));
			}
			// A ray that starts inside the box does not hit it.
			if (near > far || near < 0)
				return false;
			hit.distance = near;
			hit.point = ray.origin + ray.direction * near;
			hit.normal = transform.rotation * new Vector3 (normal [0], normal [1], normal [2]);
			hit.collider = this;
			return true;
		}

		internal bool Touches (Vector3 position, float radius)
		{
			Vector3 p = ToLocal (position);
			Vector3 closest = new Vector3 (Math.Clamp (p.x, -size.x / 2, size.x / 2), Math.Clamp (p.y, -size.y / 2, size.y / 2), Math.Clamp (p.z, -size.z / 2, size.z / 2));
			return Vector3.Distance (p, closest) <= radius;
		}
	}

	public static class Physics
	{
		static List<BoxCollider> Boxes (int layerMask)
		{
			List<BoxCollider> boxes = new List<BoxCollider> ();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider> ())
				if ((layerMask & (1 << box.gameObject.layer)) != 0)
					boxes.Add (box);
			return boxes;
		}

		/// <summary>The nearest hit within maxDistance on the layers in the mask.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			bool found = false;
			foreach (BoxCollider box in Boxes (layerMask)) {
				RaycastHit hit;
				if (box.Raycast (ray, out hit) && hit.distance <= maxDistance && (!found || hit.distance < hitInfo.distance)) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask)
		{
			return Boxes (layerMask).FindAll (box => box.Touches (position, radius)).ToArray ();
		}
	}
}
