/*
 * Picks a random lobby message whenever balloonProc fires and shows it on one active pet. The pets
 * are drawn from a shuffled list so each active pet speaks once before any repeats.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyPetGroup : MonoBehaviour
{
	LobbyPet[] pets;
	List<LobbyPet> randomPets = new List<LobbyPet>();

	RandomHelper balloonProc = new RandomHelper(5f, 1f);
	float msgduration = 3f;
	string[] msgs = new string[] { 
	" 심심해 눌러줘~ ",
	" 내 안에 뭐가 있을까? ",
	" 클릭~ 클릭! ",
	" 옷 사주세요 ", 
	" 어루만져 주세요 " };

	// Use this for initialization
	void Start () {
		pets = UnityHelperStatic.GetChildComponents<LobbyPet>(this); 
	}

	// Update is called once per frame
	void Update () {
	
		if (balloonProc.Update()) {
			string msg = msgs[UnityEngine.Random.Range(0, msgs.Length)];
		
			// Refills the list with active pets only when it is empty. If no pet is active it
			// stays empty and no balloon is shown.
			if (randomPets.Count == 0) {
				Shuffle();
			}

			if (randomPets.Count > 0) {
				// Takes from the end of the list and removes that pet.
				randomPets[randomPets.Count-1].ShowBallon(msg, msgduration);
				randomPets.RemoveAt(randomPets.Count-1);
			}
		}
	}

	void Shuffle()
	{
		foreach(LobbyPet pet in pets) {
			if (pet.gameObject.activeSelf) {
				randomPets.Add (pet);
			}
			UnityHelperStatic.Shuffle(randomPets);
		}
	}

	/// <summary>
	/// Called through SendMessageUpwards from LobbyPet.Btn_Pressed.
	/// </summary>
	void HideAllBalloon()
	{
		foreach(LobbyPet pet in pets) {
			pet.HideBallon();
		}
	}
}
