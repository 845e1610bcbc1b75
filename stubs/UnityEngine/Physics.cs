// Stand-in for Unity's physics: rays against active box colliders (axis-aligned in world space), and rigidbodies
// that move by their velocity.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// isKinematic is never read, so forces still change a kinematic body's velocity, unlike
		/// Unity, where forces do not move kinematic bodies. The position given to
		/// AddForceAtPosition is also ignored, so no spin is added, whereas Unity applies torque
		/// for an off-centre force.
		/// </summary>
		public bool isKinematic;

		// A unit mass: the force changes the velocity, by which the engine moves the body each frame.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			// Only BoxCollider components are tested here, unlike Unity, where a raycast also hits
			// spheres, capsules, meshes and other colliders.
			foreach (GameObject g in Engine.s_Objects)
			{
				if (g.m_Destroyed || !g.activeInHierarchy || ((1 << g.layer) & layerMask) == 0)
					continue;
				foreach (Component c in g.m_Components)
				{
					BoxCollider box = c as BoxCollider;
					float t;
					Vector3 n;
					if (box != null && box.enabled && !box.m_Destroyed && Enter(ray, box, out t, out n) && t <= distance && (!found || t < hitInfo.distance))
					{
						found = true;
						hitInfo.distance = t;
						hitInfo.point = ray.GetPoint(t);
						hitInfo.normal = n;
						hitInfo.collider = box;
					}
				}
			}
			return found;
		}

		// Slab test; a ray that starts inside the box does not hit it.
		static bool Enter(Ray ray, BoxCollider box, out float enter, out Vector3 normal)
		{
			Vector3 c = box.transform.TransformPoint(box.center), s = Vector3.Scale(box.transform.lossyScale, box.size) / 2f;
			float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z) };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
					continue;
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > near)
				{
					near = t1;
					axis = i;
				}
				far = Mathf.Min(far, t2);
			}
			enter = near;
			float[] nv = new float[3];
			nv[axis] = d[axis] > 0 ? -1f : 1f;
			normal = new Vector3(nv[0], nv[1], nv[2]);
			for (int i = 0; i < 3; i++)
				if (d[i] == 0f && (o[i] < -h[i] || o[i] > h[i]))
					return false;
			return near <= far && near >= 0f;
		}
	}
}
