// Stand-in for Unity: plain physics. A collider is a box whose bounds follow its world transform;
// bodies keep velocity and constraints but are not simulated. Triggers, ray and sphere tests only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		/// A force on a body of mass 1 for one fixed step.
		public void AddForce(float x, float y, float z)
		{
			velocity += new Vector3(x, y, z) * Engine.FrameTime;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 point)
		{
			for(int i = 0; i < 3; i++)
				if(point[i] < min[i] || point[i] > max[i])
					return false;
			return true;
		}

		public bool Intersects(Bounds other)
		{
			for(int i = 0; i < 3; i++)
				if(min[i] >= other.max[i] || other.min[i] >= max[i])
					return false;
			return true;
		}
	}

	/// A box: center and size in the object's own axes.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				// The transform's scale is not applied to size or center here, where Unity scales
				// a box collider's bounds by it.
				Vector3 a = r * new Vector3(size.x / 2, 0, 0), b = r * new Vector3(0, size.y / 2, 0), c = r * new Vector3(0, 0, size.z / 2);
				Vector3 e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
				return new Bounds(transform.position + r * center, e * 2);
			}
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; t; t = t.parent)
					if(t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Active()
		{
			List<Collider> list = new List<Collider>();
			foreach(GameObject go in Engine.objects)
				if(go.activeInHierarchy && go.collider && go.collider.enabled)
					list.Add(go.collider);
			return list;
		}

		/// A ray that starts inside a collider does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 d = direction.normalized;
			foreach(Collider c in Active())
			{
				Bounds b = c.bounds;
				if(b.Contains(origin))
					continue;
				float near = 0, far = distance;
				for(int i = 0; i < 3 && near <= far; i++)
				{
					if(Math.Abs(d[i]) < 1e-6f)
					{
						if(origin[i] < b.min[i] || origin[i] > b.max[i])
							far = -1;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if(near <= far)
					return true;
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Active().FindAll(c =>
			{
				Bounds b = c.bounds;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return Vector3.Distance(nearest, position) <= radius;
			}).ToArray();
		}

		/// After each fixed step: OnTriggerEnter to both objects of each pair that has just begun to
		/// overlap, where one of them has a Rigidbody.
		internal static void Step()
		{
			// Every overlapping pair counts in this stub, where Unity sends OnTriggerEnter only
			// when at least one collider of the pair is marked as a trigger.
			List<Collider> all = Active();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			bool[] body = all.ConvertAll(c => (bool)c.attachedRigidbody).ToArray();
			for(int i = 0; i < all.Count; i++)
			{
				if(!body[i])
					continue;
				Bounds b = all[i].bounds;
				for(int j = 0; j < all.Count; j++)
				{
					if(j == i || (body[j] && j < i) || !b.Intersects(all[j].bounds))
						continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(all[i], all[j]);
					now.Add(pair);
					if(!touching.Contains(pair))
						entered.Add(pair);
				}
			}
			touching = now;
			foreach(KeyValuePair<Collider, Collider> pair in entered)
			{
				Send(pair.Key, pair.Value);
				Send(pair.Value, pair.Key);
			}
		}

		static void Send(Collider to, Collider other)
		{
			foreach(Component c in to.gameObject.components.ToArray())
				if(c is MonoBehaviour && !c.destroyed)
					Engine.Call(c, "OnTriggerEnter", other);
		}
	}
}
