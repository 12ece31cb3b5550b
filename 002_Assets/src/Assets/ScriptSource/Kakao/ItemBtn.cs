/*
 * Shows one owned item as a sprite with a count label, both filled by a single Init call from an
 * ItemInfo and its ItemTable entry.
 */
using System.Globalization;
using UnityEngine;
using DalleRix;

public class ItemBtn : MonoBehaviour
{
	public bool _selected;
	tk2dSprite itemSprite;
	UITextMesh count;
	
	ItemInfo itemInfo;
	
	public int ItemId {
		get {
			return itemInfo.itemId;
		}
	}
	
	void Start ()
	{
	}
	
	void OnDialogShow ()
	{
	}

	public void Init(ItemInfo itemInfo)
	{
		this.itemInfo	= itemInfo;
		
		itemSprite		= GetComponent<tk2dSprite>();
		count			= transform.FindChild("Count").GetComponent<UITextMesh>();

		ItemDB.ItemData itemData	= ItemTable.GetItemData(itemInfo.itemId);
		// For an unknown item id, the sprite and count keep their previous state.
		if (itemData == null)
		{
			return;
		}

		itemSprite.spriteId			= itemSprite.GetSpriteIdByName(itemData.GetItemSprite());

		// The count shows only when it is above 1, with invariant group separators, e.g. 1200
		// becomes "1,200".
		bool			showCount	= itemData.Count > 1;
		count.gameObject.SetActive		(showCount);
		count.text = itemData.Count.ToString("#,#", CultureInfo.InvariantCulture);
		count.Commit	();
	}
	
	void Update ()
	{
	}
}
