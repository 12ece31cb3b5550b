/*
 * Drives a lobby jewelry-box animation that follows JewerlyInventoryDlg. Pressing it plays the
 * open animation and opens the dialog modally. While the dialog is hidden, Update plays the close
 * animation once, adds random idle variations and keeps the base idle looping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyJewelryBox : MonoBehaviour
{
	JewerlyInventoryDlg dlg;
	Animation ani;

	RandomHelper randomAniProc = new RandomHelper(3f, 1.01f);
	string aniIdle = "JewerlyBox_Lobby_Idle02";
	string aniIdleRandom = "JewerlyBox_Lobby_Idle";
	string aniOpen = "JewerlyBox_Lobby_Open";
	string aniClose = "JewerlyBox_Lobby_Close";

	/// <summary>
	/// Dialog active state from the previous frame, used to spot the frame on which it closes.
	/// </summary>
	bool wasActive;
	// Use this for initialization
	void Start ()
	{
		ani = UnityHelperStatic.GetChildComponent<Animation>(this);
		dlg = UnityHelperStatic.GetDialog<JewerlyInventoryDlg>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(dlg.gameObject.activeSelf == false)
		{
			// True only on the first frame after the dialog closes, so the close animation starts
			// once per close.
			if(wasActive)
			{
				ani.CrossFade(aniClose, 0.2f);
			}

			if (randomAniProc.Update()) {
				StartCoroutine(RandomAni());
			}
			// Queues the base idle whenever nothing is playing, so the box never stays still.
			if(!ani.isPlaying)
			{
				ani.CrossFadeQueued(aniIdle, 0.2f);
			}
		}

		wasActive = dlg.gameObject.activeSelf;
	}

	void Button_Pressed()
	{
		ani.CrossFade(aniOpen, 0.2f);
		// Cleared before DoModal opens the dialog.
		dlg.starting = false;
		Dialog.DoModal(dlg);
	}

	IEnumerator RandomAni()
	{
		ani.CrossFadeQueued(aniIdleRandom, 0.2f);
		yield return null;
	}
}
