// Stand-in for the game engine (Unity 3 API), not the engine itself: plain physics. A body moves by
// its velocity, a kinematic one stands still; colliders are boxes for Physics.Raycast; a wheel
// collider is always on the ground. No gravity, collisions or friction.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 speed = Vector3.zero;
		bool kinematic;

		public float mass = 1;
		public Vector3 centerOfMass;

		public Vector3 velocity
		{
			get { return speed; }
			set { speed = value; }
		}

		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) speed = Vector3.zero; }
		}

		public Vector3 position { get { return transform.position; } }

		/// <summary>Changes the velocity by force / mass over this step.</summary>
		public void AddForce(Vector3 force)
		{
			if (!kinematic)
			{
				speed = speed + force / mass * Time.deltaTime;
			}
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return speed;
		}

		internal void Move()
		{
			if (!kinematic)
			{
				transform.position = transform.position + speed * Time.deltaTime;
			}
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.rigidbody)
					{
						return t.rigidbody;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public bool Contains(Vector3 worldPoint)
		{
			Vector3 p = transform.InverseTransformPoint(worldPoint) - center;
			return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2 && Math.Abs(p.z) <= size.z / 2;
		}

		/// <summary>The distance at which the ray enters the box; a ray that starts inside misses.</summary>
		internal bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
		{
			distance = 0;
			if (Contains(origin))
			{
				return false;
			}
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(origin) - center;
			Vector3 d = toLocal.MultiplyVector(direction);
			float[] from = { o.x, o.y, o.z }, along = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float enter = 0, leave = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(along[i]) < 1e-7f)
				{
					if (Math.Abs(from[i]) > half[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-half[i] - from[i]) / along[i], t2 = (half[i] - from[i]) / along[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				leave = Math.Min(leave, Math.Max(t1, t2));
				if (enter > leave)
				{
					return false;
				}
			}
			distance = enter;
			return true;
		}
	}

	public struct JointSpring
	{
		public float spring, damper;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve sidewaysFriction;

		/// <summary>Always on the ground: the contact point is the radius below the wheel.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			hit.point = transform.position - transform.up * radius;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;

		/// <summary>The body the collider belongs to, else the collider's own transform.</summary>
		public Transform transform
		{
			get { Rigidbody body = collider.attachedRigidbody; return body ? body.transform : collider.transform; }
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		/// <summary>The nearest box of an active object on the mask's layers within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool hit = false;
			foreach (Component c in Engine.components)
			{
				BoxCollider box = c as BoxCollider;
				float d;
				if (box != null && box.gameObject.active && ((1 << box.gameObject.layer) & layerMask) != 0
					&& box.Raycast(origin, dir, distance, out d) && (!hit || d < hitInfo.distance))
				{
					hit = true;
					hitInfo.collider = box;
					hitInfo.distance = d;
					hitInfo.point = origin + dir * d;
				}
			}
			return hit;
		}
	}
}
