/*
 * Runs a shop dialog that lists the items of one category, keeps one entry selected and shows its
 * name, description and remaining period time. OnDialogShow calls EnterCategory with initCategory.
 * EnterCategory clears the old entries, builds new ones through CreateItem and selects one through
 * SelectShopItem. Pressing an entry calls SelectShopItem again, which fills the period panel
 * through periodsetting and perioddaysetting. The shared field selected names the current entry,
 * and BtnBuy_Pressed reads it to check the price against the player's cash before it asks to buy.
 */
using UnityEngine;

using System.Linq;
using DalleRix;

public class PackageShopDlg : ScriptBase {
    public ItemDB.eItemType initCategory = ItemDB.eItemType.package;

    public GameObject shopDlg;
    public GameObject listitemPrefab;

    /// <summary>
    /// Scroll container; new entries are parented under its transform, and ClearItems destroys its
    /// children.
    /// </summary>
    private Link<DragBox> list = new Link<DragBox>("List");

    private Link<Transform> bg = new Link<Transform>("Bg");

    private Link<UITextMesh> cashtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnCashPoint/Txt");
    private Link<UITextMesh> cointxt = new Link<UITextMesh>("Btn/BtnLabel/BtnCoinPoint/Txt");
    private Link<UITextMesh> gamepointtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnGamePoint/LocalSettings/Txt");
    private Link<UITextMesh> gamepointchtxt = new Link<UITextMesh>("Btn/BtnLabel/BtnGamePoint/LocalSettings/Txt_ch");
    private Link<UITextMesh> pettxt = new Link<UITextMesh>("Btn/BtnLabel/BtnPetItem/Txt");
    private Link<UITextMesh> itemName = new Link<UITextMesh>("ItemDesc/Txt_ItemTitle");
    private Link<UITextMesh> desc = new Link<UITextMesh>("ItemDesc/Txt_ItemDesc");

    private Link<Transform> perioditemdesc = new Link<Transform>("PeriodItemDesc");
    private Link<UITextMesh> txt_perioddaydesc_01 = new Link<UITextMesh>("PeriodItemDesc/Txt_PeriodDayDesc_01");
    private Link<UITextMesh> txt_perioddaysubject_01 = new Link<UITextMesh>("PeriodItemDesc/Txt_PeriodDaySubject_01");
    private Link<UITextMesh> txt_perioddaydesc_02 = new Link<UITextMesh>("PeriodItemDesc/Txt_PeriodDayDesc_02");
    private Link<UITextMesh> txt_perioddaysubject_02 = new Link<UITextMesh>("PeriodItemDesc/Txt_PeriodDaySubject_02");

	private Link<Transform> titleimge = new Link<Transform>("TitleImge");
	private Link<Transform> bgpackage = new Link<Transform>("BgPackage");

    /// <summary>
    /// Only declared here; no method in this class reads or writes it.
    /// </summary>
    private ShopCategory[] categories;
    /// <summary>
    /// Current entry. ClearItems sets it to null so SelectShopItem never deselects an entry that
    /// has been destroyed.
    /// </summary>
    private ShopItem selected;

    /// <summary>
    /// Pressed overlays for the category buttons; ClearItems hides every one of them on each
    /// category change.
    /// </summary>
    private Link<Transform>[] categoryPressed = {
         new Link<Transform>("Btn/BtnLabel/BtnCashPoint/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnCoinPoint/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnFamilyItem/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnFuncItem/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnGamePoint/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnPetItem/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnPeriodItem/Pressed"),
         new Link<Transform>("Btn/BtnLabel/BtnPackageItem/Pressed")
    };

    /// <summary>
    /// Position of the list at first show. A zero vector counts as unset, so Start and OnDialogShow
    /// record it only once, whichever of them runs first.
    /// </summary>
    private Vector3 listInitPos;

