// Stand-in for the physics engine behind UnityEngine's 3D physics (PhysX's simulation step): after
// FixedUpdate each frame it moves the Rigidbodies (gravity, velocity, stopping on solid BoxColliders, friction on floors,
// OnCollisionEnter) and raises OnTriggerEnter/Stay/Exit. Boxes are axis-aligned (their rotated bounds); the
// ones that do not move by themselves are kept in a grid of unit cells, which Physics.Raycast uses too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsWorld
	{
		/// A BoxCollider with its world bounds. mover is the object with a Rigidbody or character controller
		/// it belongs to (itself or a parent), or null for a static box: that one keeps the state it was
		/// measured in and the grid cells it is filed in.
		internal sealed class Entry
		{
			public BoxCollider box;
			public Transform transform;
			public GameObject mover;
			public Vector3 min, max;
			public State state;
			public int x0, x1, y0, y1;
			public bool large;
			public int stamp;
		}

		/// What a box's bounds depend on: its transform's parent and local pose, and the box's center and size.
		internal struct State
		{
			public Transform parent;
			Vector3 position, scale, center, size;
			Quaternion rotation;

			public static State Of(Transform t, BoxCollider box)
			{
				return new State { parent = t.parent, position = t.localPosition, rotation = t.localRotation, scale = t.localScale,
					center = box != null ? box.center : default, size = box != null ? box.size : default };
			}

			public bool Same(Transform t, BoxCollider box)
			{
				return ReferenceEquals(t.parent, parent) && t.localPosition.Equals(position) && t.localRotation.Equals(rotation)
					&& t.localScale.Equals(scale) && (ReferenceEquals(box, null) || box.center.Equals(center) && box.size.Equals(size));
			}
		}

		const int MaxCells = 256;
		static readonly Dictionary<long, List<Entry>> grid = new Dictionary<long, List<Entry>>();
		static readonly List<Entry> statics = new List<Entry>(), large = new List<Entry>(), moving = new List<Entry>();
		/// The parents of the static boxes, with the state they had when their boxes were measured.
		static readonly Dictionary<Transform, State> parents = new Dictionary<Transform, State>(ReferenceEqualityComparer.Instance);
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly List<Entry> found = new List<Entry>();
		static Dictionary<(int, int), (Entry, Entry)> pairs = new Dictionary<(int, int), (Entry, Entry)>();
		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
		static int stamp, seenId;

		/// Called once by EngineHost.
		internal static void Attach() { EngineHost.PhysicsStep += Step; }

		static void Step()
		{
			Sync();
			Refresh();
			bodies.RemoveAll(rb => rb.destroyed);
			moving.RemoveAll(e => e.box.destroyed);
			var touched = new HashSet<(int, int)>();
			foreach (Rigidbody rb in bodies.ToArray()) Move(rb, EngineHost.FrameTime, touched);
			contacts = touched;
			foreach (Entry e in moving) Measure(e);
			Triggers();
		}

		/// Takes in the objects made since the last call: they are at the end of the live list, since instance
		/// ids only grow.
		internal static void Sync()
		{
			List<GameObject> live = GameObject.live;
			int first = live.Count;
			while (first > 0 && live[first - 1].GetInstanceID() > seenId) first--;
			if (first == live.Count) return;
			seenId = live[live.Count - 1].GetInstanceID();
			var poses = new Dictionary<Transform, Pose>(ReferenceEqualityComparer.Instance);
			for (int i = first; i < live.Count; i++)
			{
				GameObject go = live[i];
				if (go.destroyed) continue;
				GameObject mover = null;
				for (Transform t = go.transform; t != null && mover == null; t = t.parent)
					if (IsMover(t.gameObject)) mover = t.gameObject;
				foreach (Component c in go.components)
				{
					if (c is Rigidbody rb && !rb.destroyed) bodies.Add(rb);
					if (!(c is BoxCollider box) || box.destroyed) continue;
					var e = new Entry { box = box, transform = go.transform, mover = mover };
					if (mover != null) { Measure(e); moving.Add(e); continue; }
					e.state = State.Of(go.transform, box);
					Measure(e, poses);
					File(e);
					statics.Add(e);
					for (Transform p = go.transform.parent; p != null && !parents.ContainsKey(p); p = p.parent) parents[p] = State.Of(p, null);
				}
			}
		}

		static bool IsMover(GameObject go)
		{
			foreach (Component c in go.components)
				if (!c.destroyed && (c is Rigidbody || c is MonoBehaviour && c.GetType().Name == "RaycastCharacterController")) return true;
			return false;
		}

		/// Re-files the static boxes whose transform or box changed, and drops the destroyed ones (and parents).
		/// When a parent moved, or a box changed parent (it may have joined a mover), everything is taken in anew.
		static void Refresh()
		{
			foreach (var pair in parents)
			{
				if (pair.Key.destroyed) parents.Remove(pair.Key);
				else if (!pair.Value.Same(pair.Key, null)) { Rebuild(); return; }
			}
			int kept = 0;
			for (int i = 0; i < statics.Count; i++)
			{
				Entry e = statics[i];
				if (e.box.destroyed) { Unfile(e); continue; }
				statics[kept++] = e;
				Transform t = e.transform;
				if (e.state.Same(t, e.box)) continue;
				if (!ReferenceEquals(t.parent, e.state.parent)) { Rebuild(); return; }
				e.state = State.Of(t, e.box);
				Unfile(e);
				Measure(e);
				File(e);
			}
			statics.RemoveRange(kept, statics.Count - kept);
		}

		static void Rebuild()
		{
			grid.Clear(); statics.Clear(); large.Clear(); moving.Clear(); parents.Clear(); bodies.Clear();
			seenId = 0;
			Sync();
		}

		static void File(Entry e)
		{
			if (Cells(e.min, e.max, out e.x0, out e.x1, out e.y0, out e.y1) > MaxCells) { e.large = true; large.Add(e); return; }
			for (int x = e.x0; x <= e.x1; x++)
				for (int y = e.y0; y <= e.y1; y++)
				{
					if (!grid.TryGetValue(Key(x, y), out List<Entry> cell)) grid[Key(x, y)] = cell = new List<Entry>();
					cell.Add(e);
				}
		}

		static void Unfile(Entry e)
		{
			if (e.large) { e.large = false; large.Remove(e); return; }
			for (int x = e.x0; x <= e.x1; x++)
				for (int y = e.y0; y <= e.y1; y++)
					grid[Key(x, y)].Remove(e);
		}

		static long Key(int x, int y) { return ((long)x << 32) | (uint)y; }

		/// The unit cells a box covers (a box reaching exactly to a cell's edge leaves that cell out).
		static long Cells(Vector3 min, Vector3 max, out int x0, out int x1, out int y0, out int y1)
		{
			x0 = (int)Math.Floor(Math.Max(min.x, -1e9f)); x1 = Math.Max(x0, (int)Math.Ceiling(Math.Min(max.x, 1e9f)) - 1);
			y0 = (int)Math.Floor(Math.Max(min.y, -1e9f)); y1 = Math.Max(y0, (int)Math.Ceiling(Math.Min(max.y, 1e9f)) - 1);
			return (long)(x1 - x0 + 1) * (y1 - y0 + 1);
		}

		/// Sets the entry's world bounds from its transform: the axis-aligned bounds of the (rotated) box. With
		/// poses, the parents' world poses are taken from (and kept in) that table, for many boxes at once.
		static void Measure(Entry e, Dictionary<Transform, Pose> poses = null)
		{
			BoxCollider box = e.box;
			Transform t = e.transform;
			Pose pose = poses != null ? World(t, poses) : new Pose(t.position, t.rotation, t.lossyScale);
			Vector3 s = pose.scale, size = box.size, c = pose.position, offset = box.center;
			Quaternion q = pose.rotation;
			Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
			if (!Identity(q))
			{
				Vector3 a = q * new Vector3(h.x, 0, 0), b = q * new Vector3(0, h.y, 0), d = q * new Vector3(0, 0, h.z);
				h = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(d.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(d.y),
					Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(d.z));
			}
			if (offset != Vector3.zero) c += q * new Vector3(offset.x * s.x, offset.y * s.y, offset.z * s.z);
			e.min = c - h;
			e.max = c + h;
		}

		internal readonly record struct Pose(Vector3 position, Quaternion rotation, Vector3 scale);

		/// The transform's world position, rotation and scale as Transform computes them, each parent's once.
		static Pose World(Transform t, Dictionary<Transform, Pose> poses)
		{
			Transform parent = t.parent;
			if (parent == null) return new Pose(t.localPosition, t.localRotation, t.localScale);
			if (!poses.TryGetValue(parent, out Pose p)) poses[parent] = p = World(parent, poses);
			Vector3 l = t.localPosition, ls = t.localScale, s = p.scale;
			var local = new Vector3(l.x * s.x, l.y * s.y, l.z * s.z);
			bool straight = Identity(p.rotation);
			return new Pose(p.position + (straight ? local : p.rotation * local), straight ? t.localRotation : p.rotation * t.localRotation,
				new Vector3(ls.x * s.x, ls.y * s.y, ls.z * s.z));
		}

		static bool Identity(Quaternion q) { return q.x == 0f && q.y == 0f && q.z == 0f; }

		static bool Live(Entry e)
		{
			return !e.box.destroyed && e.box.enabled && !e.box.gameObject.destroyed && e.box.gameObject.activeInHierarchy;
		}

		/// Overlap with some depth in x and y (boxes that only touch do not overlap); touching counts in z.
		static bool Overlap(Entry a, Vector3 min, Vector3 max)
		{
			return a.min.x < max.x && min.x < a.max.x && a.min.y < max.y && min.y < a.max.y && a.min.z <= max.z && min.z <= a.max.z;
		}

		/// The entries that may meet the given bounds: the grid's boxes there, the large ones, the movers' (live
		/// ones only). The list is reused by the next query.
		internal static List<Entry> Query(Vector3 min, Vector3 max)
		{
			found.Clear();
			stamp++;
			if (Cells(min, max, out int x0, out int x1, out int y0, out int y1) > MaxCells) Add(statics);
			else
				for (int x = x0; x <= x1; x++)
					for (int y = y0; y <= y1; y++)
						if (grid.TryGetValue(Key(x, y), out List<Entry> cell)) Add(cell);
			Add(large);
			Add(moving);
			return found;
		}

		static void Add(List<Entry> entries)
		{
			foreach (Entry e in entries)
				if (e.stamp != stamp && Live(e)) { e.stamp = stamp; found.Add(e); }
		}

		/// The default physic material's friction: a body resting on a floor loses sliding speed.
		const float Friction = 0.6f;

		/// Gravity, then the move by velocity, x then y then z; a body with a solid box of its own stops at the
		/// solid boxes of other objects that it did not already overlap, and loses that part of its velocity;
		/// stopped on a floor, it loses some of its sliding speed to friction.
		static void Move(Rigidbody rb, float dt, HashSet<(int, int)> touched)
		{
			if (rb.destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) return;
			if (rb.useGravity) rb.velocity += Physics.gravity * dt;
			Transform t = rb.transform;
			Entry own = moving.Find(e => e.box.gameObject == rb.gameObject && !e.box.isTrigger && Live(e));
			if (own == null) { t.position += rb.velocity * dt; return; }
			Vector3 v = rb.velocity, impact = v;
			for (int axis = 0; axis < 3; axis++)
			{
				float step = Get(v, axis) * dt;
				if (step == 0f) continue;
				Measure(own);
				var before = new HashSet<Entry>(Solids(own, 1e-3f));
				Vector3 pos = t.position;
				t.position = With(pos, axis, Get(pos, axis) + step);
				Measure(own);
				float back = 0f;
				var hits = new List<Entry>();
				foreach (Entry e in Solids(own, 0f))
				{
					if (before.Contains(e)) continue;
					hits.Add(e);
					float depth = step > 0 ? Get(e.min, axis) - Get(own.max, axis) : Get(e.max, axis) - Get(own.min, axis);
					back = step > 0 ? Math.Min(back, depth) : Math.Max(back, depth);
				}
				if (hits.Count == 0) continue;
				back = step > 0 ? Math.Max(back, -step) : Math.Min(back, -step);
				t.position = With(pos, axis, Get(pos, axis) + step + back);
				v = With(v, axis, 0f);
				if (axis == 1 && step < 0)
				{
					float slow = Friction * -Physics.gravity.y * dt;
					v = new Vector3(Math.Sign(v.x) * Math.Max(0f, Math.Abs(v.x) - slow), v.y, Math.Sign(v.z) * Math.Max(0f, Math.Abs(v.z) - slow));
				}
				foreach (Entry e in hits)
					if (touched.Add((rb.GetInstanceID(), e.box.GetInstanceID())) && !contacts.Contains((rb.GetInstanceID(), e.box.GetInstanceID())))
						Collide(rb, own, e, impact);
			}
			rb.velocity = v;
			Measure(own);
		}

		/// The solid boxes of other objects that overlap the body's box (shrunk by the margin on each side, so
		/// that a body left resting a rounding error deep in the floor is not taken as being inside it).
		static List<Entry> Solids(Entry own, float margin)
		{
			var solids = new List<Entry>();
			Vector3 min = own.min + Vector3.one * margin, max = own.max - Vector3.one * margin;
			foreach (Entry e in Query(own.min, own.max))
				if (!e.box.isTrigger && (e.mover == null || e.mover != own.mover) && Overlap(e, min, max)) solids.Add(e);
			return solids;
		}

		/// OnCollisionEnter on both objects, each told of the other's collider and rigidbody.
		static void Collide(Rigidbody rb, Entry own, Entry other, Vector3 velocity)
		{
			Rigidbody otherBody = other.mover != null ? other.mover.GetComponent<Rigidbody>() : null;
			Vector3 otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
			Send(rb.gameObject, "OnCollisionEnter", new Collision(other.box, otherBody, otherVelocity - velocity));
			Send(other.box.gameObject, "OnCollisionEnter", new Collision(own.box, rb, velocity - otherVelocity));
			if (other.mover != null && other.mover != other.box.gameObject)
				Send(other.mover, "OnCollisionEnter", new Collision(own.box, rb, velocity - otherVelocity));
		}

		/// The pairs of overlapping boxes with a mover on one side and a trigger on one side: Enter on the first
		/// step, Stay after, Exit once they part (or one is disabled, inactive or destroyed).
		static void Triggers()
		{
			var now = new Dictionary<(int, int), (Entry, Entry)>();
			foreach (Entry a in moving.ToArray())
			{
				if (!Live(a)) continue;
				foreach (Entry b in Query(a.min, a.max))
				{
					if (b == a || (b.mover == a.mover) || (!a.box.isTrigger && !b.box.isTrigger) || !Overlap(b, a.min, a.max)) continue;
					int ia = a.box.GetInstanceID(), ib = b.box.GetInstanceID();
					now[ia < ib ? (ia, ib) : (ib, ia)] = ia < ib ? (a, b) : (b, a);
				}
			}
			Dictionary<(int, int), (Entry, Entry)> before = pairs;
			pairs = now;
			foreach (var pair in now)
			{
				(Entry a, Entry b) = pair.Value;
				if (!Live(a) || !Live(b)) continue;
				string message = before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				Notify(a, message, b.box);
				Notify(b, message, a.box);
			}
			foreach (var pair in before)
			{
				if (now.ContainsKey(pair.Key)) continue;
				(Entry a, Entry b) = pair.Value;
				Notify(a, "OnTriggerExit", b.box);
				Notify(b, "OnTriggerExit", a.box);
			}
		}

		/// The message goes to the collider's object and, for a child's collider, to its mover too.
		static void Notify(Entry e, string message, Collider other)
		{
			Send(e.box.gameObject, message, other);
			if (e.mover != null && e.mover != e.box.gameObject) Send(e.mover, message, other);
		}

		/// Calls the message on every MonoBehaviour of an active object (disabled ones too, as Unity does).
		static void Send(GameObject go, string message, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.Call(mb, message, arg);
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static Vector3 With(Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
			return v;
		}
	}
}
