/*
 * Holds links to fifteen description panels, five groups of three named Pet_0n_0m, and hides every
 * one of them when the close button handler runs.
 */
using UnityEngine;


/// <summary>
/// Start and Update do nothing, so the panels change only when the close handler is called.
/// </summary>
public class PetListDescDlg : ScriptBase {
	/// <summary>
	/// Each Link is built from the child name it targets, and the field names follow those names
	/// group by group.
	/// </summary>
	Link<Transform> petdesc_pet_01_01 = new Link<Transform>("Pet_01_01");
	Link<Transform> petdesc_pet_01_02 = new Link<Transform>("Pet_01_02");
	Link<Transform> petdesc_pet_01_03 = new Link<Transform>("Pet_01_03");

	Link<Transform> petdesc_pet_02_01 = new Link<Transform>("Pet_02_01");
	Link<Transform> petdesc_pet_02_02 = new Link<Transform>("Pet_02_02");
	Link<Transform> petdesc_pet_02_03 = new Link<Transform>("Pet_02_03");

	Link<Transform> petdesc_pet_03_01 = new Link<Transform>("Pet_03_01");
	Link<Transform> petdesc_pet_03_02 = new Link<Transform>("Pet_03_02");
	Link<Transform> petdesc_pet_03_03 = new Link<Transform>("Pet_03_03");

	Link<Transform> petdesc_pet_04_01 = new Link<Transform>("Pet_04_01");
	Link<Transform> petdesc_pet_04_02 = new Link<Transform>("Pet_04_02");
	Link<Transform> petdesc_pet_04_03 = new Link<Transform>("Pet_04_03");

	Link<Transform> petdesc_pet_05_01 = new Link<Transform>("Pet_05_01");
	Link<Transform> petdesc_pet_05_02 = new Link<Transform>("Pet_05_02");
	Link<Transform> petdesc_pet_05_03 = new Link<Transform>("Pet_05_03");
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//close 버튼
	void BtnClosePetDesc_Pressed()
	{
		// Every panel is hidden without checking which one is open, so pressing close with nothing
		// shown has no other effect and always leaves all fifteen hidden.
		Show(petdesc_pet_01_01, false);
		Show(petdesc_pet_01_02, false);
		Show(petdesc_pet_01_03, false);

		Show(petdesc_pet_02_01, false);
		Show(petdesc_pet_02_02, false);
		Show(petdesc_pet_02_03, false);

		Show(petdesc_pet_03_01, false);
		Show(petdesc_pet_03_02, false);
		Show(petdesc_pet_03_03, false);

		Show(petdesc_pet_04_01, false);
		Show(petdesc_pet_04_02, false);
		Show(petdesc_pet_04_03, false);

		// The fifth group is the last one linked; a new panel would need its own Link field and a
		// matching Show call here.
		Show(petdesc_pet_05_01, false);
		Show(petdesc_pet_05_02, false);
		Show(petdesc_pet_05_03, false);
	}
}
