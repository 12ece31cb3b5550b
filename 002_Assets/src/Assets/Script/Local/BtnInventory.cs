/*
 * Inventory button in a pet dialog. Start shows the item's sprite, Update keeps the price label
 * current, and a mouse press reports the button to petDlg. CreateThrownItem flies a sprite copy to
 * the pet's mouth and then sends ApplyItem. CreateDragItem builds a draggable copy that carries
 * the same item data and dialog.
 */
using UnityEngine;
using System.Collections;
using DalleRix;

public class BtnInventory : ScriptBase {

	public ItemDB.ItemData itemData;
	public PetDlg2 petDlg;
	Link<UITextMesh> num = new Link<UITextMesh>("Num");

	// Use this for initialization
	void Start () {
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(itemData.Sprite);
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame, so a change to itemData.Price shows without any other call.
		Get(num).text = itemData.Price.ToString();
		Get(num).Commit();
	}

	IEnumerator CreateThrownItem(PetBase petModel) {
		tk2dSprite thisSprite = GetComponent<tk2dSprite>();
		
		GameObject thrown = Factory.Create("Thrown", transform.position, Quaternion.identity, Vector3.one);
		tk2dSprite sprite = thrown.GetComponent<tk2dSprite>();
		
		yield return new WaitForEndOfFrame();
		
		sprite.spriteId = thisSprite.spriteId;
		
		float duration = 0.5f;

		// The path rises 100 units above the button, then ends at the pet's mouth; on completion
		// iTween calls DestroySelf on the thrown object.
		iTween.MoveTo(thrown, iTween.Hash(
			"path", new Vector3[] {
				transform.position+new Vector3(0f,100f,0f),
				petDlg.GetMouthPosition(),
			},
			"time", duration,
			"easetype", iTween.EaseType.easeInOutSine,
			"oncomplete", "DestroySelf"
		));
		
		// Waits the tween's own duration so ApplyItem is sent about when the item arrives.
		yield return new WaitForSeconds(duration);
		petDlg.SendMessage("ApplyItem", itemData);
	}

	/// <summary>
	/// The drag item starts at the button's position with its sprite, and is handed back to the
	/// caller to drive.
	/// </summary>
	internal PetDragItem CreateDragItem() {
		tk2dSprite thisSprite = GetComponent<tk2dSprite>();
		GameObject item = Factory.Create("PetDragItem");
		tk2dSprite sprite = item.GetComponent<tk2dSprite>();

		sprite.spriteId = thisSprite.spriteId;
		item.transform.position = transform.position;

		PetDragItem ret = item.GetComponent<PetDragItem>();
		ret.itemData = itemData;
		ret.petDlg = petDlg;

		return ret;
	}

    void OnMouseDown() {
        petDlg.SendMessage("BtnInventory_Down", gameObject);
    }
}