    void Start() {
        if (listInitPos.sqrMagnitude == 0) listInitPos = Get<DragBox>(list).transform.position;

        if (LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
        {
            // This title position is applied only when the language is KR.
            Get<Transform>(titleimge).transform.position = new Vector3(285.4011f, 707, -50.0f);
        }
    }
    void OnDialogShow() {
        if (listInitPos.sqrMagnitude == 0) listInitPos = Get<DragBox>(list).transform.position;
        EnterCategory(initCategory);
    }

    // Update is called once per frame
    void Update() {
        
    }

    void BtnClose_Pressed() {
        Dialog.Close(gameObject);
    }

    public void EnterCategory(ItemDB.eItemType itemType) {
        // Button labels that the category switch below recolors.
        var cashBtnText = Get<UITextMesh>(cashtxt).GetComponent<UITextMesh>();
        var petBtnText = Get<UITextMesh>(pettxt).GetComponent<UITextMesh>();
        var gamepointBtnText = Get<UITextMesh>(gamepointtxt).GetComponent<UITextMesh>();
        var gamepointchBtnText = Get<UITextMesh>(gamepointchtxt).GetComponent<UITextMesh>();
        var cointBtnText = Get<UITextMesh>(cointxt).GetComponent<UITextMesh>();

        ClearItems();
        
        var itemDatas = ItemTable.GetItemDatas(itemType);

        int count = 0;
        foreach (var itemData in itemDatas) {
            // With fewer than two items every entry asks to be selected, so the last one created
            // stays selected. Otherwise only the second-to-last is selected: with 5 items, the one
            // at index 3. With no items, selected stays null.
            var isSelected = itemDatas.Count < 2 ? true : count == (itemDatas.Count-2);
            CreateItem(itemData, isSelected);
            count++;
        }

            // The package background is shown only on the KAKAO platform.
            if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
            {
                Show<Transform>(bgpackage,true);
            }
            else
            {
                Show<Transform>(bgpackage,false);
            }



			// Only PetFood recolors the labels: the pet label turns black and the others turn grey
			// (158). Other categories leave the colors as they were.
			switch (itemType) {
			case ItemDB.eItemType.PetFood:
					petBtnText.color = new Color32 (0, 0, 0, 255);
					cashBtnText.color = new Color32 (158, 158, 158, 255);
					cointBtnText.color = new Color32 (158, 158, 158, 255);
					gamepointBtnText.color = new Color32 (158, 158, 158, 255);
					gamepointchBtnText.color = new Color32 (158, 158, 158, 255);
					break;
				}


        // Resets the drag box and moves the list back to its first position, so the new entries
        // start unscrolled.
        Get<DragBox>(list).Reset(true);
        Get<DragBox>(list).transform.position = listInitPos;
    }

    void CreateItem(ItemDB.ItemData itemData, bool select) {
        // Builds one list entry from the "ListItem_PackageShop" prefab and parents it to the list
        // at zero local offset.
        var item = Factory.Create("ListItem_PackageShop", Get<DragBox>(list).transform, Vector3.zero,Quaternion.identity,Vector3.one,true);
        var shopItem = item.GetComponent<ShopItem>();
        shopItem.SetItem(itemData);
        shopItem.SetPackageShopDlg(this);
        if (select) SelectShopItem(shopItem);
        // Adds a Dragable component if the prefab lacks one, so every entry can be dragged inside
        // the list.
        if (item.GetComponent<Dragable>() == null) item.AddComponent<Dragable>();
    }

    void ClearItems() {
        foreach (var btn in categoryPressed) {
            Show<Transform>(btn, false);
        }
        // Unity's Destroy takes effect only at the end of the frame. Deactivating the entry first
        // hides it at once, so old and new entries never show together.
        Get<DragBox>(list).transform.ForEach(item => {
            item.gameObject.SetActive(false);
            Destroy(item.gameObject);
        });

        selected = null;
    }

    /// <summary>
    /// Press handler for a list entry; it gets the entry's GameObject.
    /// </summary>
    void ShopItem_Pressed(GameObject btn) {
        var shopItem = btn.GetComponent<ShopItem>();
        SelectShopItem(shopItem);

    }
    void SelectShopItem(ShopItem shopItem) {
        // Turns off the highlight on the previous entry before the text fields take the new item's
        // name and description.
        if (selected != null) selected.SetSelected(false);
        Get<UITextMesh>(itemName).text = shopItem.itemData.Name;
        Get<UITextMesh>(itemName).Commit();

        periodsetting(shopItem);

        Get<UITextMesh>(desc).text = shopItem.itemData.Desc;
        Get<UITextMesh>(desc).Commit();

        selected = shopItem;
        selected.SetSelected(true);
    }

    /// <summary>
    /// Picks expiry strings from myInfo by item id: 97 uses PeriodItem_01 and _03, 98 uses _02, and
    /// 99 uses _04 and _05. A string is passed on only when it is non-empty and its parsed date is
    /// not before UtcNow. Items with any other id leave the period panel as it is.
    /// </summary>
    void periodsetting(ShopItem shopItem)
    {
        string tempday_01 = string.Empty;
        string tempday_02 = string.Empty;

        if (shopItem.itemData.ItemId == 97)
        {
            if (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_01) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_01) >= System.DateTime.UtcNow)
            {
                tempday_01 = GameManager.instance.myInfo.PeriodItem_01;
            }
            
            if (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_03) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_03) >= System.DateTime.UtcNow)
            {
                tempday_02 = GameManager.instance.myInfo.PeriodItem_03;
            }

            // The panel is shown when either slot is still valid; an expired or empty slot is
            // passed as empty and hidden later.
            if ((!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_01) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_01) >= System.DateTime.UtcNow) ||
                (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_03) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_03) >= System.DateTime.UtcNow))
            {
                perioddaysetting(true, tempday_01, tempday_02);
            }
            else
            {
                perioddaysetting(false, string.Empty, string.Empty);
            }
        }
        else if (shopItem.itemData.ItemId == 98)
        {
            if (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_02) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_02) >= System.DateTime.UtcNow)
            {
                tempday_01 = GameManager.instance.myInfo.PeriodItem_02;
                // This id has only one slot, so the second slot stays empty.
                perioddaysetting(true, tempday_01, tempday_02);
            }
            else
            {
                perioddaysetting(false, string.Empty, string.Empty);
            }
        }
        else if(shopItem.itemData.ItemId == 99)
        {
            if (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_04) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_04) >= System.DateTime.UtcNow)
            {
                tempday_01 = GameManager.instance.myInfo.PeriodItem_04;
            }

            if (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_05) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_05) >= System.DateTime.UtcNow)
            {
                tempday_02 = GameManager.instance.myInfo.PeriodItem_05;
            }

            if ((!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_04) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_04) >= System.DateTime.UtcNow) ||
                (!string.IsNullOrEmpty(GameManager.instance.myInfo.PeriodItem_05) && System.DateTime.Parse(GameManager.instance.myInfo.PeriodItem_05) >= System.DateTime.UtcNow))
            {
                perioddaysetting(true, tempday_01, tempday_02);
            }
            else
            {
                perioddaysetting(false, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// periodok turns the whole period panel on or off. Each non-empty slot shows its description
    /// and subject, and each empty slot has its text cleared and both labels hidden.
    /// </summary>
    public void perioddaysetting(bool periodok, string peroidday_01_f, string peroidday_02_f = "")
    {
        Get<Transform>(perioditemdesc).gameObject.SetActive(periodok);

        string day_01 = string.Empty;
        string day_02 = string.Empty;

        // On CHINA the expiry string becomes a remaining-time text. An expiry 1 day, 2 hours and
        // 30 minutes ahead gives "剩余 1天 2小时 30分钟". On other platforms the raw string is shown.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            if (!string.IsNullOrEmpty(peroidday_01_f))
            {
                System.TimeSpan ts2 = System.DateTime.Parse(peroidday_01_f) - System.DateTime.UtcNow;
                day_01 = "剩余 " + ts2.Days.ToString() + "天 " + ts2.Hours.ToString() + "小时 " + ts2.Minutes.ToString() + "分钟";
            }
            if (!string.IsNullOrEmpty(peroidday_02_f))
            {
                System.TimeSpan ts2 = System.DateTime.Parse(peroidday_02_f) - System.DateTime.UtcNow;
                day_02 = "剩余 " + ts2.Days.ToString() + "天 " + ts2.Hours.ToString() + "小时 " + ts2.Minutes.ToString() + "分钟";
            }
        }
        else
        {
            day_01 = peroidday_01_f;
            day_02 = peroidday_02_f;
        }

        if (!string.IsNullOrEmpty(day_01))
        {
            Show<UITextMesh>(txt_perioddaydesc_01, true);
            Show<UITextMesh>(txt_perioddaysubject_01, true);
            Get<UITextMesh>(txt_perioddaydesc_01).text = day_01;
            Get<UITextMesh>(txt_perioddaydesc_01).Commit();
        }
        else 
        {
            Get<UITextMesh>(txt_perioddaydesc_01).text = string.Empty;
            Get<UITextMesh>(txt_perioddaydesc_01).Commit();
            Show<UITextMesh>(txt_perioddaydesc_01, false);
            Show<UITextMesh>(txt_perioddaysubject_01, false);
        }

        if (!string.IsNullOrEmpty(day_02))
        {
            Show<UITextMesh>(txt_perioddaydesc_02, true);
            Show<UITextMesh>(txt_perioddaysubject_02, true);
            Get<UITextMesh>(txt_perioddaydesc_02).text = day_02;
            Get<UITextMesh>(txt_perioddaydesc_02).Commit();
        }
        else 
        {
            Get<UITextMesh>(txt_perioddaydesc_02).text = string.Empty;
            Get<UITextMesh>(txt_perioddaydesc_02).Commit();
            Show<UITextMesh>(txt_perioddaydesc_02, false);
            Show<UITextMesh>(txt_perioddaysubject_02, false);
        }
    }

    void BtnBuy_Pressed() {
        // If the price is more than the player's cash, a yes/no box appears. Yes opens the main
        // shop dialog on its Cash category. The early return skips the buy prompt.
        if (selected.itemData.Price > GameManager.instance.myInfo.cash) {
            MsgBox.ShowYesNo("@insufficientcash", () => {
                shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Cash;
                Dialog.DoModal(shopDlg);
            }, () => { }, "Txt_Notice", "nocoin");
            return;
        }
        // Asks for confirmation; only the yes callback starts the purchase on the selected entry.
        MsgBox.ShowYesNo("@buyalert", () => {
            selected.Buy(null);            
        },() => {}, "Txt_Notice", null);

    }
}
