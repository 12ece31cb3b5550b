/*
 * Drives one entry in the shop list. It draws an item record into the entry's sprites and text,
 * checks the player's balance, and sends buy or change requests to the server. Buy and Change
 * choose a server route from the item type, show the loading box, and pass the request to one of
 * two coroutines. Those coroutines wait for the reply, refresh the shared state held by
 * GameManager, update any open dialogs and close the loading box. Both coroutines redraw the entry
 * through SetItem, so an owned pet home or slot item appears without its price. itemData and the
 * owning dialogs must be set before Check or a period or package purchase runs, because those
 * paths read them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DalleRix;
using Unibill.Impl;


public class ShopItem : ScriptBase
{
	public int itemid;
	public bool doubleslot;
	/// <summary>
	/// Set only through SetShopDlg. Check uses it to jump to the Cash or Coin category, and
	/// DoBuyItem uses it to refresh period item days.
	/// </summary>
	private ShopDlg shopDlg;
	/// <summary>
	/// Set only through SetPackageShopDlg. DoBuyItem reads it after a package purchase to refresh
	/// the days shown for the bundled period items.
	/// </summary>
	private PackageShopDlg packageshopDlg;
	private PetColorShopDlg petcolorshopDlg;
	/// <summary>
	/// These four objects are moved and scaled only in the one-time pet layout inside SetItem.
	/// </summary>
	public GameObject itemImages;
	public GameObject counts;
	public GameObject currencys;
	public GameObject cousts;
	/// <summary>
	/// Becomes true the first time SetItem lays out a Pet item. The offsets there are added to the
	/// current positions, so this flag stops a second SetItem call from shifting the objects again.
	/// </summary>
	bool petLayout;
	/// <summary>
	/// Holds the message key picked by onSendImageMessageError for the last failed image message
	/// send.
	/// </summary>
	public string kakaomessageerror = string.Empty;
	
    /// <summary>
    /// Each Link names a child object by its path under this entry, such as Currency/Icon_Cash. The
    /// Link is passed to Get and Show rather than holding a direct reference.
    /// </summary>
    Link<tk2dSprite> itemImage = new Link<tk2dSprite>("ItemImage");
	Link<Transform> iconCash = new Link<Transform>("Currency/Icon_Cash");
    Link<Transform> iconCoin = new Link<Transform>("Currency/Icon_Coin");
	Link<Transform> iconWon = new Link<Transform>("Currency/Icon_Won");
	Link<Transform> bonus_img = new Link<Transform>("Icon_Bonus");
	Link<UITextMesh> bonus_percent = new Link<UITextMesh>("Icon_Bonus/Percent");

   	Link<UITextMesh> price = new Link<UITextMesh>("Cost");
    Link<UITextMesh> count = new Link<UITextMesh>("Count/Count");
	Link<Transform> selected = new Link<Transform>("Selected");
	Link<Transform> selectedpet = new Link<Transform>("SelectedPet");
	Link<Transform> selectedpackage = new Link<Transform>("SelectedPackage");
	Link<UITextMesh> countx = new Link<UITextMesh>("Count/X");
	Link<UITextMesh> iconwon = new Link<UITextMesh>("Currency/Icon_Won");
	Link<tk2dSlicedSprite> bg = new Link<tk2dSlicedSprite>("Bg");
	Link<tk2dSlicedSprite> bgpet = new Link<tk2dSlicedSprite>("BgPet");
	Link<tk2dSlicedSprite> bgpackage = new Link<tk2dSlicedSprite>("BgPackage");
	Link<UITextMesh> period = new Link<UITextMesh>("Period");
	Link<UITextMesh> title = new Link<UITextMesh>("Title");
	
    /// <summary>
    /// The record that every method here reads. SetItem assigns it, and Check, Buy, Change and
    /// SetSelected all read its fields without a null check.
    /// </summary>
    public DalleRix.ItemDB.ItemData itemData;
	
    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Returns false and offers a jump to the shop category for the missing currency when the price
	/// exceeds the matching balance. A price equal to the balance passes: a price of 100 with 100
	/// cash returns true.
	/// </summary>
	public bool Check()
	{
		var myInfo = GameManager.instance.myInfo;
		
        switch (itemData.PriceType) {
		// Won items are paid through the platform store, so there is no in-game balance to compare
		// against.
		case DalleRix.ItemDB.ePriceType.Won:
			break;
		case DalleRix.ItemDB.ePriceType.Cash:
			if (itemData.Price > myInfo.cash) {
                // The Yes callback calls shopDlg, so this path needs SetShopDlg to have been
                // called first.
                MsgBox.ShowYesNo("@insufficientcash",() => {
				shopDlg.EnterCategory(DalleRix.ItemDB.eItemType.Cash);
			},null,"Txt_Notice");
                return false;
			}
			break;
		case DalleRix.ItemDB.ePriceType.Coin:
			if (itemData.Price > myInfo.coin) {
                MsgBox.ShowYesNo("@insufficientcoin",() => {
				shopDlg.EnterCategory(DalleRix.ItemDB.eItemType.Coin);
			},null,"Txt_Notice","nocoin");
			return false;
			}
			break;
		}

		return true;
	}

	private static long localpetidSeed = 0;

	/// <summary>
	/// Sends a request to switch to a pet home or slot item the player already owns, and returns
	/// false when pet home info is missing or the item is not owned. The reply is handled by
	/// DoBuyItem_PetHome, the same coroutine that handles pet home purchases.
	/// </summary>
	public bool Change(UserInfo_Simple toUser = null)
	{
		Logger.Log ("Change = " + itemData.ItemType.ToString ());
		if (GameManager.instance.myPetHomeInfo == null)
		{
		return false;
		}

		var myInfo = GameManager.instance.myInfo;

		// A missing recipient means the player is acting on their own account.
		if (toUser == null) {
			toUser = myInfo;
		}

		if (itemData.ItemType == DalleRix.ItemDB.eItemType.pethome)
		{
		// Ownership is checked on the client before posting. Without this check the request would
		// be sent for an item the player does not hold.
		if (!GameManager.instance.myPetHomeInfo.hasPetHome (itemData.ItemId))
		{
				return false;
				}

				WWW www = Network.instance.Post ("shop/changePetHome", "itemid", itemData.ItemId.ToString (), "toid", toUser.userid);
				StartCoroutine (DoBuyItem_PetHome (www, myInfo, toUser, itemData));
		}
		else if (itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot03 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot04 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot03 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot04 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot03 ||
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot04)
		{
		if (!GameManager.instance.myPetHomeInfo.hasHomeItem (itemData.ItemId))
		{
				return false;
				}
				WWW www = Network.instance.Post ("shop/changePetHomeItem", "itemid", itemData.ItemId.ToString (), "toid", toUser.userid);
				StartCoroutine (DoBuyItem_PetHome (www, myInfo, toUser, itemData));
		}

		return true;
	}

	/// <summary>
	/// Checks local limits, then posts to the route that matches the item type. The loading box is
	/// shown before the request and closed by the coroutine that reads the reply. The method
	/// returns true once a request has been started, not when the purchase succeeds.
	/// </summary>
	public bool Buy(UserInfo_Simple toUser = null)
	{
		Logger.Log ("Buy = " + itemData.ItemType.ToString ());
        var myInfo = GameManager.instance.myInfo;

		if (toUser == null) {
			toUser = myInfo;
		}

		if (itemData.ItemType == DalleRix.ItemDB.eItemType.Pet)
		{
			// The five-pet cap is checked only when buying for yourself. A gift to another player
			// is limited by the server instead, which replies with ERROR HASALLPET.
			if (toUser.userid == myInfo.userid && GameManager.instance.pets.Count >= 5) {
				MsgBox.ShowOk(
					"@insufficientpetslot", null,
					"Txt_Notice", null);
				return false;
			}
		}

		// Check runs after the pet slot test, so a full pet list is reported before any balance
		// message.
		if (!Check()) {
			return false;
		}

		LoadingBox.Show();

		if (itemData.ItemType == DalleRix.ItemDB.eItemType.Cash) {
			// Cash is bought through the device store first. The server post runs only in the
			// success callback, using the two strings it returns plus the stored trade and order
			// ids. The failure callback only closes the loading box.
			Device.instance.BuyIAP(itemData.Sku, 1, (str1, str2) => {
				WWW www = Network.instance.Post (
					"shop/buycash",
					"itemid", itemData.ItemId.ToString(),
					"toid", toUser.userid,
					"str1", str1,
					"str2", str2,
					"str3", Device.instance.succesed_tradeID,
					"str4", Device.instance.succesed_orderID);
				StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
                // Runs after the buycash request has been handed to the coroutine, and only for a
                // successful store purchase.
                SendPaymentInfo ();
			},() => {
				LoadingBox.ClosePopUp();
			});
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.Pet) {
            WWW www = Network.instance.Post (
				"shop/buycharacter",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.Coin) {
			WWW www = Network.instance.Post (
				"shop/buycoin",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.Fulling) {
			WWW www = Network.instance.Post (
				"shop/buylife",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
		}else if( itemData.ItemType == DalleRix.ItemDB.eItemType.package ){
			WWW www = Network.instance.Post (
				"shop/buyPackageItem",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.period) {
			WWW www = Network.instance.Post (
				"shop/buyPeriodItem",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.Pet01_Color || 
					itemData.ItemType == DalleRix.ItemDB.eItemType.Pet02_Color || 
					itemData.ItemType == DalleRix.ItemDB.eItemType.Pet03_Color || 
					itemData.ItemType == DalleRix.ItemDB.eItemType.Pet04_Color || 
					itemData.ItemType == DalleRix.ItemDB.eItemType.Pet05_Color ) {
			WWW www = Network.instance.Post (
				"shop/buyPetColorItem",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem(www, myInfo, toUser, itemData));
		}else if (itemData.ItemType == DalleRix.ItemDB.eItemType.pethome)
		{
			WWW www = Network.instance.Post (
				"shop/buyPetHome",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);

			StartCoroutine (DoBuyItem_PetHome (www, myInfo, toUser, itemData));
		}
		else if (itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot03 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot04 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot03 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot04 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot03 ||
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot04)
		{
		
			WWW www = Network.instance.Post (
				"shop/buyPetHomeItem",
				"itemid", itemData.ItemId.ToString(),
				"toid", toUser.userid);
			StartCoroutine(DoBuyItem_PetHome(www, myInfo, toUser, itemData));
		}


		return true;
	}

    /// <summary>
    /// Reports the price to the device layer only when the current platform is DALNOTIA. On other
    /// platforms it does nothing.
    /// </summary>
    private void SendPaymentInfo ()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA) {
            Device.instance.SendPaymentInfo (itemData.Price);
        }
    }

	/// <summary>
	/// Buys a photo mark for the given photo numbers. It passes null as the item so that DoBuyItem
	/// takes its photo-mark branch. That branch plays the thanks sound, saves data, and does not
	/// redraw this entry.
	/// </summary>
	public void photomarkbuy(int photomarknum, UserInfo_Simple toUser, int ItemId,int selectphotonum)
	{
		var myInfo = GameManager.instance.myInfo;

		LoadingBox.Show();
		WWW www = Network.instance.Post (
			"shop/buyPhotoMark",
			"itemid", ItemId.ToString(),
			"toid", toUser.userid,
			"photodbnum", photomarknum,
			"photonum",selectphotonum);
		StartCoroutine(DoBuyItem(www, myInfo, toUser, null));
	}


	/// <summary>
	/// Waits for the request to finish, then handles a full pet list or parses the reply into pet
	/// home state. Afterwards it refreshes the pet dialog and redraws this entry.
	/// </summary>
	IEnumerator DoBuyItem_PetHome(WWW www, UserInfo myInfo, UserInfo_Simple touser,DalleRix.ItemDB.ItemData itemData)
	{
		yield return www;
		// The server reports a full pet list as this exact plain-text body instead of JSON, so it
		// must be tested before parsing.
		if (www.text == "ERROR HASALLPET")
		{
		// The message key depends on whether the full list belongs to the buyer or to the gift
		// recipient.
		if (myInfo.userid == touser.userid)
		{
				MsgBox.ShowOk (
					"@insufficientpetslot", null,
					"Txt_Notice", null);
			}
			else
			{
				MsgBox.ShowOk (
					"@insufficientpetslotother", null,
					"Txt_Notice", null);
			}

			LoadingBox.ClosePopUp();
			yield break;
		}

		BuyResponse_PetHome response = new BuyResponse_PetHome();
		response.Parse(MiniJSON.jsonDecode(www.text) as Hashtable);

		GameManager.instance.UpdateUserInfo (response.userinfo);
		// Replaced even when the reply holds no pet home info. analysisData is called only when
		// the value is non-null, so a null here would make Change return false until new info
		// arrives.
		GameManager.instance.myPetHomeInfo = response.pethomeinfo;

		if (GameManager.instance.myPetHomeInfo != null)
		{
		GameManager.instance.myPetHomeInfo.analysisData ();
		}

		// Listeners are notified after both user and pet home info are replaced, so they see a
		// consistent state.
		GameManager.instance.NotifyMyInfoChanged();

		LoadingBox.ClosePopUp();

		
		// The pet dialog is looked up under the MainMenu object by name. If either is missing, the
		// refresh is silently skipped.
		GameObject obj = GameObject.Find ("MainMenu");
		
		if (null != obj)
		{
		PetDlg2 petdlg2 = obj.GetComponentInChildren<PetDlg2> ();
			if (null != petdlg2)
			{
				petdlg2.updatePetHome ();

				
				petdlg2.changeBtnType (itemData);
			}
		}

		// Redraws this entry so that the price and currency icons are hidden now that the item is
		// owned.
		SetItem (itemData);

		if (!string.IsNullOrEmpty (response.servermsg)) {
			MsgBox.ShowOk (response.servermsg, () => {

			}, null, null);
		}

		yield return null;
	}

	/// <summary>
	/// Shared reply handler for every non-pet-home purchase and for photo marks. It updates user,
	/// pet and optional pet home state, then branches by item kind to play feedback, refresh
	/// dialogs, show the pet box or report a sent gift.
	/// </summary>
	IEnumerator DoBuyItem(WWW www, UserInfo myInfo, UserInfo_Simple touser,DalleRix.ItemDB.ItemData itemData)
	{
		yield return www;
		if (www.text == "ERROR HASALLPET") {
			if (myInfo.userid == touser.userid) {
				MsgBox.ShowOk (
						"@insufficientpetslot", null,
						"Txt_Notice", null);
			} else {
				MsgBox.ShowOk (
						"@insufficientpetslotother", null,
						"Txt_Notice", null);
			}
			LoadingBox.ClosePopUp();
			yield break;
		}

		BuyResponse response = new BuyResponse();
		response.Parse(MiniJSON.jsonDecode(www.text) as Hashtable);
		
		GameManager.instance.UpdateUserInfo (response.userinfo);
		GameManager.instance.UpdatePetInfo (response.petinfo);

		// Unlike DoBuyItem_PetHome, this handler keeps the existing pet home info when the reply
		// does not carry any.
		if (response.pethomeinfo != null)
		{
		GameManager.instance.myPetHomeInfo = response.pethomeinfo;
		GameManager.instance.myPetHomeInfo.analysisData ();
		}

		GameManager.instance.NotifyMyInfoChanged ();

		// A null item means a photo-mark purchase from photomarkbuy.
		if (null == itemData)
		{
		Sounds.instance.Play ("Txt_ThxForBuying");	
		}
			else if (  itemData.ItemType == DalleRix.ItemDB.eItemType.Pet01_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet02_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet03_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet04_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet05_Color )
			{
				Sounds.instance.Play ("Txt_ThxForBuying");	
			}
		else if (itemData.ItemType == DalleRix.ItemDB.eItemType.period)
		{
			Sounds.instance.Play ("Txt_ThxForBuying");	

			// Each listed item id refreshes its own PeriodItem field. These are read after
			// UpdateUserInfo, so the updated values are shown. Any other period item id plays the
			// sound but refreshes nothing.
			switch (itemData.ItemId) {
			case 92:
			{
				shopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_01);
			}	
				break;
			case 93:
			{
				shopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_02);
			}	
				break;
			case 94:
			{
				shopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_03);
			}	
				break;
			case 95:
			{
				shopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_04);
			}	
				break;
			case 96:
			{
				shopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_05);
			}	
				break;
			}
		}
		else if (itemData.ItemType == DalleRix.ItemDB.eItemType.package)
		{
			Sounds.instance.Play ("Txt_ThxForBuying");	

			switch (itemData.ItemId) {
			case 97:
				{
					// Item 97 refreshes two period fields and item 99 refreshes two others. Item
					// 98 passes an empty string as the second value because it covers only one.
					packageshopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_01,GameManager.instance.myInfo.PeriodItem_03);
				}	
				break;
			case 98:
				{
					packageshopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_02,string.Empty);
				}	
				break;
			case 99:
				{
					packageshopDlg.perioddaysetting(true,GameManager.instance.myInfo.PeriodItem_04,GameManager.instance.myInfo.PeriodItem_05);
				}	
				break;
			}
		}
		else {
		// Other item kinds, such as Cash, Coin, Fulling and Pet, notify handlers on this object
		// and its parents through OnBuyItem instead of playing the sound here.
		SendMessageUpwards ("OnBuyItem", itemData);	
		}

		LoadingBox.ClosePopUp();
		
		if (null == itemData)
		{
			// On the CHINA platform, the list dialog and the selected photo setting are refreshed
			// directly. Both objects are found by name.
			if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
				GameObject mainMenu = GameObject.Find("MainMenu");
				MainMenuGUI mainMenuGui = mainMenu.GetComponent<MainMenuGUI>();
				mainMenuGui.listDlg_ch.OnMyInfoChanged();

				GameObject photosettingldlg = GameObject.Find("PhotoSettingDlg");
				PhotoSettingDlg photosettingGui = photosettingldlg.GetComponent<PhotoSettingDlg>();
				photosettingGui.selected.SetPhotoSetting();
			}

		if (!string.IsNullOrEmpty (response.servermsg)) {
			MsgBox.ShowOk (response.servermsg, () => {

			}, null, null);
		}

		// In this branch, data is saved only for photo marks.
		GameManager.instance.SaveData ();
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.Pet01_Color || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.Pet02_Color || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.Pet03_Color || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.Pet04_Color || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.Pet05_Color ) {
			GameObject obj = GameObject.Find ("MainMenu");
			if( null != obj ){
				PetDlg2 petdlg2 = obj.GetComponentInChildren<PetDlg2>();
				if( null != petdlg2 ){
					petdlg2.updateNewPetColor();
				}
			}
			if (!string.IsNullOrEmpty (response.servermsg)) {
				MsgBox.ShowOk (response.servermsg, () => {
					
				}, null, null);
			}
		}
		else if (touser.userid == myInfo.userid) {
			if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
				GameObject mainMenu = GameObject.Find("MainMenu");
				MainMenuGUI mainMenuGui = mainMenu.GetComponent<MainMenuGUI>();
				mainMenuGui.listDlg_ch.OnMyInfoChanged();

			}
			if (response.petinfo != null) {
				GameManager.instance.selectedPet = response.petinfo.petid;
			}

			if (!string.IsNullOrEmpty (response.servermsg)) {
				MsgBox.ShowOk (response.servermsg, () => {
					
				}, null, null);
			}

			GameManager.instance.SaveData ();

			//Pet Box shows if pet has acquired
			PetBox petBox = UnityHelperStatic.GetDialog<PetBox>();
			switch (itemData.ItemType) {
			case DalleRix.ItemDB.eItemType.Pet:
		    {
				Dialog.DoModal(petBox.gameObject);
				petBox.GetComponent<PetBox>().SetPet(response.petinfo.petnum);
            }
				break;
			}

			// Waits frame by frame until the pet box is closed, so the duplicate-pet message below
			// appears after it rather than on top of it. For non-Pet items the box is not opened
			// here, so the loop exits at once unless the box is already showing.
			while (petBox.gameObject.activeSelf)
				yield return null;

			// A pet that came back but fails IsValid is reported as a duplicate.
			if (response.petinfo != null && response.petinfo.IsValid() == false) {
				MsgBox.ShowOk(
					"@petoverlapped", null,
					null, null);
			}
		} else {
			MsgBox.ShowOk(
				"@giftsent", null,
				"nice", null);
			if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO) {
				Dictionary<string,string> metaInfo = new Dictionary<string,string>();
				string kakaoId = touser.kakaoid;
				
				KakaoNativeExtension.Instance.SendImageMessage("1006"
					,kakaoId
					,string.Empty
					,string.Empty
					,metaInfo
					,onSendImageMessageComplete
					,onSendImageMessageError);
            }
		}


		// Photo-mark purchases have no item to redraw.
		if (null != itemData) SetItem (itemData);

		yield return null;
	}

    /// <summary>
    /// Draws the item into this entry and stores it as itemData. It sets the sprite, currency icon,
    /// bonus badge, price, count, and a background and highlight set chosen by item type. It ends
    /// by deselecting the entry.
    /// </summary>
    internal void SetItem(DalleRix.ItemDB.ItemData item)
    {
		this.Get<tk2dSprite>(itemImage).spriteId = this.Get<tk2dSprite>(itemImage).GetSpriteIdByName(item.GetItemSprite());
        itemData = item;
		// Exactly one currency icon stays visible, because each test compares PriceType with a
		// different value.
		Show<Transform>(iconCash, itemData.PriceType == DalleRix.ItemDB.ePriceType.Cash);
		Show<Transform>(iconCoin, itemData.PriceType == DalleRix.ItemDB.ePriceType.Coin);
		Show<Transform>(iconWon, itemData.PriceType == DalleRix.ItemDB.ePriceType.Won);
		// A bonus of zero or below hides the badge.
		if (item.Bonus > 0)
		{
			this.Get<UITextMesh>(bonus_percent).text = item.Bonus.ToString();
			this.Get<UITextMesh>(bonus_percent).Commit();
			Show<Transform>(bonus_img, true);
		}
		else{
		Show<Transform>(bonus_img, false);
		}

		// The ownership-based hiding below runs only when pet home info is loaded. Without it, pet
		// home items always show their price.
		if (GameManager.instance.myPetHomeInfo != null)
		{
			if(itemData.ItemType == DalleRix.ItemDB.eItemType.pethome){
				counts.SetActive(false);
				// An owned pet home hides every price element, so the entry no longer reads as
				// something to buy.
				if( GameManager.instance.myPetHomeInfo.hasPetHome (itemData.ItemId)){
					Show<Transform>(iconCash, false);
					Show<Transform>(iconCoin, false);
					Show<Transform>(iconWon, false);


					Show<UITextMesh>(countx, false);
					Show<UITextMesh>(price, false);
                    Show<UITextMesh>(count, false);
				}
				else{
					Show<UITextMesh>(countx, true);
					Show<UITextMesh>(price, true);
                    Show<UITextMesh>(count, true);
				}
			}
			else if(itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot01 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot02 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot03 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot04 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot01 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot02 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot03 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot04 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot01 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot02 || 
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot03 ||
				itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot04)
			{
				counts.SetActive(false);
				if( GameManager.instance.myPetHomeInfo.hasHomeItem (itemData.ItemId)){
					Show<Transform>(iconCash, false);
					Show<Transform>(iconCoin, false);
					Show<Transform>(iconWon, false);

					Show<UITextMesh>(countx, false);
					Show<UITextMesh>(price, false);
					Show<UITextMesh>(count, false);
				}
				else{
					Show<UITextMesh>(countx, true);
					Show<UITextMesh>(price, true);
					Show<UITextMesh>(count, true);
				}
			}

			// Pet color items hide the count group whether or not they are owned.
			if (  itemData.ItemType == DalleRix.ItemDB.eItemType.Pet01_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet02_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet03_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet04_Color || 
							itemData.ItemType == DalleRix.ItemDB.eItemType.Pet05_Color )
			{
				counts.SetActive(false);
			}
		}
		// Price and count text are written even when they were hidden above, so showing them again
		// later displays current values.
		this.Get<UITextMesh>(price).text = item.Price.ToString();
        this.Get<UITextMesh>(price).Commit();
        this.Get<UITextMesh>(count).text = item.Count.ToString();
        this.Get<UITextMesh>(count).Commit();
        var comp = this.Get<UITextMesh>(count).GetComponent<UITextMesh>();
    	

        if (itemData.ItemType == DalleRix.ItemDB.eItemType.Pet) {
			this.Get<UITextMesh>(title).text = string.Empty;
			this.Get<UITextMesh>(title).Commit();
			Show<tk2dSlicedSprite>(bgpackage, false);
			Show<tk2dSlicedSprite>(bg, false);
			Show<tk2dSlicedSprite>(bgpet, true);
			Show<Transform>(selectedpet, true);
			Show<Transform>(selected, false);
			Show<Transform>(selectedpackage, false);
			Show<UITextMesh>(period, false);
			Show<UITextMesh>(title, false);
			// The pet layout moves the image, count, currency and cost groups by fixed offsets and
			// sets their scale to 1.3. Because the offsets are added to the current positions, a
			// second run would move them twice. For example, the image would end up 112 to the
			// right instead of 56.
			if (!petLayout) {
				petLayout = true;
				Vector3 localpos = itemImages.transform.position;
				Vector3 localscale = itemImages.transform.localScale;
				localpos.x += 56.0f;
				localpos.z += -90.0f;
				localscale.x = 1.3f;
				localscale.y = 1.3f;
				itemImages.transform.position = localpos;
				itemImages.transform.localScale = localscale;
				Vector3 localpos1 = counts.transform.position;
				Vector3 localscale1 = counts.transform.localScale;
				localpos1.x += 240f;
				localpos1.y += 35f;
				localscale1.x = 1.3f;
				localscale1.y = 1.3f;
				counts.transform.position = localpos1;
				counts.transform.localScale = localscale1;
				// This gray is set only on the first Pet layout, and SetSelected changes count
				// color again afterwards.
				comp.color = new Color32(143, 143, 143, 255);
			
				Vector3 localpos2 = currencys.transform.position;
				Vector3 localscale2 = currencys.transform.localScale;
				localpos2.x += 225;
				localpos2.y += -5f;
				localscale2.x = 1.3f;
				localscale2.y = 1.3f;
				currencys.transform.position = localpos2;
				currencys.transform.localScale = localscale2;
			
				Vector3 localpos3 = cousts.transform.position;
				Vector3 localscale3 = cousts.transform.localScale;
				localpos3.x += 270f;
				localpos3.y += 15f;
				localscale3.x = 1.3f;
				localscale3.y = 1.3f;
				cousts.transform.position = localpos3;
				cousts.transform.localScale = localscale3;
			}
        } else if (itemData.ItemType == DalleRix.ItemDB.eItemType.package) {
			this.Get<UITextMesh>(title).text = item.Name.ToString();
			this.Get<UITextMesh>(title).Commit();
			Show<tk2dSlicedSprite>(bgpackage, true);
			Show<tk2dSlicedSprite>(bg, false);
			Show<tk2dSlicedSprite>(bgpet, false);
			Show<Transform>(selectedpet, false);
			Show<Transform>(selected, false);
			Show<Transform>(selectedpackage, true);
			Show<UITextMesh>(period, true);
            Show<UITextMesh>(title, true);
			// Package and period items show a fixed period label whose text depends only on
			// whether the platform is CHINA.
			string periodtext = string.Empty;
			if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
				periodtext = "3天";
			}else{
				periodtext = "7일";
			}
			this.Get<UITextMesh>(period).text = periodtext;
			this.Get<UITextMesh>(period).Commit();
		} else if (itemData.ItemType == DalleRix.ItemDB.eItemType.period) {
			this.Get<UITextMesh>(title).text = string.Empty;
			this.Get<UITextMesh>(title).Commit();
			Show<tk2dSlicedSprite>(bgpackage, false);
			Show<tk2dSlicedSprite>(bg, true);
			Show<tk2dSlicedSprite>(bgpet, false);
			Show<Transform>(selectedpet, false);
			Show<Transform>(selected, true);
			Show<Transform>(selectedpackage, false);
			Show<UITextMesh>(period, true);
			counts.SetActive(false);
			Show<UITextMesh>(title, false);
			string periodtext = string.Empty;
			if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
				periodtext = "3天";
			}else{
				periodtext = "7일";
			}
			this.Get<UITextMesh>(period).text = periodtext;
			this.Get<UITextMesh>(period).Commit();
		} else {
			this.Get<UITextMesh>(title).text = string.Empty;
			this.Get<UITextMesh>(title).Commit();
			Show<tk2dSlicedSprite>(bgpackage, false);
			Show<tk2dSlicedSprite>(bg, true);
			Show<tk2dSlicedSprite>(bgpet, false);
			Show<Transform>(selectedpet, false);
			Show<Transform>(selected, true);
			Show<Transform>(selectedpackage, false);
			Show<UITextMesh>(period, false);
			Show<UITextMesh>(title, false);
		}

        // Every redraw leaves the entry unselected, with its text dimmed.
        SetSelected(false);
    }

    /// <summary>
    /// Shows or hides the highlight object that matches the item type and sets the price, count and
    /// currency text to white when selected or gray when not. Call SetItem first, because every
    /// branch reads itemData.
    /// </summary>
    public void SetSelected(bool val)
    {
        if (itemData.ItemType == DalleRix.ItemDB.eItemType.Pet) {
			Show<Transform>(selectedpet, val);
        } else if (itemData.ItemType == DalleRix.ItemDB.eItemType.package) {
			Show<Transform>(selectedpackage, val);
		}
        else if (itemData.ItemType == DalleRix.ItemDB.eItemType.pethome ||
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot03 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome01_slot04 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot03 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome02_slot04 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot01 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot02 || 
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot03 ||
			itemData.ItemType == DalleRix.ItemDB.eItemType.pethome03_slot04)
		{

			if( val ){
				//펫Dlg에도 파는 아이템인지 알려줌
				GameObject obj = GameObject.Find ("MainMenu");
				
				if( null != obj ){
					PetDlg2 petdlg2 = obj.GetComponentInChildren<PetDlg2>();
					if( null != petdlg2 ){
						
						
						petdlg2.changeBtnType(itemData);
					}
				}
			}
			
			this.Show<Transform>(selected, val);
		}
		else {
			this.Show<Transform>(selected, val);
		}

        var costTextmesh = this.Get<UITextMesh>(price).GetComponent<UITextMesh>();
		var countTextMesh = this.Get<UITextMesh>(count).GetComponent<UITextMesh>();
		var countXTextMesh = this.Get<UITextMesh>(countx).GetComponent<UITextMesh>();
		var currecyTextMesh = this.Get<UITextMesh>(iconwon).GetComponent<UITextMesh>();
        // Colors are set on every call, so a deselected entry always returns to gray.
        if (val)
		{
            costTextmesh.color = new Color32(255, 255, 255, 255);
            countTextMesh.color = new Color32(255, 255, 255, 255);
			countXTextMesh.color = new Color32(255, 255, 255, 255);
			currecyTextMesh.color = new Color32(255, 255, 255, 255);
        }
        else
		{
            costTextmesh.color = new Color32(109, 109, 109, 255);
            countTextMesh.color = new Color32(109, 109, 109, 255);
			countXTextMesh.color = new Color32(109, 109, 109, 255);
			currecyTextMesh.color = new Color32(109, 109, 109, 255);
        }
    }

	/// <summary>
	/// Must be called before Check can offer a category jump or before a period item purchase
	/// finishes.
	/// </summary>
	internal void SetShopDlg(ShopDlg shopDlg)
	{
		this.shopDlg = shopDlg;
	}

	/// <summary>
	/// Must be called before a package purchase finishes, because DoBuyItem refreshes this dialog.
	/// </summary>
	internal void SetPackageShopDlg(PackageShopDlg packageshopDlg)
	{
		this.packageshopDlg = packageshopDlg;
	}

	internal void SetPetColorShopDlg(PetColorShopDlg petcolorshopDlg)
	{
		this.petcolorshopDlg = petcolorshopDlg;
	}

    private void onSendImageMessageComplete ()
    {
    }

	/// <summary>
	/// Maps the status string to a message key, stores it in kakaomessageerror, and shows it.
	/// Statuses -16 and -14 map to the same key, and any unlisted status falls back to the generic
	/// error key.
	/// </summary>
	private void onSendImageMessageError(string status, string message){
		if (status == "-16") {
			kakaomessageerror = "@kakaorefuseduser";		
		} else if (status == "-14") {
			kakaomessageerror = "@kakaorefuseduser";		
		} else if (status == "-11") {
			kakaomessageerror = "@kakaosingout";		
		} else if (status == "-10") {
			kakaomessageerror = "@kakaonofindkakaouser";		
		} else {
			kakaomessageerror = "@kakaomessageerror";		
		}
		
		MsgBox.ShowOk (kakaomessageerror, () => {
		}, "Txt_Notice", "bad");
	}
}
