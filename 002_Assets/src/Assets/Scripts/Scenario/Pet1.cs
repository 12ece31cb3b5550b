/*
 * Pet variant that uses its root transform as mouth and turns the whole body toward look targets.
 */
using UnityEngine;

public class Pet1 : PetBase
{

	protected override void Start()
	{
		mouth = transform;

		base.Start();
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
	}

	public override void UpdateLookIK(Vector3 pos)
	{
		transform.LookAt(pos);
	}

	public override void ClearLookIK()
	{
		transform.localRotation = Quaternion.identity;
	}

}
