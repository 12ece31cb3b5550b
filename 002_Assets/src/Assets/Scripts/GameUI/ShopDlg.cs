/*
 * Runs a shop dialog whose category buttons each rebuild a scrolling list of ShopItem rows from
 * ItemTable entries of one item type. Each rebuild also highlights that category's tab and label
 * colour and returns the list to its start position. Selecting a row shows its name and
 * description and, for a few item ids, the remaining term of a time-limited item read from the
 * GameManager's player info. Buy and Gift confirm through MsgBox and then call Buy on the selected
 * row; Gift first runs Check and routes through a friend dialog. The selected row and the list's
 * start position are the state shared across these methods.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using DalleRix;

public class ShopDlg : ScriptBase {
	/// <summary>
	/// Hidden at the start of every EnterCategory; perioddaysetting turns it back on only when the
	/// selected item has an unexpired term.
	/// </summary>
	public GameObject perioditemsetting;	//升级道具
	public GameObject petBox;
	public GameObject petlistDlg;
	public FriendDlg frienddlg;
	/// <summary>
	/// Category opened by OnDialogShow; outside China it also decides whether the gift button is
	/// hidden when the dialog opens.
	/// </summary>
	public ItemDB.eItemType initCategory = ItemDB.eItemType.Pet;

	private ShopCategory[] categories;
	/// <summary>
	/// Set by SelectShopItem and set to null by ClearItems; BtnBuy_Pressed and BtnGift_Pressed act
	/// on whatever it holds when their confirm callbacks run.
	/// </summary>
	private ShopItem selected;
	private Link<DragBox> list = new Link<DragBox>("List");
	private Link<UITextMesh> itemName = new Link<UITextMesh>("ItemDesc/Txt_ItemTitle");
	private Link<UITextMesh> desc = new Link<UITextMesh>("ItemDesc/Txt_ItemDesc");
	private Link<Transform> petlist = new Link<Transform>("PetList");
	private Link<Transform> btngift = new Link<Transform>("Btn/BtnGift");
	private Link<Transform> btnbuy = new Link<Transform>("Btn/BtnBuy");
	private Link<UITextMesh> cashtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnCashPoint/Txt");
	private Link<UITextMesh> cointxt = new Link<UITextMesh>("Btn/BtnLabel/BtnCoinPoint/Txt");
	private Link<UITextMesh> gamepointtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnGamePoint/LocalSettings/Txt");
	private Link<UITextMesh> gamepointchtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnGamePoint/LocalSettings/Txt_ch");
	private Link<UITextMesh> pettxt = new Link<UITextMesh>("Btn/BtnLabel/BtnPetItem/Txt");
	private Link<UITextMesh> periodtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnPeriodItem/Txt");
	private Link<Transform> blankbg = new Link<Transform>("ShopBlankBg");	//升级道具灰色背景

	/// <summary>
	/// EnterCategory shows entries by index: 0 cash, 1 coin, 2 family, 3 func, 4 game point, 5 pet,
	/// 6 period. The last two entries share one path, and only index 6 is ever shown.
	/// </summary>
	private Link<Transform>[] categoryPressed = {
		new Link<Transform>("Btn/BtnLabel/BtnCashPoint/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnCoinPoint/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnFamilyItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnFuncItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnGamePoint/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPeriodItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPeriodItem/Pressed")
	};

	private Link<UITextMesh> perioddaydesc = new Link<UITextMesh>("PeriodItemDesc/Txt_PeriodDayDesc");

	/// <summary>
	/// A zero vector means the start position has not been captured yet.
	/// </summary>
	private Vector3 listInitPos;
	private Vector3 guidePos;
	private Vector3 btnbuyPos;

	void Start () {
		if (listInitPos.sqrMagnitude == 0) {
			listInitPos = Get<DragBox>(list).transform.position;
		}
	}

	void Update () {

	}

	void OnDialogShow() {

		// Repeats the capture from Start, so the position is already set for EnterCategory even if
		// the dialog is shown before Start has run.
		if (listInitPos.sqrMagnitude == 0) {
			listInitPos = Get<DragBox>(list).transform.position;
		}

		EnterCategory(initCategory);

		// On China the buy button always moves to the single-button spot and gift is hidden.
		// Elsewhere this happens only for Pet, Coin and Fulling; for other categories both buttons
		// keep their last state.
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
			Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f,149.9024f,-58.88348f);
			Show<Transform>(btngift,false);
		} else if (initCategory == ItemDB.eItemType.Pet || initCategory == ItemDB.eItemType.Coin || initCategory == ItemDB.eItemType.Fulling) {
			Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f,149.9024f,-58.88348f);
			Show<Transform>(btngift,false);
		}

	}

	void BtnClose_Pressed() {
		Singleton<Sounds>.instance.Play("Txt_CloseShop");
		Dialog.Close(gameObject);
	}

	/// <summary>
	/// Cash is the only category that shows the gift button outside China. The buy button moves
	/// left (x 347.994 instead of 488.3822) so the two buttons sit side by side.
	/// </summary>
	void BtnCashPoint_Pressed() {
		EnterCategory(ItemDB.eItemType.Cash);

		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
			Show<Transform>(btngift,false);
		} else {
			Show<Transform>(btngift,true);
			Get<Transform>(btnbuy).transform.position = new Vector3(347.994f,149.9024f,-58.88348f);
		}

	}

	void BtnCoinPoint_Pressed() {
		EnterCategory(ItemDB.eItemType.Coin);
		Show<Transform>(btngift,false);
		Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f,149.9024f,-58.88348f);
	}

	/// <summary>
	/// Family and GameItem leave the gift button and buy position as the previous category left
	/// them.
	/// </summary>
	void BtnFamilyItem_Pressed() {
		EnterCategory(ItemDB.eItemType.Family);
	}

	void BtnFuncItem_Pressed() {
		EnterCategory(ItemDB.eItemType.GameItem);
	}

	void BtnGamePoint_Pressed() {
		EnterCategory(ItemDB.eItemType.Fulling);
		Show<Transform>(btngift,false);
		Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f,149.9024f,-58.88348f);
	}

	void BtnPetItem_Pressed() {
		EnterCategory(ItemDB.eItemType.Pet);
		Show<Transform>(btngift,false);
		Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f,149.9024f,-58.88348f);
	}

	void BtnPeriodItem_Pressed() {
		EnterCategory(ItemDB.eItemType.period);
		Show<Transform>(btngift,false);
		Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f,149.9024f,-58.88348f);
	}

	public void EnterCategory(ItemDB.eItemType itemType) {

		// Must come before the item loop, because selecting a row inside CreateItem may turn this
		// panel back on for a period item.
		perioditemsetting.SetActive(false);
		UITextMesh cahstxt = Get<UITextMesh>(cashtxt).GetComponent<UITextMesh>();
		UITextMesh pets = Get<UITextMesh>(pettxt).GetComponent<UITextMesh>();
		UITextMesh gamepoint = Get<UITextMesh>(gamepointtxt).GetComponent<UITextMesh>();
		UITextMesh gamepointch = Get<UITextMesh>(gamepointchtxt).GetComponent<UITextMesh>();
		UITextMesh cointx = Get<UITextMesh>(cointxt).GetComponent<UITextMesh>();
		UITextMesh periodtx = Get<UITextMesh>(periodtxt).GetComponent<UITextMesh>();

		// Clears old rows and tabs and nulls selected before new rows are built, so the first
		// selection below has no stale row to deselect.
		ClearItems();

		List<ItemDB.ItemData> itemDatas = ItemTable.GetItemDatas(itemType);
		int itemIndex = 0;
		foreach (ItemDB.ItemData itemData in itemDatas) {
			// With fewer than two entries the only row is selected. Otherwise only the
			// second-to-last is selected: with 5 entries, index 3 is chosen. An empty list creates
			// and selects nothing.
			bool select = itemDatas.Count < 2 ? true : (itemIndex == itemDatas.Count - 2);
			CreateItem(itemData,select);
			itemIndex++;
		}

		// Each case shows its tab and sets its label black (0x00) and the other labels grey
		// (0x9e). Family, GameItem and Strengthen leave label colours unchanged, Strengthen shows
		// no tab, and unlisted types leave the pet list and blank background as they were.
		switch (itemType) {
		case ItemDB.eItemType.Pet:
			Show<Transform>(categoryPressed[5],true);
			Show<Transform>(blankbg,false);
			Show<Transform>(petlist,true);
			periodtx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			pets.color = new Color32(0x00,0x00,0x00,0xff);
			cahstxt.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cointx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepoint.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepointch.color = new Color32(0x9e,0x9e,0x9e,0xff);
			break;

		// Shares the Pet tab and colours.
		case ItemDB.eItemType.ITEM_TYPE_REMOVE_PET:
			Show<Transform>(categoryPressed[5],true);
			Show<Transform>(petlist,true);
			Show<Transform>(blankbg,false);
			periodtx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			pets.color = new Color32(0x00,0x00,0x00,0xff);
			cahstxt.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cointx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepoint.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepointch.color = new Color32(0x9e,0x9e,0x9e,0xff);
			break;
		case ItemDB.eItemType.Cash:
			Show<Transform>(categoryPressed[0],true);
			Show<Transform>(petlist,false);
			Show<Transform>(blankbg,false);
			periodtx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			pets.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cahstxt.color = new Color32(0x00,0x00,0x00,0xff);
			cointx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepoint.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepointch.color = new Color32(0x9e,0x9e,0x9e,0xff);
			break;
		case ItemDB.eItemType.Coin:
			Show<Transform>(categoryPressed[1],true);
			Show<Transform>(petlist,false);
			Show<Transform>(blankbg,false);
			periodtx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			pets.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cahstxt.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cointx.color = new Color32(0x00,0x00,0x00,0xff);
			gamepoint.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepointch.color = new Color32(0x9e,0x9e,0x9e,0xff);
			break;
		case ItemDB.eItemType.Fulling:
			Show<Transform>(categoryPressed[4],true);
			Show<Transform>(petlist,false);
			Show<Transform>(blankbg,true);
			periodtx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			pets.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cahstxt.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cointx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepoint.color = new Color32(0x00,0x00,0x00,0xff);
			gamepointch.color = new Color32(0x00,0x00,0x00,0xff);
			break;
		case ItemDB.eItemType.Family:
			Show<Transform>(categoryPressed[2],true);
			Show<Transform>(petlist,false);
			Show<Transform>(blankbg,false);
			break;
		case ItemDB.eItemType.GameItem:
			Show<Transform>(categoryPressed[3],true);
			Show<Transform>(petlist,false);
			Show<Transform>(blankbg,false);
			break;
		case ItemDB.eItemType.Strengthen:
			Show<Transform>(petlist,false);
			Show<Transform>(blankbg,false);
			break;
		// The grey blank background appears behind period items only on China.
		case ItemDB.eItemType.period:
			periodtx.color = new Color32(0x00,0x00,0x00,0xff);
			pets.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cahstxt.color = new Color32(0x9e,0x9e,0x9e,0xff);
			cointx.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepoint.color = new Color32(0x9e,0x9e,0x9e,0xff);
			gamepointch.color = new Color32(0x9e,0x9e,0x9e,0xff);
			Show<Transform>(categoryPressed[6],true);
			Show<Transform>(petlist,false);
			if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
				Show<Transform>(blankbg,true);
			} else {
				Show<Transform>(blankbg,false);
			}
			break;
		default:
			break;
		}

		// Resets the drag box and then moves it back to the captured start, so a new category
		// never opens scrolled.
		Get<DragBox>(list).Reset(true);

		Get<DragBox>(list).transform.position = listInitPos;

	}

	/// <summary>
	/// Each row is parented under the list transform and told about this dialog. A Dragable is
	/// added only when the prefab lacks one, so the row never gets a second copy.
	/// </summary>
	void CreateItem(ItemDB.ItemData item, bool select) {
		GameObject shopItem = Factory.Create("ListItem_Shop",Get<DragBox>(list).transform,Vector3.zero,Quaternion.identity,Vector3.one,true);
		ShopItem shopItemComp = shopItem.GetComponent<ShopItem>();
		shopItemComp.SetItem(item);
		shopItemComp.SetShopDlg(this);
		if (select) {
			SelectShopItem(shopItemComp);
		}
		if (shopItem.GetComponent<Dragable>() == null) {
			shopItem.AddComponent<Dragable>();
		}
	}
	/// <summary>
	/// Destroy takes effect later in the frame, so rows are deactivated first to disappear at once.
	/// </summary>
	void ClearItems() {
		// clear category
		foreach (Link<Transform> e in categoryPressed) {
			Show<Transform>(e,false);
		}

		UnityHelperStatic.ForEach(Get<DragBox>(list).transform, delegate(Transform item) {
			item.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(item.gameObject);
		});
		selected = null;
	}

	/// <summary>
	/// Buy gets null here, where the gift path passes the chosen friend.
	/// </summary>
	void BtnBuy_Pressed() {
		MsgBox.ShowYesNo("@buyalert",delegate() {
			selected.Buy(null);
		},delegate() { },"Txt_Notice",null);
	}

	/// <summary>
	/// After confirmation, Check must pass before anything else happens. This dialog is then hidden
	/// and the friend dialog opened modally. Its onSelected callback always reactivates this dialog
	/// and buys for the friend unless null comes back.
	/// </summary>
	void BtnGift_Pressed() {
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
			MsgBox.ShowYesNo("@sendpresentconfirm",delegate() {
				if (!selected.Check()) {
					return ;
				}
				gameObject.SetActive(false);
				Dialog.DoModal(frienddlg,false);
				frienddlg.onSelected = delegate(UserInfo_Simple friend) {
					gameObject.SetActive(true);
					if (friend == null) {
						return ;
					}
					selected.Buy(friend);
				};
			},delegate() { },"Txt_Notice",null);
		} else {
			MsgBox.ShowYesNo("@sendpresentconfirm",delegate() {
				if (!selected.Check()) {
					return ;
				}
				gameObject.SetActive(false);
				Dialog.DoModal(frienddlg,false);
				frienddlg.onSelected = delegate(UserInfo_Simple friend) {
					gameObject.SetActive(true);
					if (friend == null) {
						return ;
					}
					selected.Buy(friend);
				};
			},delegate() { },"Txt_Notice",null);
		}
	}

	/// <summary>
	/// Plays the attached AudioSource for every bought type except Pet.
	/// </summary>
	void OnBuyItem(DalleRix.ItemDB.ItemData itemData) {
		if (itemData.ItemType != DalleRix.ItemDB.eItemType.Pet) { // 종류에 따라 생성되는 음향이 다르게 들어감
			audio.Play();
		}
	}

	/// <summary>
	/// The pressed object is expected to carry a ShopItem component.
	/// </summary>
	void ShopItem_Pressed(GameObject btn) {
		ShopItem shopItem = btn.GetComponent<ShopItem>();
		SelectShopItem(shopItem);
	}

	/// <summary>
	/// Only one row is marked selected at a time, because the previous one is unmarked first. Each
	/// text change is followed by Commit, and periodsetting runs last so the term panel matches the
	/// new row.
	/// </summary>
	void SelectShopItem(ShopItem shopItem) {
		if (selected != null) {
			selected.SetSelected(false);
		}
		Get<UITextMesh>(itemName).text = shopItem.itemData.Name;
		Get<UITextMesh>(itemName).Commit();
		Get<UITextMesh>(desc).text = shopItem.itemData.Desc;
		Get<UITextMesh>(desc).Commit();
		selected = shopItem;
		selected.SetSelected(true);

		periodsetting(shopItem);
	}

	void BtnPetList_Pressed() {
		petlistDlg.SetActive(true);
	}

	/// <summary>
	/// Item ids 92 to 96 map in order to PeriodItem_01 to PeriodItem_05 of the player info. A
	/// stored expiry that is non-empty and not yet passed shows the panel with that value;
	/// otherwise the panel is hidden. For any other id nothing here changes the panel.
	/// </summary>
	void periodsetting(ShopItem shopItem) {		//아이템클릭시, 만료 체크

		String periodday = string.Empty;

		//프리미엄
		if (shopItem.itemData.ItemId == 92) {
			// The null and length checks short-circuit before DateTime.Parse, which would throw on
			// null. A non-empty string that cannot be parsed still throws FormatException.
			if (SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01 != null && SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01.Length != 0 && System.DateTime.Parse(SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01) >= System.DateTime.UtcNow) {
				periodday = SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01;
				perioddaysetting(true,periodday);
			} else {
				perioddaysetting(false,string.Empty);
			}
		//스타일 UP
		}else if (shopItem.itemData.ItemId == 93) {
			if (SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 != null && SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02.Length != 0 && System.DateTime.Parse(SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02) >= System.DateTime.UtcNow) {
				periodday = SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02;
				perioddaysetting(true,periodday);
			} else {
				perioddaysetting(false,string.Empty);
			}
		//VIP
		}else if (shopItem.itemData.ItemId == 94) {
			if (SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_03 != null && SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_03.Length != 0 && System.DateTime.Parse(SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_03) >= System.DateTime.UtcNow) {
				periodday = SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_03;
				perioddaysetting(true,periodday);
			} else {
				perioddaysetting(false,string.Empty);
			}
		//아르스 UP
		}else if (shopItem.itemData.ItemId == 95) {
			if (SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_04 != null && SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_04.Length != 0 && System.DateTime.Parse(SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_04) >= System.DateTime.UtcNow) {
				periodday = SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_04;
				perioddaysetting(true,periodday);
			} else {
				perioddaysetting(false, string.Empty);
			}
		//프리미엄 Plus
		}else if (shopItem.itemData.ItemId == 96) {
			if (SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_05 != null && SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_05.Length != 0 && System.DateTime.Parse(SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_05) >= System.DateTime.UtcNow) {
				periodday = SingletonWithCreate<GameManager,SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_05;
				perioddaysetting(true,periodday);
			} else {
				perioddaysetting(false,string.Empty);
			}
		}
	}

	/// <summary>
	/// On China the stored expiry is turned into a countdown from the TimeSpan parts. For example,
	/// 51 hours 15 minutes ahead gives Days 2, Hours 3, Minutes 15, shown as "剩余 2天 3小时 15分钟".
	/// Other platforms show the stored string unchanged, and an empty input gives empty text on
	/// every platform.
	/// </summary>
	public void perioddaysetting(bool periodok, String peroidday_f) {
		String day_s = string.Empty;
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
			if (peroidday_f.Length != 0) {
				TimeSpan count = System.DateTime.Parse(peroidday_f) - System.DateTime.UtcNow;
				day_s = "剩余 " + count.Days.ToString() + "天 " + count.Hours.ToString() + "小时 " + count.Minutes.ToString() + "分钟";
			}
		} else {
			day_s = peroidday_f;
		}
		// The text is always overwritten, even when the panel is hidden, so no earlier item's term
		// carries over.
		perioditemsetting.SetActive(periodok);
		Get<UITextMesh>(perioddaydesc).text = day_s;
		Get<UITextMesh>(perioddaydesc).Commit();
	}
}
