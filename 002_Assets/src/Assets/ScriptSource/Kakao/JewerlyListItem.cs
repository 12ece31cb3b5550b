/*
 * One row of the jewel inventory list: it shows an item's image, name, description, type label and
 * count, and it passes presses up to the dialog that holds it.
 */
using UnityEngine;
using DalleRix;

public class JewerlyListItem :MonoBehaviour
{
	bool starting=false;
	tk2dSprite image;
	tk2dSprite selected;
	UITextMesh nametxt;
	UITextMesh desc;
	UITextMesh itemtype;
	UITextMesh itemnum;
	
	// Use this for initialization
	void Start ()
	{
		GetChilds ();
	}
	
	/// <summary>
	/// Looks up the child parts again on each call, so SetItem works even before Start has run.
	/// </summary>
	void GetChilds ()
	{
		image = UnityHelperStatic.GetChildComponent<tk2dSprite> (this, "Image");
		selected = UnityHelperStatic.GetChildComponent<tk2dSprite> (this, "Selected");
		nametxt = UnityHelperStatic.GetChildComponent<UITextMesh> (this, "Name");
		desc = UnityHelperStatic.GetChildComponent<UITextMesh> (this, "Desc");
		itemtype = UnityHelperStatic.GetChildComponent<UITextMesh> (this, "ItemType");
		itemnum = UnityHelperStatic.GetChildComponent<UITextMesh> (this, "ItemNum");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnDialogShow ()
	{
		GetChilds ();
	}
	
	public void SetItem (int itemid, int num, bool sel, bool starting)
	{		
		this.starting = starting;
		GetChilds ();			
		SetSelected(sel);
		
		ItemDB.ItemData itemData = ItemTable.GetItemData (itemid);
		if (itemData == null)
		{
			return;
		}
		
		image.spriteId = image.GetSpriteIdByName (itemData.Sprite);
		nametxt.text = itemData.Name;
		nametxt.Commit ();
		desc.text = itemData.Desc;
		desc.Commit ();
		
		// Family items get a yellow Korean label and Strengthen items a red one; any other type
		// keeps its previous label text.
		if (itemData.ItemType  == ItemDB.eItemType.Family)
		{
			itemtype.text = "패밀리 전용 아이템";
			itemtype.color = Color.yellow;
		}
		else if (itemData.ItemType == ItemDB.eItemType.Strengthen)
		{
			itemtype.text = "강화석";
			itemtype.color = Color.red;
		}
		itemtype.Commit ();
		
		itemnum.text = string.Format ("x {0}", num);
		itemnum.Commit ();
	}
	
	public void SetSelected (bool val)
	{
		// The highlight appears only in starting mode, so outside it no row looks selected.
		selected.gameObject.SetActive (val && starting);
	}
	
	void Btn_Pressed ()
	{
		SendMessageUpwards("ChangeSelected", this);
	}
}
