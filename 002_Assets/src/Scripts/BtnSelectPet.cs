/*
 * Shows a pet model for a selection button. CreateModel stores the pet's info, and at the end of
 * the current frame the old model is replaced with a new one placed at the PetPosition transform
 * and set to the InBubble animation.
 */
using System.Collections;
using DalleRix;
using UnityEngine;

public class BtnSelectPet : ScriptBase
{
	public PetInfo petInfo;

	private PetBase petModel;

	private Link<Transform> petPosition = new Link<Transform>("PetPosition");

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void CreateModel(PetInfo petInfo)
	{
		this.petInfo = petInfo;
		CreatePet();
	}

	public void CreatePet()
	{
		StartCoroutine(DoCreatePet());
	}

	public void DestroyPet()
	{
		if (petModel == null)
		{
			return;
		}
		Destroy(petModel.gameObject);
		petModel = null;
	}

	public IEnumerator DoCreatePet()
	{
		// Waiting to the end of the frame delays the rebuild, and the old model is destroyed
		// first, so only one model is kept.
		yield return new WaitForEndOfFrame();
		DestroyPet();
		if (petModel != null)
		{
			yield break;
		}
		petModel = PetBase.Create(petInfo, Get<Transform>(petPosition));
		petModel.SetDefaultAnimation(PetBase.eState.InBubble);
	}
}
