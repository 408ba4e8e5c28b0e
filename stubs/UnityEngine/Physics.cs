// Stand-in for UnityEngine's 3D physics (Physics, Collider, BoxCollider, Rigidbody, Collision, RaycastHit): the
// state the game sets, and Physics.Raycast (with or without the hit) against the BoxColliders of active objects
// by layer. The step that moves Rigidbodies and raises the collision and trigger messages is PhysicsWorld.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		/// A force over one physics step (Unity's ForceMode.Force); a kinematic body is not moved by forces.
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass;
		}

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		public void AddTorque(Vector3 torque)
		{
			if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / mass;
		}
	}

	/// What OnCollisionEnter gets: the other collider, its rigidbody (or null) and the relative velocity.
	public class Collision
	{
		public Collision(Collider collider, Rigidbody rigidbody, Vector3 relativeVelocity)
		{
			this.collider = collider;
			this.rigidbody = rigidbody;
			this.relativeVelocity = relativeVelocity;
		}

		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Vector3 relativeVelocity { get; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	/// What a Raycast met: the collider, the point and the distance along the ray.
	public struct RaycastHit
	{
		public RaycastHit(Collider collider, Vector3 point, float distance)
		{
			this.collider = collider;
			this.point = point;
			this.distance = distance;
		}

		public Collider collider { get; }
		public Vector3 point { get; }
		public float distance { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// True when the ray meets an enabled BoxCollider of an active object whose layer is in layerMask,
		/// within maxDistance. Triggers count; a box the ray starts inside does not, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Raycast(origin, direction, out _, maxDistance, layerMask, QueryTriggerInteraction.Collide);
		}

		/// As Raycast above, with the nearest hit told in hitInfo; Ignore leaves triggers out.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
			QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = default;
			float length = direction.magnitude;
			if (length < 1e-6f) return false;
			Vector3 dir = direction / length;
			PhysicsWorld.Sync();
			Vector3 end = origin + dir * Math.Min(maxDistance, 1e9f);
			// The boxes near the segment, padded: the grid is as of the frame's physics step, and a box
			// may have moved a little since (the test itself takes its present place).
			Vector3 pad = Vector3.one * 0.25f;
			Vector3 min = new Vector3(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y), Math.Min(origin.z, end.z)) - pad;
			Vector3 max = new Vector3(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y), Math.Max(origin.z, end.z)) + pad;
			float best = float.PositiveInfinity;
			foreach (PhysicsWorld.Entry e in PhysicsWorld.Query(min, max))
			{
				if ((layerMask & (1 << e.box.gameObject.layer)) == 0) continue;
				if (e.box.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
				float d = Hits(e.box, origin, dir, maxDistance);
				if (d >= 0f && d < best) { best = d; hitInfo = new RaycastHit(e.box, origin + dir * d, d); }
			}
			return best < float.PositiveInfinity;
		}

		/// The distance along the ray to where it enters the box, or -1 when it misses.
		static float Hits(BoxCollider box, Vector3 origin, Vector3 dir, float maxDistance)
		{
			// Take the ray into the box's own space, from the root down. The ray's parameter stays the world
			// distance, since the direction is carried through the same linear maps without normalising.
			var chain = new List<Transform>();
			for (Transform t = box.transform; t != null; t = t.parent) chain.Add(t);
			Vector3 o = origin, d = dir;
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				Transform t = chain[i];
				Vector3 s = t.localScale;
				if (s.x == 0f || s.y == 0f || s.z == 0f) return -1f;
				Quaternion inverse = Quaternion.Inverse(Quaternion.Normalize(t.localRotation));
				o = Divide(inverse * (o - t.localPosition), s);
				d = Divide(inverse * d, s);
			}
			Vector3 c = box.center, size = box.size;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			if (!Slab(o.x, d.x, c.x, Math.Abs(size.x) / 2f, ref enter, ref exit)) return -1f;
			if (!Slab(o.y, d.y, c.y, Math.Abs(size.y) / 2f, ref enter, ref exit)) return -1f;
			if (!Slab(o.z, d.z, c.z, Math.Abs(size.z) / 2f, ref enter, ref exit)) return -1f;
			return enter >= 0f && enter <= maxDistance ? enter : -1f;
		}

		/// Narrows [enter, exit] to where the ray is between the two faces of one axis.
		static bool Slab(float origin, float dir, float center, float half, ref float enter, ref float exit)
		{
			float min = center - half, max = center + half;
			if (Math.Abs(dir) < 1e-12f) return origin >= min && origin <= max;
			float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			enter = Math.Max(enter, t1);
			exit = Math.Min(exit, t2);
			return enter <= exit;
		}

		static Vector3 Divide(Vector3 v, Vector3 s) { return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z); }
	}
}
