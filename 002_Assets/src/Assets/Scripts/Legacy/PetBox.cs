/*
 * Plays a random-pet reveal each time the dialog is shown. It hides the buttons, waits three
 * seconds and then waits until SetPet supplies a pet number. It stores that pet in the player
 * info, saves it and shows the buttons again.
 */
using UnityEngine;
using System.Collections;

using DalleRix;

public class PetBox : MonoBehaviour {
    bool overlapped;
    int petnum = -1;
	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}

    void OnDialogShow() {
        // -1 means no pet has been chosen yet; the coroutine waits until SetPet replaces it.
        petnum = -1;
        overlapped = false;
        StartCoroutine(ShowRandomPet());
    }

    IEnumerator ShowRandomPet() {
        GameManager.instance.msgcheker();
        var btns = GetComponentsInChildren<tk2dButton>();
        var randomBox = transform.FindChild("RandomBox").GetComponent<RandomBox>();

        foreach (var btn in btns) {
            btn.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(3);

        // Polls once per frame, so the reveal waits at least three seconds even if SetPet was
        // called earlier.
        while (petnum < 0) {
            yield return null;
        }

        var myInfo = GameManager.instance.myInfo;
        myInfo.pet = petnum;
        randomBox.ShowPet(petnum);

        Logger.Log("AddPet : " + petnum);

        GameManager.instance.NotifyMyInfoChanged();
        GameManager.instance.SaveData();

        foreach (var btn in btns) {
            btn.gameObject.SetActive(true);
        }

        // Hides the blocking background after the reveal finishes.
        transform.FindChild("BgBlock").gameObject.SetActive(false);
    }

    public void SetPet(int petnum) {
        this.petnum = petnum;
    }

    void BtnClose_Pressed() {
        Dialog.Close(gameObject);
    }
}
