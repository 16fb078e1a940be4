// Stand-in for the engine (UnityEngine): plain box physics — colliders, rigidbodies, raycasts,
// collision and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	/// <summary>
	/// Only the contact points are carried; Unity's Collision also gives the other collider, its
	/// game object and rigidbody, and the relative velocity.
	/// </summary>
	public class Collision
	{
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	// A world-space oriented box: centre, unit axes and half extents.
	internal struct Box
	{
		public Vector3 c, a0, a1, a2, e;

		public Vector3 Axis( int i ) { return i == 0 ? a0 : i == 1 ? a1 : a2; }

		public Bounds Aabb()
		{
			var ext = new Vector3(
				Mathf.Abs(a0.x) * e.x + Mathf.Abs(a1.x) * e.y + Mathf.Abs(a2.x) * e.z,
				Mathf.Abs(a0.y) * e.x + Mathf.Abs(a1.y) * e.y + Mathf.Abs(a2.y) * e.z,
				Mathf.Abs(a0.z) * e.x + Mathf.Abs(a1.z) * e.y + Mathf.Abs(a2.z) * e.z);
			return new Bounds(c, ext * 2f);
		}

		public static Box Of( Transform t, Vector3 center, Vector3 size )
		{
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale;
			var b = new Box();
			b.c = t.position + r * Vector3.Scale(center, s);
			b.a0 = r * Vector3.right;
			b.a1 = r * Vector3.up;
			b.a2 = r * Vector3.forward;
			Vector3 z = Vector3.Scale(size, s);
			b.e = new Vector3(Mathf.Abs(z.x), Mathf.Abs(z.y), Mathf.Abs(z.z)) * 0.5f;
			return b;
		}

		// Entry distance of a ray (unit direction); false if missed or if the origin is inside.
		public bool Ray( Vector3 o, Vector3 d, out float t, out Vector3 n )
		{
			t = 0f; n = Vector3.zero;
			Vector3 p = c - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for( int i = 0; i < 3; i++ ) {
				Vector3 a = Axis(i);
				float h = e[i], ep = Vector3.Dot(a, p), f = Vector3.Dot(a, d);
				if( System.Math.Abs(f) > 1e-9f ) {
					float t1 = (ep - h) / f, t2 = (ep + h) / f;
					if( t1 > t2 ) { float tmp = t1; t1 = t2; t2 = tmp; }
					if( t1 > tmin ) { tmin = t1; n = f > 0f ? -a : a; }
					if( t2 < tmax ) tmax = t2;
					if( tmin > tmax ) return false;
				}
				else if( System.Math.Abs(ep) > h ) {
					return false;
				}
			}
			if( tmin < 0f ) return false;
			t = tmin;
			return true;
		}

		// Separating axis test; touching boxes do not overlap.
		public static bool Overlap( Box A, Box B )
		{
			Vector3 T = B.c - A.c;
			for( int i = 0; i < 3; i++ ) {
				if( Separates(A.Axis(i), A, B, T) || Separates(B.Axis(i), A, B, T) ) return false;
			}
			for( int i = 0; i < 3; i++ ) {
				for( int j = 0; j < 3; j++ ) {
					Vector3 L = Vector3.Cross(A.Axis(i), B.Axis(j));
					if( L.sqrMagnitude > 1e-8f && Separates(L, A, B, T) ) return false;
				}
			}
			return true;
		}

		private static bool Separates( Vector3 L, Box A, Box B, Vector3 T )
		{
			float rA = 0f, rB = 0f;
			for( int k = 0; k < 3; k++ ) {
				rA += Mathf.Abs(Vector3.Dot(A.Axis(k), L)) * A.e[k];
				rB += Mathf.Abs(Vector3.Dot(B.Axis(k), L)) * B.e[k];
			}
			return Mathf.Abs(Vector3.Dot(T, L)) >= rA + rB;
		}

		public Vector3 Closest( Vector3 q )
		{
			Vector3 d = q - c, r = c;
			for( int i = 0; i < 3; i++ ) {
				Vector3 a = Axis(i);
				r += a * Mathf.Clamp(Vector3.Dot(d, a), -e[i], e[i]);
			}
			return r;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract Box GetBox();

		// The Rigidbody on this object or its nearest ancestor.
		internal Rigidbody Body()
		{
			for( Transform t = transform; t != null; t = t.parent ) {
				var rb = t.GetComponent<Rigidbody>();
				if( rb != null ) return rb;
			}
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Box GetBox() { return Box.Of(transform, center, size); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce( Vector3 force ) { AddForce(force, ForceMode.Force); }

		// Mass is 1.
		public void AddForce( Vector3 force, ForceMode mode )
		{
			switch( mode ) {
				case ForceMode.Force:
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force; break;
			}
		}

		// No rotation is simulated.
		public void AddTorque( Vector3 torque ) { }

		/// <summary>
		/// Both set the transform at once; Unity applies MovePosition and MoveRotation during the
		/// next physics step.
		/// </summary>
		public void MovePosition( Vector3 position ) { transform.position = position; }
		public void MoveRotation( Quaternion rotation ) { transform.rotation = rotation; }
	}

	public static class Physics
	{
		public static bool Raycast( Vector3 origin, Vector3 direction )
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, Mathf.Infinity);
		}

		public static bool Raycast( Vector3 origin, Vector3 direction, float maxDistance )
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance);
		}

		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo )
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
		}

		public static bool Raycast( Ray ray, out RaycastHit hitInfo )
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
		}

		// Nearest hit.
		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance )
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach( var hit in RaycastAll(origin, direction, maxDistance) ) {
				if( !found || hit.distance < hitInfo.distance ) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static RaycastHit[] RaycastAll( Ray ray )
		{
			return RaycastAll(ray.origin, ray.direction, Mathf.Infinity);
		}

		public static RaycastHit[] RaycastAll( Vector3 origin, Vector3 direction )
		{
			return RaycastAll(origin, direction, Mathf.Infinity);
		}

		// Every hit, in collider creation order.
		public static RaycastHit[] RaycastAll( Vector3 origin, Vector3 direction, float maxDistance )
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if( d.sqrMagnitude == 0f ) return hits.ToArray();
			foreach( var col in EngineHost.Live<Collider>() ) {
				if( !col.enabled ) continue;
				float t; Vector3 n;
				if( col.GetBox().Ray(origin, d, out t, out n) && t <= maxDistance ) {
					hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = col });
				}
			}
			return hits.ToArray();
		}

		/// <summary>
		/// Fixed at -9.81 along y; Unity exposes gravity as the settable vector Physics.gravity.
		/// </summary>
		private const float gravity = -9.81f;

		// Pairs that collided, with the body's move at that time: they stay in contact while within
		// that distance, so a settling body does not enter again.
		private static Dictionary<Pair, float> contacts = new Dictionary<Pair, float>();
		// Trigger pairs overlapping at the last step.
		private static HashSet<Pair> triggers = new HashSet<Pair>();

		private struct Pair : System.IEquatable<Pair>
		{
			public Collider a, b;
			public Pair( Collider x, Collider y )
			{
				// Unordered: the older object first.
				if( x.instanceId <= y.instanceId ) { a = x; b = y; } else { a = y; b = x; }
			}
			public bool Equals( Pair o ) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override int GetHashCode() { return a.instanceId * 31 + b.instanceId; }
		}

		private struct Entry
		{
			public Collider col;
			public Rigidbody body;
		}

		// One fixed step: moves the non-kinematic bodies, stops them on contact, sends the messages.
		internal static void Step( float dt )
		{
			var cols = new List<Entry>();
			foreach( var col in EngineHost.Live<Collider>() ) {
				if( col.enabled ) cols.Add(new Entry { col = col, body = col.Body() });
			}

			var newContacts = new Dictionary<Pair, float>();
			foreach( var rb in new List<Rigidbody>(EngineHost.Live<Rigidbody>()) ) {
				if( rb == null || rb.isKinematic ) continue;
				if( rb.useGravity ) rb.velocity += new Vector3(0f, gravity * dt, 0f);
				Vector3 move = rb.velocity * dt;
				Vector3 last = rb.transform.position;
				rb.transform.position = last + move;

				var hits = new List<Collider>();
				var own = new List<Collider>();
				var contactAt = new List<ContactPoint>();
				foreach( var mine in cols ) {
					if( mine.col == null || mine.body != rb || mine.col.isTrigger ) continue;
					Box now = mine.col.GetBox();
					Box before = now;
					before.c -= move;
					foreach( var other in cols ) {
						if( other.col == null || other.body == rb || other.col.isTrigger ) continue;
						Box ob = other.col.GetBox();
						if( !Box.Overlap(now, ob) || Box.Overlap(before, ob) ) continue;
						Vector3 p = ob.Closest(before.c);
						Vector3 n = (before.c - p).normalized;
						if( n.sqrMagnitude == 0f ) n = (-move).normalized;
						hits.Add(other.col);
						own.Add(mine.col);
						contactAt.Add(new ContactPoint { point = p, normal = n });
					}
				}
				if( hits.Count == 0 ) continue;

				// A hit body goes back to where it was and loses all its velocity, with no sliding
				// or bounce as Unity's solver would give.
				rb.transform.position = last;
				rb.velocity = Vector3.zero;
				for( int i = 0; i < hits.Count; i++ ) {
					var pair = new Pair(own[i], hits[i]);
					if( newContacts.ContainsKey(pair) ) continue;
					newContacts[pair] = move.magnitude;
					if( contacts.ContainsKey(pair) ) continue;
					var cp = contactAt[i];
					var toOther = new ContactPoint { point = cp.point, normal = -cp.normal };
					// Only the Enter messages are sent; Unity also sends OnCollisionStay while in
					// contact and OnCollisionExit when it ends.
					Send(own[i], "OnCollisionEnter", new Collision { contacts = new[] { cp } });
					Send(hits[i], "OnCollisionEnter", new Collision { contacts = new[] { toOther } });
				}
			}
			foreach( var kv in contacts ) {
				Pair p = kv.Key;
				if( newContacts.ContainsKey(p) || !Live(p.a) || !Live(p.b) ) continue;
				Box near = p.a.GetBox();
				near.e += Vector3.one * kv.Value;
				if( Box.Overlap(near, p.b.GetBox()) ) newContacts[p] = kv.Value;
			}
			contacts = newContacts;

			var newTriggers = new HashSet<Pair>();
			var boxes = new Box[cols.Count];
			for( int i = 0; i < cols.Count; i++ ) {
				if( cols[i].col != null ) boxes[i] = cols[i].col.GetBox();
			}
			for( int i = 0; i < cols.Count; i++ ) {
				var t = cols[i];
				if( t.col == null || !t.col.isTrigger ) continue;
				for( int j = 0; j < cols.Count; j++ ) {
					var o = cols[j];
					if( i == j || o.col == null || (o.col.isTrigger && j < i) ) continue;
					if( t.body == null && o.body == null ) continue;
					if( t.body != null && t.body == o.body ) continue;
					if( t.col == null || t.col.gameObject == o.col.gameObject ) continue;
					if( !Box.Overlap(boxes[i], boxes[j]) ) continue;
					var pair = new Pair(t.col, o.col);
					newTriggers.Add(pair);
					if( triggers.Contains(pair) ) continue;
					// Likewise only OnTriggerEnter: this stub never sends OnTriggerStay or
					// OnTriggerExit, which Unity does.
					Send(t.col, "OnTriggerEnter", o.col);
					Send(o.col, "OnTriggerEnter", t.col);
				}
			}
			triggers = newTriggers;
		}

		private static bool Live( Collider c )
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		private static void Send( Collider to, string message, object arg )
		{
			if( to != null ) to.gameObject.SendMessage(message, arg);
		}
	}
}
