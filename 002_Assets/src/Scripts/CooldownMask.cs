/*
 * Builds a fan of eight triangles around centre vertex 9, which stays at the origin. SetRate
 * places the nine rim vertices on a square, so the mesh covers the angles from rate times a full
 * turn up to the full turn, measured clockwise from the top.
 */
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
		mesh = (GetComponent<MeshFilter>().mesh = CreatePlaneMesh());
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
			// Rim points whose angle falls below rate collapse onto the rate angle. For example,
			// rate 0.25 puts vertices 0 to 2 at (1,0).
			float angle = Mathf.Max(i / 8f, rate) * Mathf.PI * 2f;
			vertices[i].x = Mathf.Sin(angle);
			vertices[i].y = Mathf.Cos(angle);
			// Dividing by the larger coordinate pushes the point onto the square's edge: at an
			// angle of π/4, (0.707,0.707) becomes (1,1).
			float extent = Mathf.Max(Mathf.Abs(vertices[i].x), Mathf.Abs(vertices[i].y));
			vertices[i] *= 1f / extent;
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
	}
}
