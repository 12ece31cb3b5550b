/*
 * Tracks open modal dialogs in a static list, and IsDialogOn reports whether any is open. DoModal
 * activates a dialog, closing the others by default, and sends OnDialogShow to its whole
 * hierarchy. Close and CloseAll send OnDialogClose and then deactivate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialog
{
	private static List<GameObject> modalDlgs = new List<GameObject>();

	internal static bool IsDialogOn()
	{
		return modalDlgs.Count != 0;
	}

	public static void SendMessageToDownwards(GameObject obj, string msg, object param)
	{
		obj.SendMessage(msg, param, SendMessageOptions.DontRequireReceiver);
		Transform transform = obj.transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			SendMessageToDownwards(transform.GetChild(i).gameObject, msg, param);
		}
	}

	internal static void DoModal(GameObject dlg)
	{
		DoModal(dlg, true);
	}

	internal static void DoModal(Component comp)
	{
		DoModal(comp.gameObject, true);
	}

	internal static void DoModal(Component comp, bool closePreDlgs)
	{
		DoModal(comp.gameObject, closePreDlgs);
	}

	internal static void DoModal(GameObject dlg, bool closePreDlgs)
	{
		// A dialog already in the list is left as it is, so it is never added twice or notified
		// again.
		if (modalDlgs.Exists((GameObject r) => r == dlg))
		{
			return;
		}
		if (closePreDlgs)
		{
			CloseAll();
		}
		modalDlgs.Add(dlg);
		dlg.SetActive(true);
		SendMessageToDownwards(dlg, "OnDialogShow", null);
	}

	internal static void Close(GameObject dlg)
	{
		modalDlgs.Remove(dlg);
		SendMessageToDownwards(dlg, "OnDialogClose", null);
		dlg.SetActive(false);
	}

	private static void SetActiveRecursivly(GameObject gameobject, bool val)
	{
		gameobject.SetActive(val);
		for (int i = 0; i < gameobject.transform.childCount; i++)
		{
			SetActiveRecursivly(gameobject.transform.GetChild(i).gameObject, val);
		}
	}

	internal static void CloseAll()
	{
		foreach (GameObject modalDlg in modalDlgs)
		{
			// Entries whose objects were destroyed compare equal to null in Unity and are skipped.
			if (modalDlg != null)
			{
				SendMessageToDownwards(modalDlg, "OnDialogClose", null);
				modalDlg.SetActive(false);
			}
		}
		modalDlgs.Clear();
	}

	internal static void Clear()
	{
		// Only empties the list; the dialogs are neither notified nor deactivated.
		modalDlgs.Clear();
	}
}
