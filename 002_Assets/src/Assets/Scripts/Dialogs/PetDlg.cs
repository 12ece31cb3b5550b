/*
 * Drives the pre-game selection dialog, where the player picks at most one pet from five slots and
 * toggles fifteen game items, keeping the GameManager singleton in step with those choices. Each
 * time the dialog is shown, DoInit clears the list and rebuilds the pet and item buttons from
 * PetDB, ItemTable and GameManager state. It then runs InvalidateAvailable, which spends the
 * player's coin and cash across the chosen pet and items. Button handlers toggle a selection,
 * rerun InvalidateAvailable, refresh the description panel, and push the result back through
 * UpdateSelectedItems and SaveData. The pet and item paths share the description panel labels, so
 * each handler sets both the text and the visibility it needs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DalleRix;

public class PetDlg : ScriptBase {
    public static bool starting = false;

    /// <summary>
    /// Stores the four match parameters on the persistent GameManager singleton, where they outlive
    /// this dialog; the values are written as given, with no checks.
    /// </summary>
    public void setGameInfo(int gametype, Int64 challangeruserid, Int64 accepteruserid, int firstchallange) {
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.gametype = gametype;
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.challangeruserid = challangeruserid;
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.accepteruserid = accepteruserid;
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.firstchallange = firstchallange;
    }

    public GameObject shopDlg;
    public GameObject angelHelp;

    /// <summary>
    /// Five pet slots whose array index doubles as petnum, so InitPets and SelectPet both assume
    /// that slot i holds pet number i.
    /// </summary>
    private Link<PetBtn>[] selectedPets = new Link<PetBtn>[] {
	    new Link<PetBtn>("SelectedPet1"),
	    new Link<PetBtn>("SelectedPet2"),
	    new Link<PetBtn>("SelectedPet3"),
	    new Link<PetBtn>("SelectedPet4"),
        new Link<PetBtn>("SelectedPet5"),
    };
    /// <summary>
    /// Fifteen item slots whose index maps to an item id: slots 0–9 (Item_Func) become ids 22–31,
    /// and slots 10–14 (Item_FuncSpecail) become 72–76, because any id of 22+i above 31 gets 40
    /// added (i=10 gives 32, then 72). InitGameItems and both passes of InvalidateAvailable repeat
    /// this mapping, so it must stay in sync with this order.
    /// </summary>
    private Link<GameItemBtn>[] selectedItems = new Link<GameItemBtn>[] {
	    new Link<GameItemBtn>("Item_Func/1"),
	    new Link<GameItemBtn>("Item_Func/2"),
	    new Link<GameItemBtn>("Item_Func/3"),
	    new Link<GameItemBtn>("Item_Func/4"),
	    new Link<GameItemBtn>("Item_Func/5"),
        new Link<GameItemBtn>("Item_Func/6"),
        new Link<GameItemBtn>("Item_Func/7"),
        new Link<GameItemBtn>("Item_Func/8"),
        new Link<GameItemBtn>("Item_Func/9"),
        new Link<GameItemBtn>("Item_Func/10"),
        new Link<GameItemBtn>("Item_FuncSpecail/1"),
	    new Link<GameItemBtn>("Item_FuncSpecail/2"),
	    new Link<GameItemBtn>("Item_FuncSpecail/3"),
	    new Link<GameItemBtn>("Item_FuncSpecail/4"),
        new Link<GameItemBtn>("Item_FuncSpecail/5"),
};

    /// <summary>
    /// Scrollable container whose children ClearBtns destroys and DoInit repositions.
    /// </summary>
    Link<DragBox> list = new Link<DragBox>("List");

    /// <summary>
    /// Description panel labels shared by pet and item selection; each handler sets their text and
    /// toggles their visibility.
    /// </summary>
    Link<UITextMesh> selectedName = new Link<UITextMesh>("DescPanel/Name");
    Link<UITextMesh> selectedDesc = new Link<UITextMesh >("DescPanel/Desc");
    Link<UITextMesh >selectedCoin = new Link<UITextMesh>("DescPanel/Coin");

    /// <summary>
    /// Total coin charged for the selected pet and coin items; InvalidateAvailable writes it and
    /// PetBtn_Pressed parses it back with int.Parse, so it must hold plain digits.
    /// </summary>
    Link<UITextMesh> selectedItemCost = new Link<UITextMesh>("DescPanel/TotalCoin");    
    Link<UITextMesh> selectedCoinTxt = new Link<UITextMesh>("DescPanel/TxtItemCost");

    /// <summary>
    /// Price label for cash items, paired with selectedSpItemCost for the cash total.
    /// </summary>
    Link<UITextMesh> selectedCash = new Link<UITextMesh>("DescPanel/Cash");
    Link<UITextMesh> selectedSpItemCost = new Link<UITextMesh>("DescPanel/TotalCash");    
    Link<UITextMesh> selectedCashTxt = new Link<UITextMesh>("DescPanel/TxtSpItemCost");  

    public AudioClip petokSound;
    public AudioClip petnoSound;
    public AudioClip letsgoSound;

    /// <summary>
    /// Loads the item table and initialises PetManager, so that ItemTable and PetManager lookups
    /// made by this dialog have data.
    /// </summary>
    void Start() {
        ItemTable.LoadIfNeeded();
        DalleRix.PetManager.Init();
  
    }

    void Update() {
       
    }

    /// <summary>
    /// Each child of the list is deactivated before being destroyed. Unity's Destroy only takes
    /// effect at the end of the frame, so deactivating hides the old buttons at once, and DoInit
    /// waits one frame before rebuilding.
    /// </summary>
    void ClearBtns() {
        UnityHelperStatic.ForEach(Get<DragBox>(list).transform, (child) => {
            child.gameObject.SetActive(false);
            GameObject.Destroy(child.gameObject);            
        });        
    }

    /// <summary>
    /// Fills the five pet slots; petInfo is the player's record with a matching petnum, or null
    /// when none matches, and PetBtn.Init receives either.
    /// </summary>
    void InitPets() {
        var petInfos = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.pets;
        for (int i = 0; i < 5; ++i) {
            var petData = PetDB.GetPetData(i);
            var petInfo = petInfos.Find((p) => p.petnum == i);
            Get<PetBtn>(selectedPets[i]).Init(i, petData, petInfo);
        }
    }

    /// <summary>
    /// Initialises every item button from ItemTable and restores its selected state from
    /// GameManager. Afterwards it plays one coin effect if any selected coin item exists, and one
    /// cash effect if any selected cash item exists, rather than one effect per item.
    /// </summary>
    void InitGameItems() {

        bool trainingshoes = false;
        bool superstrong = false;

        for (int i = 0; i < selectedItems.Length; ++i) {
            // Same slot-to-id mapping as the field: i=3 gives 25, i=12 gives 34+40=74.
            int itemId = 22 + i;
            if( itemId > 31 ) {
                itemId += 40;
            }
            var itemData = ItemTable.GetItemData(itemId);
            var btn = Get<GameItemBtn>(selectedItems[i]);
            btn.Init(itemData);
            btn.SetSelected(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.IsSelectedItem(itemData.FuncItemType));
            if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.IsSelectedItem(itemData.FuncItemType)) {
                if (itemData.PriceType == ItemDB.ePriceType.Coin) {

                    trainingshoes = true;   //특정아이템 셀렉 체크

                } else if (itemData.PriceType == ItemDB.ePriceType.Cash) {

                    superstrong = true;

                }
            }
        }
        if( trainingshoes == true )
        {
            MoveCoinCash.Builder().initEffect(MoveCoinCash.eCoinCashType.coin, false, 1);
        }

        if( superstrong == true )
        {
            MoveCoinCash.Builder().initEffect(MoveCoinCash.eCoinCashType.cash, false, 1);
        }
    }

    /// <summary>
    /// Recomputes which items the player can afford and the totals shown in the panel. The budget
    /// starts from myInfo.coin and myInfo.cash. The selected pet's UsePrice is taken first, or the
    /// pet is deselected if it costs more than the coin held. Selected items then consume the
    /// budget in slot order: with 100 coin and two selected 60-coin items, the earlier slot becomes
    /// available and the later one unavailable.
    /// </summary>
    void InvalidateAvailable() {
        var myInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo;
        int availableCoin = myInfo.coin;
        int itemcoin = 0;

        int availableCash = myInfo.cash;
        int itemcash = 0;

        var selectedPetInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SelectedPet;
        // An unaffordable pet is dropped through SelectPet(null), which also sets
        // GameManager.selectedPet to 0.
        if (selectedPetInfo != null) {
            var petData = PetDB.GetPetData(selectedPetInfo.petnum);
            if (petData.UsePrice > availableCoin) {
                SelectPet(null);
            } else {
                availableCoin -= petData.UsePrice;
                itemcoin += petData.UsePrice;
            }
        }
        // First pass: only selected items spend budget, and itemcoin and itemcash add up what is
        // actually charged.
        for (int i = 0; i < selectedItems.Length; ++i) {
            int itemId = 22 + i;
            if (itemId > 31) {
                itemId += 40;
            }
            var itemBtn = Get<GameItemBtn>(selectedItems[i]);
            var itemData = ItemTable.GetItemData(itemId);
            if (itemBtn.GetSelected()) {
                if (itemData.PriceType == ItemDB.ePriceType.Coin) {

                    // A coin item is free, spending no budget, when the global event flag is 1 or
                    // when the per-item flag for its id (22 to 31) is 1; any other id can only
                    // match the global flag. The second pass and SelectItem repeat this same test.
                    if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitemokC == 1 || (itemData.ItemId == 22 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_01_okC == 1 )|| (itemData.ItemId == 23 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_02_okC == 1) || (itemData.ItemId == 24 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_03_okC == 1) || (itemData.ItemId == 25 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_04_okC == 1)
                        || (itemData.ItemId == 26 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_05_okC == 1) || (itemData.ItemId == 27 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_06_okC == 1) || (itemData.ItemId == 28 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_07_okC == 1) || (itemData.ItemId == 29 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_08_okC == 1)
                        || (itemData.ItemId == 30 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_09_okC == 1) || itemData.ItemId == 31 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_10_okC == 1)
                    {
                        itemBtn.SetAvailable(true);

                        Show<UITextMesh>(selectedCoin, true);
                    }
                    else
                    {
                        // Otherwise the price comes out of the remaining coin; an equal amount is
                        // enough, so 50 coin covers a 50-coin item and leaves 0.
                        if (availableCoin >= itemData.Price)
                        {
                            availableCoin -= itemData.Price;
                            itemcoin += itemData.Price;
                            itemBtn.SetAvailable(true);
                            Show<UITextMesh>(selectedCoin, true);

                        }
                        else
                        {
                            itemBtn.SetAvailable(false);
                            Show<UITextMesh>(selectedCoin, false);
                        }
                    }
                } else if (itemData.PriceType == ItemDB.ePriceType.Cash) {

                    // A cash item is free while PeriodItem_02 holds a time not yet past
                    // DateTime.UtcNow; a null or empty value means no such period. DateTime.Parse
                    // throws on text it can't read.
                    bool have14dayItem = false;
                    if( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 != null  
                        && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02.Length != 0) 
                    {
                        DateTime oLastSpecialGameTime = DateTime.Parse( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 );

                        if ( oLastSpecialGameTime >= DateTime.UtcNow ) 
                        {                        
                            have14dayItem = true;
                        }
                    }

                    if (have14dayItem == true)
                    {
                        itemBtn.SetAvailable(true);

                        Show<UITextMesh>(selectedCash, true);
                    }
                    else
                    {
                        if (availableCash >= itemData.Price)
                        {
                            availableCash -= itemData.Price;
                            itemcash += itemData.Price;
                            itemBtn.SetAvailable(true);
                            Show<UITextMesh>(selectedCash, true);
                            
                        }
                        else
                        {
                            itemBtn.SetAvailable(false);
                            Show<UITextMesh>(selectedCash, false);
                        }
                    }

                }
            }
        }
        // The totals count only items marked available in the first pass.
        Get<UITextMesh>(selectedItemCost).text = itemcoin.ToString();
        Get<UITextMesh>(selectedItemCost).Commit();

        Get<UITextMesh>(selectedSpItemCost).text = itemcash.ToString();
        Get<UITextMesh>(selectedSpItemCost).Commit();

        // Second pass: unselected items are judged against what the first pass left over, so
        // selecting one item can make another unselected item unavailable.
        for (int i = 0; i < selectedItems.Length; ++i) {

            int itemId = 22 + i;
            if (itemId > 31) {
                itemId += 40;
            }
            var itemBtn = Get<GameItemBtn>(selectedItems[i]);
            var itemData = ItemTable.GetItemData(itemId);
            if (itemBtn.GetSelected() == false) {
                if (itemData.PriceType == ItemDB.ePriceType.Coin) {

                    // Unlike the first pass, this spends nothing; it only tests the leftover coin
                    // or the free-item flags.
                    if (availableCoin >= itemData.Price || SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitemokC == 1 || (itemData.ItemId == 22 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_01_okC == 1 )|| (itemData.ItemId == 23 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_02_okC == 1) || (itemData.ItemId == 24 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_03_okC == 1) || (itemData.ItemId == 25 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_04_okC == 1)
                        || (itemData.ItemId == 26 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_05_okC == 1) || (itemData.ItemId == 27 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_06_okC == 1) || (itemData.ItemId == 28 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_07_okC == 1) || (itemData.ItemId == 29 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_08_okC == 1)
                        || (itemData.ItemId == 30 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_09_okC == 1) || itemData.ItemId == 31 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_10_okC == 1 ){
                        itemBtn.SetAvailable(true);
                    } else {
                        itemBtn.SetAvailable(false);
                    }
                } else if (itemData.PriceType == ItemDB.ePriceType.Cash) {

                    bool have14dayItem = false;
                    if( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 != null  
                        && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02.Length != 0) 
                    {
                        DateTime oLastSpecialGameTime = DateTime.Parse( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 );

                        if ( oLastSpecialGameTime >= DateTime.UtcNow ) 
                        {                        
                            have14dayItem = true;
                        }
                    }

                    if (have14dayItem == true || availableCash >= itemData.Price )
                    {
                        itemBtn.SetAvailable(true);
                    }
                    else
                    {
                        itemBtn.SetAvailable(false);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Runs the rebuild as a coroutine so it can wait across frame boundaries.
    /// </summary>
    void OnDialogShow() {
        StartCoroutine(DoInit());
    }

	/// <summary>
	/// Resets the panel and clears the old list children. After one frame it rebuilds pets and
	/// items, checks the stored pet, and computes availability. After another frame it resets the
	/// list layout and syncs GameManager's item lists. Order matters: InvalidateAvailable reads the
	/// button selection set by InitGameItems, and UpdateSelectedItems reads the availability set by
	/// InvalidateAvailable.
	/// </summary>
	IEnumerator DoInit() {
        Show<UITextMesh>(selectedCoin, false);
        Show<UITextMesh>(selectedCash, false);
        Show<UITextMesh>(selectedName, false);
        Get<UITextMesh>(selectedDesc).text = "펫 또는 아이템을 선택해 주세요!";
        Get<UITextMesh>(selectedDesc).Commit();

        ClearBtns();

        yield return null;

        InitPets();
        var selectedPet = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SelectedPet;
        // A stored pet that PetManager.CanPlayGame rejects is dropped, so SelectPet(null) then
        // sets GameManager.selectedPet to 0.
        if (selectedPet != null && !PetManager.CanPlayGame(selectedPet)) {
            selectedPet = null;
        }
        SelectPet(selectedPet);
        
        InitGameItems();

        InvalidateAvailable();

        yield return null;
        
        // The second yield lets the new buttons exist for a frame before the list is reset.
        Get<DragBox>(list).Reset(true);

        // 해상도 관련해서 수정
        UnityHelperStatic.ForEach(Get<DragBox>(list).transform, (child) => {
            // Each list child is moved 10 units along negative z in local space.
            child.transform.localPosition += new Vector3(0f, 0f, -10f);
        });

        UpdateSelectedItems();
	}

    /// <summary>
    /// Closes the dialog and asks the main menu to refresh the player info it shows.
    /// </summary>
    void BtnClose_Pressed() {
        Dialog.Close(this.gameObject);
        Singleton<MainMenuGUI>.instance.OnMyInfoChanged();
    }

    /// <summary>
    /// Marks as selected only the slot whose index equals petInfo.petnum, or no slot for null.
    /// GameManager.selectedPet stores petid rather than petnum, with 0 meaning no pet. The null
    /// path also shows the selection prompt and plays the AngelHelp animation.
    /// </summary>
    void SelectPet(PetInfo petInfo) {
        for (int i = 0; i < 5; ++i) {
            var pb = selectedPets[i];
            Get<PetBtn>(pb).SetSelected(petInfo != null && petInfo.petnum == i);
        }

        if (petInfo == null) {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.selectedPet = 0;
            Show<UITextMesh>(selectedCoin, false);
            Show<UITextMesh>(selectedName, false);
            Show<UITextMesh>(selectedCoinTxt, false);
            Get<UITextMesh>(selectedDesc).text = STable.GetString("@selectpet");
            Get<UITextMesh>(selectedDesc).Commit();

            angelHelp.animation.Play("AngelHelp");
        } else {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.selectedPet = petInfo.petid;
            var petData = PetDB.GetPetData(petInfo.petnum);
            ShowPetDesc(petData, petInfo);

            Show<UITextMesh>(selectedCoin, true);
            Show<UITextMesh>(selectedDesc, true);
            Show<UITextMesh>(selectedName, true);
            Show<UITextMesh>(selectedCoinTxt, true);
        }
        Singleton<MainMenuGUI>.instance.OnMyInfoChanged();
    }

    /// <summary>
    /// Desc text holds literal backslash-n pairs, which are turned into real line breaks here. The
    /// coin price stays hidden when petInfo is null.
    /// </summary>
    void ShowPetDesc(PetDB.PetData petData, PetInfo petInfo) {
        Show<UITextMesh>(selectedName, true);
        Get<UITextMesh>(selectedName).text = petData.Name;
        Get<UITextMesh>(selectedName).Commit();

        Get<UITextMesh>(selectedDesc).text = petData.Desc.Replace("\\n", "\n");
        Get<UITextMesh>(selectedDesc).Commit();

        Get<UITextMesh>(selectedCoin).text = petData.UsePrice.ToString();
        Get<UITextMesh>(selectedCoin).Commit();

        Show<UITextMesh>(selectedCoin, petInfo != null);
        
    }

    /// <summary>
    /// Rebuilds GameManager's item lists from the buttons. ClearItem runs first; then every
    /// selected item goes into the selected list, and only those also marked available go into the
    /// using list as well. A selected item the player can't afford therefore stays selected but is
    /// not used.
    /// </summary>
    void UpdateSelectedItems() {
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.ClearItem();
        foreach (var itemBtnLink in selectedItems) {
            if (Get<GameItemBtn>(itemBtnLink).GetSelected()) {
                FuncItemType funcItemType = Get<GameItemBtn>(itemBtnLink).itemData.FuncItemType;
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.AddSelectedItem(funcItemType);
                if (Get<GameItemBtn>(itemBtnLink).GetAvailable()) {
                    SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.AddUsingItem(funcItemType);
                }
            } 
        }
        Singleton<MainMenuGUI>.instance.OnMyInfoChanged();
    }

    /// <summary>
    /// Shows the item's name, description and price in its own currency, writing 0 when the
    /// free-item rules apply, and hides the other currency's labels.
    /// </summary>
    void SelectItem(ItemDB.ItemData itemData) {
        Show<UITextMesh>(selectedName, true);
        Get<UITextMesh>(selectedName).text = itemData.Name;
        Get<UITextMesh>(selectedName).Commit();
        Get<UITextMesh>(selectedDesc).text = itemData.Desc;
        Get<UITextMesh>(selectedDesc).Commit();

        if (itemData.PriceType == ItemDB.ePriceType.Coin) {
            if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitemokC == 1 || (itemData.ItemId == 22 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_01_okC == 1 )|| (itemData.ItemId == 23 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_02_okC == 1) || (itemData.ItemId == 24 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_03_okC == 1) || (itemData.ItemId == 25 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_04_okC == 1)
                        || (itemData.ItemId == 26 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_05_okC == 1) || (itemData.ItemId == 27 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_06_okC == 1) || (itemData.ItemId == 28 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_07_okC == 1) || (itemData.ItemId == 29 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_08_okC == 1)
                        || (itemData.ItemId == 30 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_09_okC == 1) || itemData.ItemId == 31 && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.eventitem_10_okC == 1)
            {
                Get<UITextMesh>(selectedCoin).text = "0";
            }
            else
            {
                Get<UITextMesh>(selectedCoin).text = itemData.Price.ToString();
            }
            Get<UITextMesh>(selectedCoin).Commit();

            Show<UITextMesh>(selectedCoin, true);
            Show<UITextMesh>(selectedCash, false);
            Show<UITextMesh>(selectedCashTxt, false);
        } else {

            bool have14dayItem = false;
            if( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 != null  
                && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02.Length != 0) 
            {
                DateTime oLastSpecialGameTime = DateTime.Parse( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_02 );

                if ( oLastSpecialGameTime >= DateTime.UtcNow ) 
                {                        
                    have14dayItem = true;
                }
            }


            if( have14dayItem == true )
            {
                Get<UITextMesh>(selectedCash).text = "0";
            }
            else
            {
                Get<UITextMesh>(selectedCash).text = itemData.Price.ToString();
            }
            Get<UITextMesh>(selectedCash).Commit();

            Show<UITextMesh>(selectedCash, true);
            Show<UITextMesh>(selectedCoin, false);
            Show<UITextMesh>(selectedCoinTxt, false);
        }
    }

    /// <summary>
    /// Handles a pet tap. Tapping the selected pet again deselects it and subtracts its price from
    /// the displayed total, without rerunning InvalidateAvailable. Otherwise the chosen pet must
    /// pass, in order, an affordability check and then the joy, setiety, health, awake and sleeping
    /// checks; the first failure shows its message and leaves the selection unchanged.
    /// </summary>
    void PetBtn_Pressed(GameObject obj) {
        var petBtn = obj.GetComponent<PetBtn>();
        var petData = petBtn.petData;
        var petInfo = petBtn.petInfo;
        int availableCoin = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetRemainingCoin();

        // Reads the total back from the label that InvalidateAvailable wrote.
        int itemCost = int.Parse(Get<UITextMesh>(selectedItemCost).text);

        var selectedPetInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SelectedPet;
        if (selectedPetInfo != null) {
            var selectedPetData = PetDB.GetPetData(selectedPetInfo.petnum);
            // Reference comparison: the same PetInfo object means the same pet was tapped twice.
            if (selectedPetInfo == petBtn.petInfo) {
                SelectPet(null);
                itemCost -= selectedPetData.UsePrice;
                Get<UITextMesh>(selectedItemCost).text = itemCost.ToString();
                Get<UITextMesh>(selectedItemCost).Commit();

                return;
            } else {
                // Switching pets refunds the current pet's price to the budget: 30 coin remaining
                // plus a 40-coin current pet lets a 70-coin pet pass.
                availableCoin += selectedPetData.UsePrice;
            }
        } else {
            // With no pet selected, the AngelHelp prompt animation is closed.
            angelHelp.animation.Play("AngelHelpClose");
        }

        // A button without PetInfo only shows the pet's description and is never selected.
        if (petBtn.petInfo == null) {
            ShowPetDesc(petData, petInfo);
        } else if (availableCoin < petData.UsePrice) {
            // Yes opens the shop at the Pet category; No does nothing.
            MsgBox.ShowYesNo("@insufficientcoin", 
                () => {
                    shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Pet;
                    Dialog.DoModal(shopDlg);
                }, 
                () => { }, 
                "Txt_Notice", "nocoin");
        } else if (petInfo.joy <= PetManager.LowStandard) {
            MsgBox.ShowOk("@petcantplaygamejoy");
        } else if (petInfo.setiety <= PetManager.LowStandard) {
            MsgBox.ShowOk("@petcantplaygamesetiety");
        } else if (petInfo.health <= PetManager.LowStandard) {
            MsgBox.ShowOk("@petcantplaygamehealth");
        } else if (petInfo.awake <= PetManager.LowStandard) {
            MsgBox.ShowOk("@petcantplaygameawake");
        } else if (petInfo.sleeping) {
            MsgBox.ShowOk("@petcantplaygamesleeping");
        } else {
            // Success path: select the pet, persist through SaveData, then recompute availability,
            // which may mark items unavailable that the remaining coin no longer covers.
            petBtn.SetSelected(true);
            SelectPet(petBtn.petInfo);

            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SaveData();
            
            InvalidateAvailable();
        }
    }

    /// <summary>
    /// Handles an item tap. An unavailable item the player can't afford prompts for the shop and
    /// stays unchanged. Otherwise the selection toggles, availability is recomputed, the panel
    /// shows the item, and GameManager's lists are rebuilt and saved.
    /// </summary>
    void GameItemBtn_Pressed(GameObject obj) {
        var itemBtn = obj.GetComponent<GameItemBtn>();
        var itemData = itemBtn.itemData;
        int availableCoin = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetRemainingCoin();
        int availableCash = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetRemainingCash();

        // An unavailable item whose price still fits the remaining budget falls through to the
        // toggle.
        if (itemBtn.GetAvailable() == false) {
            if (itemData.PriceType == ItemDB.ePriceType.Coin && availableCoin < itemData.Price) {
                MsgBox.ShowYesNo("@insufficientcoin", 
                    () => {
                        // A coin shortage opens the shop at the Pet category; a cash shortage
                        // below opens it at GameItem.
                        shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Pet;
                        Dialog.DoModal(shopDlg);
                    }, 
                    () => { }, 
                	"Txt_Notice", "nocoin");
                return;
            } else if (itemData.PriceType == ItemDB.ePriceType.Cash && availableCash < itemData.Price) {
            	MsgBox.ShowYesNo("@insufficientcash", 
                    () => {
                    	shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.GameItem;
                    	Dialog.DoModal(shopDlg);
                	}, 
                	() => { }, 
                	"Txt_Notice", "badgard");
                return;
            }
        }

        // Toggles first, because InvalidateAvailable and UpdateSelectedItems both read the new
        // selected state.
        itemBtn.SetSelected(!itemBtn.GetSelected());

        InvalidateAvailable();

        SelectItem(itemBtn.itemData);

        UpdateSelectedItems();

        // Deselecting hides the panel labels and shows the item prompt; the effect call passes
        // true here and false on selection.
        if (itemBtn.GetSelected() == false) {
            Show<UITextMesh>(selectedCoin, false);
            Show<UITextMesh>(selectedCash, false);
            Show<UITextMesh>(selectedName, false);
            Show<UITextMesh>(selectedCoinTxt, false);
            Show<UITextMesh>(selectedCashTxt, false);

            Get<UITextMesh>(selectedDesc).text = STable.GetString("@selectitem");
            Get<UITextMesh>(selectedDesc).Commit();

            if( itemData.PriceType == ItemDB.ePriceType.Coin) {
                MoveCoinCash.Builder().initEffect(MoveCoinCash.eCoinCashType.coin, true, 1);
            } else if( itemData.PriceType == ItemDB.ePriceType.Cash ) {
                MoveCoinCash.Builder().initEffect(MoveCoinCash.eCoinCashType.cash, true, 1);
            }
        } else {
            if(itemData.PriceType == ItemDB.ePriceType.Coin) {
            	Show<UITextMesh>(selectedCoin, true);
            	Show<UITextMesh>(selectedItemCost, true);
                Show<UITextMesh>(selectedDesc, true);
                Show<UITextMesh>(selectedName, true);
                Show<UITextMesh>(selectedCoinTxt, true);

                MoveCoinCash.Builder().initEffect(MoveCoinCash.eCoinCashType.coin, false, 1);
            } else if(itemData.PriceType == ItemDB.ePriceType.Cash) {
            	Show<UITextMesh>(selectedCash, true);
            	Show<UITextMesh>(selectedSpItemCost, true);
                Show<UITextMesh>(selectedDesc, true);
                Show<UITextMesh>(selectedName, true);
                Show<UITextMesh>(selectedCashTxt, true);

                MoveCoinCash.Builder().initEffect(MoveCoinCash.eCoinCashType.cash, false, 1);
            }
        }

        // Persists the new selection through GameManager.
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SaveData();
    }

    /// <summary>
    /// Tweens fromObject to target's world position over 0.5 seconds with bounce easing; the
    /// position is read once, when the call is made.
    /// </summary>
    public void MoveTo(GameObject target, GameObject fromObject )
	{
		Vector3 position = target.transform.position;
        iTween.MoveTo( fromObject, iTween.Hash("position"	, position, 
                                                               "easetype", iTween.EaseType.easeInOutBounce,
                                                               "time"	  , 0.5f) );



	}


}
