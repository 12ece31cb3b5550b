// Stand-in for Unity's Ray, RaycastHit, Physics, Collider and BoxCollider: a plain 2D box test in x/y along a ray pointing +z.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider == null ? null : collider.transform;
	}

	public abstract class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public bool isTrigger { get; set; }

		internal abstract bool Hit(Ray ray, out float distance);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy || !Hit(ray, out float d) || d > distance)
			{
				return false;
			}
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.origin + ray.direction * d };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

		/// <summary>
		/// Unlike Unity, which casts along the ray's direction and honors rotation, this stub
		/// ignores both: it tests whether the ray origin's x and y lie within the box, and reports
		/// the distance along +z to the near face, or zero from inside.
		/// </summary>
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, scale);
			Vector3 half = Vector3.Scale(size, scale) * 0.5f;
			distance = Mathf.Max(0f, c.z - Mathf.Abs(half.z) - ray.origin.z);
			return Mathf.Abs(ray.origin.x - c.x) <= Mathf.Abs(half.x) && Mathf.Abs(ray.origin.y - c.y) <= Mathf.Abs(half.y) && c.z + Mathf.Abs(half.z) >= ray.origin.z;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in PlayerLoop.FindAll(typeof(Collider), false))
			{
				if (c.Raycast(ray, out RaycastHit hit, distance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
