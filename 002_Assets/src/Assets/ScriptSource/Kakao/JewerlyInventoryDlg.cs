/*
 * Dialog that lists jewel items from ItemTable: only Family items in starting mode, and Family
 * items followed by Strengthen items otherwise. Each item is added with a count of 1.
 */
using UnityEngine;
using DalleRix;


public class JewerlyInventoryDlg : MonoBehaviour
{
	public bool			starting;
	
	public GameObject	listitemPrefab;
	
	Listbox listbox;
	int itemnum = 0;
	
	void Start ()
	{
	}


	
	void Update ()
	{
	}
	
	/// <summary>
	/// The list box is looked up each time the dialog is shown, so Invalidate and AddItem depend on
	/// OnDialogShow having run; the start button shows only in starting mode.
	/// </summary>
	void OnDialogShow ()
	{
		listbox = UnityHelperStatic.GetChildComponent<Listbox> (this);
		
		UnityHelperStatic.GetChild (this, "Btn/BtnStartInven").SetActive (starting);
		
		Invalidate ();
	}
	
	void BtnClose_Pressed()
	{
		Dialog.Close (gameObject);
	}
	
	public void Invalidate ()
	{
		listbox.Clear ();
		itemnum = 0;
		
		if (starting)
		{
			var items = ItemTable.GetItemDatas (ItemDB.eItemType.Family);
			foreach (var item in items)
			{
				AddItem (item.ItemId, 1);
			}
		}
		else
		{
			var items = ItemTable.GetItemDatas (ItemDB.eItemType.Family);
			foreach (var item in items)
			{
				AddItem (item.ItemId, 1);
			}
			
			var items2 = ItemTable.GetItemDatas (ItemDB.eItemType.Strengthen);
			foreach (var item in items2)
			{
				AddItem (item.ItemId, 1);
			}
		}
		listbox.Commit ();
	}


	/// <summary>
	/// itemnum counts the rows added since the last clear, so the first row added is created
	/// selected.
	/// </summary>
	internal void AddItem (int itemid, int num)
	{
		GameObject go = Instantiate (listitemPrefab) as GameObject;
		
		JewerlyListItem s = go.GetComponent<JewerlyListItem> ();
		s.SetItem (itemid, num, itemnum==0, starting);
		
		listbox.AddItem (go);
		itemnum++;
	}
	
	/// <summary>
	/// Reached through SendMessageUpwards from a pressed JewerlyListItem; it selects that row and
	/// deselects every other child of the list box.
	/// </summary>
	void ChangeSelected (JewerlyListItem selected)
	{
		for (int i=0; i<listbox.transform.childCount; i++)
		{
			JewerlyListItem item = listbox.transform.GetChild(i).GetComponent<JewerlyListItem>();
			item.SetSelected(item == selected);
		}
	}
}
