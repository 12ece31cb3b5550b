/*
 * A shop dialog that lists one category of items (colour variants for the player's current pet,
 * items for one slot of one pet home, or pet homes themselves) in a drag list, where the player
 * picks one and buys it or switches to it. A caller chooses the mode with one of the openShopDlg_*
 * methods, which stores it in opencase and activates the object. On the first activation Unity
 * runs OnEnable before Start, so Start does the first fill and later activations refill through
 * OnEnable. Every fill goes through EnterCategory, which rebuilds the list with CreateItem and
 * marks one item through SelectShopItem. The buy and change handlers act on the shared selected
 * field.
 */
using UnityEngine;
using System.Collections.Generic;
using DalleRix;

/// <summary>
/// Pet Color 와 Pet Home 을 위한 스타일을 변경시킨 Shop Dialog
/// </summary>
public class PetColorShopDlg : ScriptBase
{
	/// <summary>
	/// Hidden when the player lacks cash and the shop dialog is opened instead.
	/// </summary>
	public GameObject topMenu;
	/// <summary>
	/// Must carry a ShopDlg component, whose initCategory is set to Cash before it is shown
	/// modally.
	/// </summary>
	public GameObject shopDlg;
	public GameObject listitemPrefab;

	private ShopCategory[] categories;

	/// <summary>
	/// Parent of the created list items. ClearItems destroys all of its children.
	/// </summary>
	Link<DragBox> list = new Link<DragBox>("List");

	Link<Transform> bg = new Link<Transform>("Bg");
	/// <summary>
	/// These category tab labels are greyed out by EnterCategory, and only pettxt is set to black.
	/// </summary>
	Link<UITextMesh> cashtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnCashPoint/Txt");
	Link<UITextMesh> cointxt = new Link<UITextMesh>("Btn/BtnLabel/BtnCoinPoint/Txt");
	Link<UITextMesh> gamepointtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnGamePoint/LocalSettings/Txt");
	Link<UITextMesh> gamepointchtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnGamePoint/LocalSettings/Txt_ch");
	Link<UITextMesh> pettxt = new Link<UITextMesh>("Btn/BtnLabel/BtnPetItem/Txt");

	/// <summary>
	/// Label, background and icon of the buy button. SelectShopItem restyles them in the colour
	/// modes.
	/// </summary>
	Link<UITextMesh> btnbuy_01 = new Link<UITextMesh>("Btn/BtnBuy/TextMesh");
	Link<tk2dSlicedSprite> btnbuy_bg = new Link<tk2dSlicedSprite>("Btn/BtnBuy/Bg");
	Link<tk2dSprite> btnbuy_icon = new Link<tk2dSprite>("Btn/BtnBuy/Icon");

	/// <summary>
	/// Five placeholder backgrounds, one per visible slot. EnterCategory shows them only for slots
	/// that have no item.
	/// </summary>
	Link<Transform> blankbg_01 = new Link<Transform>("ShopBlankBg_01");
	Link<Transform> blankbg_02 = new Link<Transform>("ShopBlankBg_02");
	Link<Transform> blankbg_03 = new Link<Transform>("ShopBlankBg_03");
	Link<Transform> blankbg_04 = new Link<Transform>("ShopBlankBg_04");
	Link<Transform> blankbg_05 = new Link<Transform>("ShopBlankBg_05");

	Link<UITextMesh> itemName = new Link<UITextMesh>("ItemDesc/Txt_ItemTitle");
	Link<UITextMesh> desc = new Link<UITextMesh>("ItemDesc/Txt_ItemDesc");

	Link<Transform> btngift = new Link<Transform>("Btn/BtnGift");
	Link<Transform> btnbuy = new Link<Transform>("Btn/BtnBuy");
	Link<Transform> btnChange = new Link<Transform>("Btn/BtnChange");

