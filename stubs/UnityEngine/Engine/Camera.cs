// Stand-in for Unity's Camera: Camera.main and a plain screen/world mapping (screen centre at the camera, orthographicSize * 2 world units per screen height, rays along +z).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;
		[field: SerializeField] public bool orthographic { get; set; } = true;
		[field: SerializeField] public float fieldOfView { get; set; } = 60f;

		public bool isOrthoGraphic
		{
			get { return orthographic; }
			set { orthographic = value; }
		}

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in PlayerLoop.objects.ToArray())
				{
					if (go.activeInHierarchy && go.FindComponent(typeof(Camera)) is Camera cam && cam.enabled)
					{
						if (go.tag == "MainCamera")
						{
							return cam;
						}
						first = first ?? cam;
					}
				}
				// Unity gives null without an enabled camera tagged MainCamera; this stub falls
				// back to the first enabled camera and otherwise creates one.
				if (first != null)
				{
					return first;
				}
				GameObject made = PlayerLoop.CreateSceneObject("Main Camera");
				made.tag = "MainCamera";
				made.transform.position = new Vector3(0f, 0f, -10f);
				return made.AddComponent<Camera>();
			}
		}

		float UnitsPerPixel => orthographicSize * 2f / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
	}
}
