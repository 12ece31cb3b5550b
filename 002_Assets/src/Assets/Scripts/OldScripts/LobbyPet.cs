/*
 * Animates one lobby pet and shows its speech balloons. Animation names come from petNum and
 * costumeNum through SetCostume. Update keeps the idle playing and inserts a random skill
 * animation. Pressing the pet plays a jump, hides every balloon through a message sent up the
 * hierarchy, and opens PetInventoryDlg for this pet. ShowBallon shows a message in one of three
 * balloons and hides it after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyPet : MonoBehaviour
{
	public int petNum;
	public int costumeNum; // starts with 1

	public AudioClip[] audioClips;

	GameObject jumpEffect;

	Animation jumpAni;
	string aniHeader;

	PetInventoryDlg petDlg;
	tk2dAnimatedSprite sprite;
	/// <summary>
	/// Index into balloon and text of the balloon last shown, which is also the one HideBallon
	/// hides.
	/// </summary>
	int curballon;
	Coroutine hideBallon;
	string pressedAni = "success";
	string idleAni = "idle";
	string idleRandomAni = "skill";

	GameObject[] balloon = new GameObject[3];
	UITextMesh[] text = new UITextMesh[3];

	RandomHelper randomAniProc = new RandomHelper(0.1f, 0.01f);

	// Use this for initialization
	void Start ()
	{
		// Runs before sprite is assigned, so SetCostume only builds names here. Update starts the
		// idle.
		SetCostume(costumeNum);

		petDlg = UnityHelperStatic.GetDialog<PetInventoryDlg>();
		sprite = UnityHelperStatic.GetChildComponent<tk2dAnimatedSprite>(this);
		jumpEffect = transform.FindChild("Effect").gameObject;
		jumpAni = sprite.animation;

		balloon[0] = transform.FindChild("BalloonC").gameObject; // center
		balloon[1] = transform.FindChild("BalloonL").gameObject; // left
		balloon[2] = transform.FindChild("BalloonR").gameObject; // right
		
		// Indices 0, 1 and 2 are centre, left and right.
		for (int i=0; i<3; i++) {
			text[i] = UnityHelperStatic.GetChildComponent<UITextMesh>(balloon[i].transform);
		}

		for (int i=0; i<3; i++) {
			balloon[i].SetActive(false);
			text[i].gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (randomAniProc.Update()) {
			sprite.Play(idleRandomAni);
		}

		// Idle is restarted only when neither the press nor the random animation is playing, so
		// those two are never cut short by Update.
		if (!sprite.IsPlaying(pressedAni) && !sprite.IsPlaying(idleRandomAni)) {
			sprite.Play(idleAni);
		}


	}

	void Btn_Pressed()
	{
		StartCoroutine(Jump());
		// Reaches LobbyPetGroup.HideAllBalloon, which hides the current balloon of every pet.
		SendMessageUpwards("HideAllBalloon");

		petDlg.petNum = petNum;
		// An already open dialog is closed first, then opened again with the new petNum.
		if (petDlg.gameObject.activeSelf) {
			Dialog.Close(petDlg.gameObject);
		}
		Dialog.DoModal(petDlg.gameObject);
	}

	IEnumerator Jump()
	{
		sprite.Play(pressedAni);
		jumpAni.Play();
		jumpEffect.SetActive(true);
		Animation[] effectAnis = jumpEffect.transform.GetComponentsInChildren<Animation>();
		foreach(Animation ani in effectAnis) ani.Play();

		audio.Play();
		
		yield return null;
	}

	public void ShowBallon(string msg, float duration)
	{
		// petNum 4 uses the left balloon, 3 the right, and any other the centre.
		if (petNum == 4) {
			curballon = 1;
		} else if (petNum == 3) {
			curballon = 2;
		} else {
			curballon = 0;
		}

		if (audioClips.Length > 0) {
			AudioClip clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
			audio.PlayOneShot(clip, AudioListener.volume);
		}

		balloon[curballon].gameObject.SetActive(true);
		text[curballon].gameObject.SetActive(true);

		text[curballon].text = msg;
		text[curballon].Commit();

		// Stops the previous hide timer so the newest message stays up for its full duration.
		if (hideBallon != null) StopCoroutine(hideBallon);
		hideBallon = StartCoroutine(DoShowBallon(duration));
	}

	public void HideBallon()
	{
		balloon[curballon].gameObject.SetActive(false);
		text[curballon].gameObject.SetActive(false);
	}

	IEnumerator DoShowBallon(float duration)
	{
		yield return new WaitForSeconds(duration);
		HideBallon();
	}

	internal void SetCostume(int costume)
	{
		costumeNum = costume;
		// costumeNum starts at 1 and is shifted to a zero-based two-digit suffix. For petNum 2 and
		// costume 1 the header is "Pet200_" and the idle is "Pet200_idle". Costume 12 gives
		// "Pet211_".
		aniHeader = string.Format("Pet{0}{1:00}_", petNum, costumeNum-1);

		pressedAni = aniHeader + "success";
		idleAni = aniHeader + "idle";
		idleRandomAni = aniHeader + "skill";

		if (sprite != null) {
			sprite.Play(idleAni);
		}
	}
}