	/// <summary>
	/// Pressed-state highlights of 13 category tabs. ClearItems hides every one of them, and
	/// EnterCategory turns none back on.
	/// </summary>
	Link<Transform>[] categoryPressed = new Link<Transform>[]{
		new Link<Transform>("Btn/BtnLabel/BtnCashPoint/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnCoinPoint/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnFamilyItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnFuncItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnGamePoint/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPeriodItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPackageItem/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetColor01Item/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetColor02Item/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetColor03Item/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetColor04Item/Pressed"),
		new Link<Transform>("Btn/BtnLabel/BtnPetColor05Item/Pressed")
	};

	/// <summary>
	/// Item that the buy and change handlers act on. It is null after ClearItems until CreateItem
	/// selects an item.
	/// </summary>
	private ShopItem selected;

	/// <summary>
	/// False until Start has done the first fill. OnEnable checks it so the first activation does
	/// not fill the list twice.
	/// </summary>
	bool initPetColorShopPosition = false;

	/// <summary>
	/// Starting position of the list, read once. A zero vector means it has not been read yet, so a
	/// list that really sits at the origin is read again on every call.
	/// </summary>
	Vector3 listInitPos;
	/// <summary>
	/// Chosen mode: 1 is pet colour, 2 is pet-home item, 3 is pet home. 0 is the starting value and
	/// fills like mode 1.
	/// </summary>
	int opencase = 0;
	/// <summary>
	/// Home (1–3) and slot (1–4) used by initPetHomeItem. Any other value selects no category.
	/// </summary>
	int homeNumber = 0;
	int slotNumber = 0;
	/// <summary>
	/// Members are compared by ordinal (0–4) with myInfo.pet.
	/// </summary>
	enum Pet { Dol, Hani, Tori, Bori, Toto }

	private void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// Read before the mode fill so that EnterCategory can put the list back at this position.
		if (listInitPos.sqrMagnitude == 0)
		{
			listInitPos = Get<DragBox>(list).transform.position;
		}

		string btnbuy01 = string.Empty;

		// Label text is chosen only for the listed platforms. For any other platform no text is
		// chosen.
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
			btnbuy01 = "购买";
		else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
			btnbuy01 = "구입";


