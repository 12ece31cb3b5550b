using UnityEngine;

public class CooldownMask : MonoBehaviour
{
	private Mesh mesh;

	private Vector3[] vertices;

	private int[] triangles;

	private Mesh CreatePlaneMesh()
	{
		Mesh mesh = new Mesh();
		vertices = new Vector3[10];
		for (int i = 0; i < 10; i++)
		{
			vertices[i] = new Vector3(0f, 0f, 0f);
		}
		triangles = new int[24];
		for (int j = 0; j < 8; j++)
		{
			triangles[j * 3] = 9;
			triangles[j * 3 + 1] = j;
			triangles[j * 3 + 2] = j + 1;
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		return mesh;
	}

	private void Awake()
	{
		MeshFilter component = GetComponent<MeshFilter>();
		mesh = (component.mesh = CreatePlaneMesh());
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetRate(float rate)
	{
		mesh.Clear();
		for (int i = 0; i < 9; i++)
		{
			float f = Mathf.Max((float)i / 8f, rate) * 3.14159274f * 2f;
			vertices[i].x = Mathf.Sin(f);
			vertices[i].y = Mathf.Cos(f);
			float b = Mathf.Max(Mathf.Abs(vertices[i].x), Mathf.Abs(vertices[i].y));
			float num = 1f / b;
			vertices[i] *= num;
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
	}
}
