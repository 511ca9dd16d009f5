// Stand-in for the Unity engine's physics: a rigidbody moves by its velocity, a collider is a box
// round its object's position, triggers fire when two colliders of different bodies start to
// overlap, and a ray hits the nearest collider.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Behaviour
	{
		public Vector3 velocity;
	}

	public struct Bounds
	{
		public Vector3 center, size;
	}

	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds { center = transform.position, size = size }; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		/// <summary>Moves the bodies, then sends OnTriggerEnter to both sides of each new overlap.
		/// Colliders of one body, or of none, do not meet.</summary>
		internal static void step ()
		{
			foreach (Rigidbody r in Engine.live ().OfType<Rigidbody> ())
				r.transform.position += r.velocity * Time.deltaTime;
			Collider[] all = Engine.live ().OfType<Collider> ().ToArray ();
			Rigidbody[] body = all.Select (c => c.GetComponentInParent<Rigidbody> ()).ToArray ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (body [i] != body [j] && overlap (all [i].bounds, all [j].bounds)) {
						now.Add ((all [i], all [j]));
						if (!touching.Contains ((all [i], all [j]))) {
							enter (all [i], all [j]);
							enter (all [j], all [i]);
						}
					}
			touching = now;
		}

		static void enter (Collider c, Collider other)
		{
			foreach (MonoBehaviour m in c.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				m.send ("OnTriggerEnter", other);
		}

		static bool overlap (Bounds a, Bounds b)
		{
			for (int k = 0; k < 3; k++)
				if (Mathf.Abs (a.center [k] - b.center [k]) * 2 >= a.size [k] + b.size [k])
					return false;
			return true;
		}

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit ();
			foreach (Collider c in Engine.live ().OfType<Collider> ()) {
				Bounds b = c.bounds;
				float near = 0, far = maxDistance;
				for (int k = 0; k < 3 && near <= far; k++) {
					float o = ray.origin [k], d = ray.direction [k], min = b.center [k] - b.size [k] / 2, max = min + b.size [k];
					if (Mathf.Abs (d) < 1e-6f) {
						if (o < min || o > max)
							far = -1;
					} else {
						near = Mathf.Max (near, Mathf.Min ((min - o) / d, (max - o) / d));
						far = Mathf.Min (far, Mathf.Max ((min - o) / d, (max - o) / d));
					}
				}
				if (near <= far) {
					maxDistance = near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}
}
