/*
 * Pet variant that finds its neck bone by name, uses it as the mouth, and turns the neck toward a
 * look target.
 */
using UnityEngine;

public class Pet2 : PetBase
{
	public Transform neck;
	public string neckName = "Bone005";
	public float maxangle = 45f;
	public float rate = 0.3f;

	protected override void Start()
	{
		neck = UnityHelperStatic.FindChildRecursively(transform, neckName);
		mouth = neck;
		base.Start();
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
	}

	public override void UpdateLookIK(Vector3 pos)
	{
		// Without the bone the look does nothing.
		if (neck == null)
			return;

		Vector3 targetDir = new Vector3(0f, 0f, -1f);
		Vector3 sourceDir = pos - neck.position;

		// The world-space turn from -Z to the target direction is applied on top of the neck's
		// current pose.
		Quaternion rot = Quaternion.FromToRotation(targetDir, sourceDir);
		neck.rotation = rot * neck.rotation;
	}

	public override void ClearLookIK()
	{
		neck.localRotation = Quaternion.identity;
	}
}