		if (initPetColorShopPosition == false)
		{
			switch (opencase)
			{
				// 펫 정보 때문에 들어옴
				case 0:
					this.initPetInfo();

					// Runs after the fill, so it replaces the label that SelectShopItem set for
					// the first selected item.
					Get<UITextMesh>(btnbuy_01).text = btnbuy01;
					Get<UITextMesh>(btnbuy_01).Commit();

					break;
				// 사육장에서 색깔을 변경하기 위해 들어옴
				case 1:
					this.initPetInfo();

					Get<UITextMesh>(btnbuy_01).text = btnbuy01;
					Get<UITextMesh>(btnbuy_01).Commit();

					break;

				// 펫 집 아이템을 구매하기 위해 들어옴
				case 2:
					this.initPetHomeItem();

					Get<UITextMesh>(btnbuy_01).text = btnbuy01;
					Get<UITextMesh>(btnbuy_01).Commit();

					break;
				// 펫 집을 구매하기 위해 들어옴
				case 3:
					this.initPetHome();

					Get<UITextMesh>(btnbuy_01).text = btnbuy01;
					Get<UITextMesh>(btnbuy_01).Commit();

					break;
			}

			initPetColorShopPosition = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// 펫 종류를 위해 들어옴
	/// </summary>
	public void openShopDlg_PetColorMode()
	{
		// Setting the mode before SetActive matters, because activation triggers OnEnable or
		// Start, and these read opencase.
		opencase = 1;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// 펫 집 아이템을 구매하기 위해 들어옴
	/// </summary>
	public void openShopDlg_PetHomeItemMode(int homeNumber, int slotNumber)
	{
		// Stored before activation because initPetHomeItem reads both numbers during the fill.
		opencase = 2;

		// 펫 종류를 알기 위해서 변수 셋팅
		this.homeNumber = homeNumber;
		this.slotNumber = slotNumber;

		gameObject.SetActive(true);
	}

	public void openShopDlg_PetHomeMode()
	{
		opencase = 3;

		gameObject.SetActive(true);
    }

    void OnEnable()
	{
		string btnbuy01 = string.Empty;

		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
			btnbuy01 = "购买";
		else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
			btnbuy01 = "변경";

		// Skipped on the first activation, because the flag is still false and Start does that
		// fill. In modes 2 and 3 the button label is not reset here.
		if (initPetColorShopPosition == true)
		{
			switch (opencase)
			{
				// 펫 정보 때문에 들어옴
				case 0:
					this.initPetInfo();

					Get<UITextMesh>(btnbuy_01).text = btnbuy01;
					Get<UITextMesh>(btnbuy_01).Commit();

					break;
				// 사육장에서 색깔을 변경하기 위해 들어옴
				case 1:
					this.initPetInfo();

					Get<UITextMesh>(btnbuy_01).text = btnbuy01;
					Get<UITextMesh>(btnbuy_01).Commit();

					break;

				// 펫 집 아이템을 구매하기 위해 들어옴
				case 2:
					this.initPetHomeItem();
					break;

				// 펫 집을 구매하기 위해 들어옴
				case 3:
					this.initPetHome();
					break;
			}
		}
	}

	// 펫 집 종류을 보여준다.
	private void initPetHomeItem()
	{
		// Example: home 2, slot 3 gives pethome02_slot03. Any pair outside 1–3 and 1–4 calls
		// nothing, so the list keeps its earlier contents.
		if (homeNumber == 1)
		{
			switch (slotNumber)
			{
				case 1:
					this.EnterCategory(ItemDB.eItemType.pethome01_slot01);
					break;
				case 2:
					this.EnterCategory(ItemDB.eItemType.pethome01_slot02);
					break;
				case 3:
					this.EnterCategory(ItemDB.eItemType.pethome01_slot03);
					break;
				case 4:
					this.EnterCategory(ItemDB.eItemType.pethome01_slot04);
					break;
			}
		}
		else if (homeNumber == 2)
		{
			switch (slotNumber)
			{
				case 1:
					this.EnterCategory(ItemDB.eItemType.pethome02_slot01);
					break;
				case 2:
					this.EnterCategory(ItemDB.eItemType.pethome02_slot02);
					break;
				case 3:
					this.EnterCategory(ItemDB.eItemType.pethome02_slot03);
					break;
				case 4:
					this.EnterCategory(ItemDB.eItemType.pethome02_slot04);
					break;
			}
		}
		else if (homeNumber == 3)
		{
			switch (slotNumber)
			{
				case 1:
					this.EnterCategory(ItemDB.eItemType.pethome03_slot01);
					break;
				case 2:
					this.EnterCategory(ItemDB.eItemType.pethome03_slot02);
					break;
				case 3:
					this.EnterCategory(ItemDB.eItemType.pethome03_slot03);
					break;
				case 4:
					this.EnterCategory(ItemDB.eItemType.pethome03_slot04);
					break;
			}
		}
	}

	// 아이템 목록을 보여주기 위해 들어옴
	private void initPetHome()
	{
		this.EnterCategory(ItemDB.eItemType.pethome);
	}

	// 아이템 목록을 보여주기 위해 들어옴
	private void initPetInfo()
	{
		// Example: pet value 2 is Tori, which gives Pet03_Color. Values outside 0–4 leave the list
		// unchanged.
		switch (GameManager.instance.myInfo.pet)
		{
			case (int)Pet.Dol:
				this.EnterCategory(ItemDB.eItemType.Pet01_Color);
				break;
			case (int)Pet.Hani:
				this.EnterCategory(ItemDB.eItemType.Pet02_Color);
				break;
			case (int)Pet.Tori:
				this.EnterCategory(ItemDB.eItemType.Pet03_Color);
				break;
			case (int)Pet.Bori:
				this.EnterCategory(ItemDB.eItemType.Pet04_Color);
				break;
			case (int)Pet.Toto:
				this.EnterCategory(ItemDB.eItemType.Pet05_Color);
				break;
		}
	}

	void OnDialogShow()
	{
		// Same lazy capture as in Start, for whichever of the two runs first.
		if (listInitPos.sqrMagnitude == 0)
		{
			listInitPos = Get<DragBox>(list).transform.position;
		}
	}

	/// <summary>
	/// 아이템 정보에 따라서 guide 에 들어갈 버튼 타입이 달라진다.
	/// </summary>
	/// <param name="itemData"></param>
	public void changeBtnType( ItemDB.ItemData itemData )
	{
		// A null item leaves both buttons as they are.
		if (itemData == null)
			return;

		// For an owned home, the change button takes the buy button's place, at the same position
		// that EnterCategory gives btnbuy. Otherwise the buy button is shown. Item types not
		// listed here are not touched.
		if (itemData.ItemType == ItemDB.eItemType.pethome)
		{
			// 보유 하고 있다면 변경 버튼을 나타낸다.
			if (GameManager.instance.myPetHomeInfo.hasPetHome(itemData.ItemId) == true)
			{
				Get<Transform>(btnChange).transform.position = new Vector3(488.3822f, 416.9024f, -700.8835f);
				Show(btnbuy, false);
				Show(btnChange, true);
			}
			// 보유 하고 있지 않다면 이동버튼 없이 살 수 있게 해준다.
			else
			{
				Get<Transform>(btnChange).transform.position = new Vector3(488.3822f, 416.9024f, -700.8835f);
				Show(btnbuy, true);
				Show(btnChange, false);
			}
		}
		// 펫 집과 관련된 아이템들
		else if (itemData.ItemType == ItemDB.eItemType.pethome01_slot01 || itemData.ItemType == ItemDB.eItemType.pethome01_slot02
			|| itemData.ItemType == ItemDB.eItemType.pethome01_slot03 || itemData.ItemType == ItemDB.eItemType.pethome01_slot04
			|| itemData.ItemType == ItemDB.eItemType.pethome02_slot01 || itemData.ItemType == ItemDB.eItemType.pethome02_slot02
			|| itemData.ItemType == ItemDB.eItemType.pethome02_slot03 || itemData.ItemType == ItemDB.eItemType.pethome02_slot04
			|| itemData.ItemType == ItemDB.eItemType.pethome03_slot01 || itemData.ItemType == ItemDB.eItemType.pethome03_slot02
			|| itemData.ItemType == ItemDB.eItemType.pethome03_slot03 || itemData.ItemType == ItemDB.eItemType.pethome03_slot04)
		{
			// 보유 하고 있다면 변경 버튼을 나타낸다.
			if (GameManager.instance.myPetHomeInfo.hasHomeItem(itemData.ItemId) == true)
			{
				Get<Transform>(btnChange).transform.position = new Vector3(488.3822f, 416.9024f, -700.8835f);
				Show(btnbuy, false);
				Show(btnChange, true);
			}
			// 보유 하고 있지 않다면 이동버튼 없이 살 수 있게 해준다.
			else
			{
				Get<Transform>(btnChange).transform.position = new Vector3(488.3822f, 416.9024f, -700.8835f);
				Show(btnbuy, true);
				Show(btnChange, false);
			}
		}
	}

	public void EnterCategory(ItemDB.eItemType itemType)
	{
		// Each category starts with only the buy button showing. changeBtnType may later swap it
		// for the change button.
		Get<Transform>(btnbuy).transform.position = new Vector3(488.3822f, 416.9024f, -700.8835f);
		
		Show(btnbuy, true);
		Show(btngift, false);
		Show(btnChange, false);
		
		// 선택 되지 아니한 타입들의 폰트 컬러를 꺼먼색으로, 선택된 타입의 폰트 컬러를 하얀색으로 바꾸어준다.
		var cash = Get<UITextMesh>(cashtxt).GetComponent<UITextMesh>();
		var pet = Get<UITextMesh>(pettxt).GetComponent<UITextMesh>();
		var gamepoint = Get<UITextMesh>(gamepointtxt).GetComponent<UITextMesh>();
		var gamepointch = Get<UITextMesh>(gamepointchtxt).GetComponent<UITextMesh>();
		var coin = Get<UITextMesh>(cointxt).GetComponent<UITextMesh>();

		// Old items and the selection are cleared first, so selected never points at a destroyed
		// item.
		ClearItems();

		List<ItemDB.ItemData> datas = ItemTable.GetItemDatas(itemType);

		int itemCnt = 0;

		foreach (var i in datas)
		{
			// The second-to-last item is selected. Example: with 4 items, index 2 is selected;
			// with 2 items, index 0. With a single item, that item is selected. With no items,
			// nothing is selected.
			bool isSelect = datas.Count < 2 ? true : (itemCnt == datas.Count - 2);

			CreateItem(i, isSelect);

			itemCnt++;
		}

		// Example: with 3 items, placeholders 1–3 are hidden and 4–5 are shown. Items beyond the
		// fifth get no placeholder.
		for (int i = 0; i < 5; i++)
		{
			if (i < datas.Count)
			{
				switch (i)
				{
					case 0:
						Show(blankbg_01, false);
						break;
					case 1:
						Show(blankbg_02, false);
						break;
					case 2:
						Show(blankbg_03, false);
						break;
					case 3:
						Show(blankbg_04, false);
						break;
					case 4:
						Show(blankbg_05, false);
						break;
				}
			}
			else
			{
				switch (i)
				{
					case 0:
						Show(blankbg_01, true);
						break;
					case 1:
						Show(blankbg_02, true);
						break;
					case 2:
						Show(blankbg_03, true);
						break;
					case 3:
						Show(blankbg_04, true);
						break;
					case 4:
						Show(blankbg_05, true);
						break;
				}
			}
		}

		pet.color = new Color32(0, 0, 0, 255);
		cash.color = new Color32(158, 158, 158, 255);
		coin.color = new Color32(158, 158, 158, 255);
		gamepoint.color = new Color32(158, 158, 158, 255);
		gamepointch.color = new Color32(158, 158, 158, 255);

		 // The drag box is reset and moved back to its captured position, so a new category starts
		 // unscrolled.
		 Get<DragBox>(list).Reset(true);

		 Get<DragBox>(list).transform.position = listInitPos;
	}

	private void CreateItem(ItemDB.ItemData item, bool select)
	{
		// Each entry is created from the "ListItem_Shop" resource under the drag list, not from
		// listitemPrefab.
		GameObject go = Factory.Create("ListItem_Shop", Get<DragBox>(list).transform, Vector3.zero, Quaternion.identity, Vector3.one, true);

		var shopItem = go.GetComponent<ShopItem>();

		shopItem.SetItem(item);

		// Gives the item a reference back to this dialog.
		shopItem.SetPetColorShopDlg(this);

		if (select)
		{
			SelectShopItem(shopItem);
		}

		// Added only when missing, so no item ends up with two Dragable components.
		if (go.GetComponent<Dragable>() == null)
		{
			go.AddComponent<Dragable>();
		}
	}

	private void ClearItems()
	{
		foreach (var i in categoryPressed)
		{
			Show(i, false);
		}

		UnityHelperStatic.ForEach(Get<DragBox>(list).transform, item =>
		{
			// Deactivated first, because Destroy takes effect only at the end of the frame, and
			// the old items must vanish before the new ones appear.
			item.gameObject.SetActive(false);
			Destroy(item.gameObject);
		});
		selected = null;
	}

	private void ShopItem_Pressed(GameObject btn)
	{

		ShopItem shopItem = btn.GetComponent<ShopItem>();

		SelectShopItem(shopItem);
	}

	private void SelectShopItem(ShopItem shopItem)
	{
		// Only one item is highlighted at a time, so the previous one is cleared first.
		if (selected != null)
			selected.SetSelected(false);

		Get<UITextMesh>(itemName).text = shopItem.itemData.Name;
		Get<UITextMesh>(itemName).Commit();

		Get<UITextMesh>(desc).text = shopItem.itemData.Desc;
		Get<UITextMesh>(desc).Commit();

		selected = shopItem;
		selected.SetSelected(true);

		// The buy button is restyled only in the colour modes. The five ids listed here get a
		// purple restart-style button. BtnBuy_Pressed checks the same ids to pick its confirmation
		// text.
		if (opencase == 0 || opencase == 1)
		{
			// 하류 강림 펫 리스타트; 체리; 우주 느낌; 파인 애플; 성탄절 캔디
			if ((shopItem.itemData.ItemId == 100) || (shopItem.itemData.ItemId == 105) ||
				(shopItem.itemData.ItemId == 110) || (shopItem.itemData.ItemId == 115) || (shopItem.itemData.ItemId == 120))
			{
				// 컬러도 변경
				tk2dSlicedSprite spriteColor = Get<tk2dSlicedSprite>(btnbuy_bg).GetComponent<tk2dSlicedSprite>();
				spriteColor.color = new Color32(204, 82, 249, 255);
				
				// 스프라이트도 변경
				Get<tk2dSprite>(btnbuy_icon).spriteId = Get<tk2dSprite>(btnbuy_icon).GetSpriteIdByName("Icon_Restart");

				// 버튼 텍스트 변경
				if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
					Get<UITextMesh>(btnbuy_01).text = "设置";
				else
					Get<UITextMesh>(btnbuy_01).text = "구입";
				
				Get<UITextMesh>(btnbuy_01).Commit();
			}
			// 그 외
			else
			{
				// 컬러도 변경
				tk2dSlicedSprite spriteColor = Get<tk2dSlicedSprite>(btnbuy_bg).GetComponent<tk2dSlicedSprite>();
				spriteColor.color = new Color32(224, 61, 61, 255);

				// 스프라이트도 변경
				Get<tk2dSprite>(btnbuy_icon).spriteId = Get<tk2dSprite>(btnbuy_icon).GetSpriteIdByName("Icon_Buy");

				// 버튼 텍스트 변경
				if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
					Get<UITextMesh>(btnbuy_01).text = "购买";
				else
					Get<UITextMesh>(btnbuy_01).text = "구입";

				Get<UITextMesh>(btnbuy_01).Commit();
			}
		}
	}

	private void BtnBuy_Pressed()
	{
		// 구매 불가, 캐시 부족
		if (selected.itemData.Price > GameManager.instance.myInfo.cash )
		{
			MsgBox.ShowYesNo("@insufficientcash", () =>
			{
				shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Cash;
				topMenu.SetActive(false);
				Dialog.DoModal(shopDlg);
			}, () =>
			{
			}, "Txt_Notice", "nocoin");
		}
		// 구매 가능
		else
		{
			// The message key switches for the same five ids that SelectShopItem restyles.
			string szNormaltext = "@buyalert";

			if ((selected.itemData.ItemId == 100) || (selected.itemData.ItemId == 105) ||
				(selected.itemData.ItemId == 110) || (selected.itemData.ItemId == 115) || (selected.itemData.ItemId == 120))
				szNormaltext = "@changepetitem";

			MsgBox.ShowYesNo(szNormaltext, () =>
			{
				// The purchase runs only when the player confirms. Declining does nothing.
				selected.Buy();
			}, () =>
			{
			}, "Txt_Notice");
		}
	}

	/// <summary>
	/// 가지고 있는 펫 집, 펫 집 아이템을 변경할 때 사용한다.
	/// </summary>
	private void BtnChange_Pressed()
	{
		// The switch to an item the player already owns runs only after confirmation.
		MsgBox.ShowYesNo("@changepetitem", () =>
		{
			selected.Change();
		}, () =>
		{
		}, "Txt_Notice");
	}

	/// <summary>
	/// 상점 창을 닫는다.
	/// </summary>
	private void BtnClosePetColorShop_Pressed()
	{
		// Closes through Dialog, the same system that opens shopDlg modally.
		Dialog.Close(this.gameObject);
	}
}
