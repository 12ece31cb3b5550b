/*
 * Runs the pet care screen. Each frame it reads the current pet info from GameManager, advances it
 * through PetManager.UpdateTime once more than a second has passed, and copies its stats into five
 * gauges, the level text and the experience bar. The care buttons slide in an inventory holding
 * one item type. Pressing an item offers the shop if coins are short, or starts a drag. Applying
 * an item posts it to the server, plays an animation chosen from the current stats, and rebuilds
 * the model when the returned model size differs. GameManager.instance.petitemuseok works as a
 * shared busy flag: pet creation and item use set it to 1 and then 0, and a drag only starts while
 * it is 0. Zooming out swaps the care buttons for up to five pet selection buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DalleRix;

public class PetDlg2 : ScriptBase {
	public GameObject changeEffectPrefab;
	private Link<UITextMesh> lv = new Link<UITextMesh>("Gauges/Exp/LevelText");
	private Link<PetGauge> exp = new Link<PetGauge>("Gauges/Exp");
	private bool GaugeOpen;

	private  Link<Transform> petDesc = new Link<Transform>("PetDesc");
	private  Link<TextBalloon> balloon = new Link<TextBalloon>("Balloon");

	private Link<Transform> btnAwake = new Link<Transform>("MainBtns/BtnAwake");
	private Link<Transform> btnSleep = new Link<Transform>("MainBtns/BtnSleep");
	private Link<Transform> gaugeAll = new Link<Transform>("Gauges");
	private Link<Transform> txtFull = new Link<Transform>("Gauges/Exp/Full");
	
	private	Link<PetGauge> gaugeJoy = new Link<PetGauge>("Gauges/Joy");
	private	Link<PetGauge> gaugeSetiety = new Link<PetGauge>("Gauges/Setiety");
	private	Link<PetGauge> gaugeHealth = new Link<PetGauge>("Gauges/Health");
	private	Link<PetGauge> gaugeClean = new Link<PetGauge>("Gauges/Clean");
	private	Link<PetGauge> gaugeAwake = new Link<PetGauge>("Gauges/Awake");

	private Link<Transform> decobtns = new Link<Transform>("DeCoBtns");
	private Link<Transform> btnpetdecoopen = new Link<Transform>("BtnPetDecoOpen");
	
	private Link<Transform> balloon_01 = new Link<Transform>("PetDesc/PetDesc/balloon_01");
	private Link<Transform> balloon_02 = new Link<Transform>("PetDesc/PetDesc/balloon_02");
	private Link<tk2dSprite> skillicon = new Link<tk2dSprite>("PetDesc/PetDesc/Skill");
	private Link<UITextMesh> txt_01 = new Link<UITextMesh>("PetDesc/PetDesc/balloon_02/Txt_01");
	private Link<UITextMesh> txt_02 = new Link<UITextMesh>("PetDesc/PetDesc/balloon_02/Txt_02");
	
	/// <summary>
	/// Assigned in Awake instead of at declaration, because the description panel's path depends on
	/// the local language.
	/// </summary>
	private Link<Transform> itemDesc;
	private Link<UITextMesh> itemDescText;
	
	private Link<Transform> petPosition = new Link<Transform>("PetPosition");

	private Link<Transform> mainBtns = new Link<Transform>("MainBtns");
	private Link<Transform> inventory = new Link<Transform>("Inventory");
	private Link<Transform> inventoryBtns = new Link<Transform>("Inventory/Btns");

	private Vector3 spaceOfBtn = new Vector3(120, 0, 0);

	public int maxBtnOfPage = 5;

	private Link<tk2dSprite> dragging = new Link<tk2dSprite>("Dragging");

	public float petBtnInterval = 0.1f;
	
	private	Link<BtnSelectPet>[] selectPetBtns = new Link<BtnSelectPet>[]
	{
		new Link<BtnSelectPet>("Pets/BtnPet1"),
		new Link<BtnSelectPet>("Pets/BtnPet2"),
		new Link<BtnSelectPet>("Pets/BtnPet3"),
		new Link<BtnSelectPet>("Pets/BtnPet4"),
		new Link<BtnSelectPet>("Pets/BtnPet5"),
	};

	/// <summary>
	/// States run through StartState; only the idle one is started in this class, once a pet model
	/// exists.
	/// </summary>
	private State idleState = new State("Idle");
	private State foodState = new State("Food");
	private State cureState = new State("Cure");
	private State bathState = new State("Bath");
	private State touchState = new State("Touch");
	private State sleepState = new State("Sleep");
	
	/// <summary>
	/// Seconds since an inventory item was last pressed. Update shows the item description while
	/// this is at most 3, so the value 4 keeps it hidden until a press resets it to 0.
	/// </summary>
	private float elapseditemdesc = 4;
	private float remainitemdesc;
	private UIZoomEffect zoomEffect;
	
	private Link<Transform> shoppetcolor = new Link<Transform>("ShopPetColor");
	private Link<Transform> changhomeback = new Link<Transform>("DeCoBtns/ChangHomeBack");
	
	private GameObject skilldesc;
	

	/// <summary>
	/// When true, mainbtnsview and the deco handlers show the care buttons and hide the deco row.
	/// When false, the reverse.
	/// </summary>
	private bool PethomeDecoOpen = true;

	public GameObject GaugeAlls;

	public GameObject topMenu;
	public GameObject shopDlg;
	public GameObject petlistDlg;
	public PetHome_Ctrl petHome;
	/// <summary>
	/// The model size the current model was built with. ApplyItem compares the server's size
	/// against it to decide whether to rebuild.
	/// </summary>
	private int petModelSize;

	private void Awake() {
		if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			itemDesc = new Link<Transform>( "ItemDesc_ch");
			itemDescText = new Link<UITextMesh>( "ItemDesc_ch/Text");
		}
		else
		{
			itemDesc = new Link<Transform>( "ItemDesc");
			itemDescText = new Link<UITextMesh>( "ItemDesc/Text");
		}
	}
	
	/// <summary>
	/// Builds the pet and home first, then hides the gauge panel so it matches GaugeOpen starting
	/// false.
	/// </summary>
	private void Start() {
		CreatePet();
		CreatePetHome();
		zoomEffect = GetComponent<UIZoomEffect>();
		Show<Transform>(gaugeAll, false);
		mainbtnsview();
	}
	
	private void Set(PetGauge petGauge, float val) {
		petGauge.Set(val);
	}
	
	private void Set(PetGauge petGauge, float val, bool ani) {
		petGauge.Set(val, ani);
	}
	
	public void updateNewPetColor(){
		petModel.updatePetCostume ();
	}
	
	private void Update() {
		DalleRix.PetInfo info = GameManager.instance.PetInfo;
		
		if (info == null) {
			return;
		}
		
		// lastupdatetime is stored as DateTime binary form. The pet is advanced at most about once
		// per second rather than every frame.
		if ((DateTime.UtcNow - DateTime.FromBinary(info.lastupdatetime)).TotalSeconds > 1) {
			PetManager.UpdateTime(info, GameManager.instance.myPetHomeInfo);
		}
		
		Set(Get<PetGauge>(gaugeJoy), info.joy, false);
		Set(Get<PetGauge>(gaugeSetiety), info.setiety, false);
		Set(Get<PetGauge>(gaugeHealth), info.health, false);
		Set(Get<PetGauge>(gaugeClean), info.clean, false);
		Set(Get<PetGauge>(gaugeAwake), info.awake, false);
		
		// level
		Get<UITextMesh>(lv).text = info.level.ToString();
		Get<UITextMesh>(lv).Commit();

		// Exp
		Set(Get<PetGauge>(exp), info.expRate * (3 * 33), false);
		// Level 3 is treated as the cap, where the Full label appears over the experience bar.
		if(info.level == 3)
		{
			Show<Transform>(txtFull, true);
		}
		else
		{
			Show<Transform>(txtFull, false);
		}
		
		// Item description timer: it counts up each frame and hides the panel after three seconds,
		// e.g. a press at 0 stays visible until elapseditemdesc passes 3.
		elapseditemdesc += Time.deltaTime;
		
		Show<Transform>(itemDesc, elapseditemdesc <= 3);
	}
	
	/// <summary>
	/// Selection buttons are hidden first so a previous zoom-out view does not linger. The sleep
	/// and awake buttons follow the stored sleeping flag, and the zoom in is immediate so the care
	/// view appears without animation.
	/// </summary>
	private void OnDialogShow() {
		foreach (Link<BtnSelectPet> btn in selectPetBtns) {
			Show<BtnSelectPet>(btn, false);
		}
		
		PetInfo petInfo = GameManager.instance.PetInfo;
		if (petInfo != null) {
			Show<Transform>(btnAwake, petInfo.sleeping);
			Show<Transform>(btnSleep, !petInfo.sleeping);
		}
		CreatePet();
		
		topMenu.SetActive(true);
		Zoom(true, true);
	}
	
	private void OnDialogClose() {
		topMenu.SetActive(false);
		// Resetting the timer hides the item description on the next open.
		elapseditemdesc = 4;
	}
	
	private void BtnClose_Pressed() {
		Singleton<Sounds>.instance.Play("Txt_ClosePet");
		Show<Transform>(itemDesc, false);
		Dialog.Close(gameObject);
	}
	
	private void BtnCloseInventory_Pressed() {
		elapseditemdesc = 4;
		CloseInventory();
	}

	private void CloseInventory()
	{
		Get<Transform>(inventory).animation.Play("PetBtn_Down");
		Get<Transform>(mainBtns).animation.Play("PetBtn_Up");
	}

	/// <summary>
	/// Slides the inventory up and the main buttons down, then rebuilds the item buttons for the
	/// requested type.
	/// </summary>
	private void ShowInventory(ItemDB.eItemType mode)
	{
		Show<Transform>(inventory, true);
		Get<Transform>(inventory).animation.Play("PetBtn_Up_02");
		Get<Transform>(mainBtns).animation.Play("PetBtn_Down");
		
		RefreshInventory(mode);
	}
	
	/// <summary>
	/// Gauges are set at once from the stored info. The model itself is rebuilt by DoCreatePet on a
	/// later frame, and the busy flag set here blocks item drags until that coroutine clears it.
	/// </summary>
	public void CreatePet() {
		GameManager.instance.petitemuseok = 1;
		PetInfo petInfo = GameManager.instance.PetInfo;
		if (petInfo != null) {
			Set(Get<PetGauge>(gaugeJoy), petInfo.joy, false);
			Set(Get<PetGauge>(gaugeSetiety), petInfo.setiety, false);
			Set(Get<PetGauge>(gaugeHealth), petInfo.health, false);
			Set(Get<PetGauge>(gaugeClean), petInfo.clean, false);
			Set(Get<PetGauge>(gaugeAwake), petInfo.awake, false);
		}
		StartCoroutine(DoCreatePet());
	}
	
	/// <summary>
	/// Waits until the end of the frame, drops the old model, and creates a new one at PetPosition.
	/// It then fills the description balloon from the CSV row whose pet number and model size
	/// match, and enters the idle state. With no pet info the description panel is hidden and
	/// nothing is created.
	/// </summary>
	public IEnumerator DoCreatePet() {
		yield return new WaitForEndOfFrame();
	
		DestroyPet();
		
		if ( petModel != null) {
			yield break;
		}
		PetInfo petInfo = GameManager.instance.PetInfo;
		if (petInfo == null) {
			Show<Transform>(petDesc, false);
			yield break;
		}
		
		Show<Transform>(petDesc, true);
		Show<Transform>(balloon_02, false);
		// The size is remembered so a later size change from the server can trigger a rebuild.
		petModelSize = petInfo.modelSize;
		petData = GameManager.instance.myInfo.pet;

		petModel = PetBase.Create(petInfo, Get<Transform>( petPosition));
		petModel.balloon = Get<TextBalloon>(balloon);
		petModel.SetDefaultAnimation(PetBase.eState.None);
		
		if(skilldesc != null)
		{
			Destroy(skilldesc);
		}
		LoadPetDescTxt();
		// The loop starts at 1, so the first line of the file is skipped. Every matching row is
		// applied, so the last match wins.
		for(int i=1; i < lines.GetLength(0); i++)
		{
			string[] row = CSVReader.SplitCsvLine(lines[i]);
			// Column 1 holds the pet number and column 2 the model size.
			if(petInfo.petnum == Convert.ToInt32(row[1]) && petInfo.modelSize == Convert.ToInt32(row[2]))
			{
				string[] petdescrow = CSVReader.SplitCsvLine(lines[i]);
				petdescsetting(petdescrow);
			}
		}
		Set(Get<PetGauge>(gaugeJoy), petInfo.joy, false);
		Set(Get<PetGauge>(gaugeSetiety), petInfo.setiety, false);
		Set(Get<PetGauge>(gaugeHealth), petInfo.health, false);
		Set(Get<PetGauge>(gaugeClean), petInfo.clean, false);
		Set(Get<PetGauge>(gaugeAwake), petInfo.awake, false);
		StartState(idleState, State_Idle);
		
		GameManager.instance.petitemuseok = 0;
	}
	
	/// <summary>
	/// Column 6 is the short text. Column 7 has literal backslash-n sequences turned into line
	/// breaks and column 8 appended after them. Column 9 names the skill icon sprite.
	/// </summary>
	private void petdescsetting(string[] petdescrow)
	{
		Get<UITextMesh>(txt_01).text = petdescrow[6];
		Get<UITextMesh>(txt_01).Commit();
		string str = petdescrow[7];
		str = str.Replace("\\n", "\n");
		Get<UITextMesh>(txt_02).text = str + "\n" +  petdescrow[8];
		Get<UITextMesh>(txt_02).Commit();
		Get<tk2dSprite>(skillicon).spriteId = Get<tk2dSprite>(skillicon).GetSpriteIdByName(petdescrow[9]);
	}

	private void balloon_01_Pressed() {
		Show<Transform>(balloon_02, true);
		Show<Transform>(balloon_01, false);
	}
	
	private void balloon_02_Pressed() {
		Show<Transform>(balloon_02, false);
		Show<Transform>(balloon_01, true);
	}
	
	private void BtnCloseBallon02_Pressed() {
		Show<Transform>(balloon_02, false);
		Show<Transform>(balloon_01, true);
	}
	
	private string[] lines = null;
	
	/// <summary>
	/// The text is loaded once and cached in lines. Chinese uses petdesc_ch, and every other
	/// language uses petdesc.
	/// </summary>
	private void LoadPetDescTxt()
	{
		if(lines != null)	return;
		
		TextAsset txtAsset = null;
		if ( LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			txtAsset = Resources.Load("txt/petdesc_ch") as TextAsset;
		}
		else if(LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
		{
			txtAsset = Resources.Load("txt/petdesc") as TextAsset;
		}
		else
		{
			txtAsset = Resources.Load("txt/petdesc") as TextAsset;
		}
		// Split on the newline character only.
		lines = txtAsset.text.Split("\n"[0]);
	}
	
	/// <summary>
	/// The old model object is deactivated rather than destroyed, and the reference is cleared so
	/// DoCreatePet builds a fresh one.
	/// </summary>
	public void DestroyPet() {
		if (petModel == null) {
			return;
		}
		
		petModel.gameObject.SetActive(false);
		petModel = null;
	}
	
	public int petData;
	public PetBase petModel;



	/// <summary>
	/// The color shop dialog is handed to the home controller before it refreshes.
	/// </summary>
	public void CreatePetHome(){
		if(null != petHome){
			petHome.curPetColorShopDlg = petcolorshopDlg;
			petHome.updateHome();
		}
	}
	public void updatePetHome(){
		if(null != petHome){
			petHome.updateHome();
		}
	}
	
	public PetColorShopDlg petcolorshopDlg;

	public void changeBtnType(ItemDB.ItemData itemData){
		petcolorshopDlg.changeBtnType(itemData);
	}






	private int btnnum;
	/// <summary>
	/// Positions repeat every maxBtnOfPage buttons. With 5 per page, the seventh button (btnnum 6)
	/// gets 6 % 5 = 1 and sits 120 units along x, like the second.
	/// </summary>
	private void CreateBtn(ItemDB.ItemData itemData) {
		int rowCount = btnnum % maxBtnOfPage;
		
		GameObject obj = Factory.Create("BtnInventory", Get<Transform>(inventoryBtns), (spaceOfBtn * rowCount), Quaternion.identity, Vector3.one, true);
		BtnInventory btn = obj.GetComponent<BtnInventory>();
		btn.itemData = itemData;
		btn.petDlg = this;
		
		btnnum++;
	}
	
	/// <summary>
	/// The counter is reset so the next button starts at position 0 again.
	/// </summary>
	private void ClearInventory() {
		btnnum = 0;
		UnityHelperStatic.ForEach(Get<Transform>(inventoryBtns), delegate(Transform btn) {
			Destroy(btn.gameObject);
		});
	}
	
	private void BtnFood_Pressed() {
		ShowInventory(ItemDB.eItemType.PetFood);
		
	}
	
	private void BtnCure_Pressed() {
		ShowInventory(ItemDB.eItemType.PetCure);
}
	
	private void BtnWake_Pressed() {
		ShowInventory(ItemDB.eItemType.PetWakeUp);
	}
	
	private void BtnBath_Pressed() {
		ShowInventory(ItemDB.eItemType.PetBath);
	}
	
	private void BtnTouch_Pressed() {
		ShowInventory(ItemDB.eItemType.PetToy);
	}
	
	/// <summary>
	/// The local flag, animation and buttons change at once. The server reply then replaces pet
	/// info, coins and mission, and errors leave the local change in place.
	/// </summary>
	private void BtnSleep_Pressed() {
		if (petModel == null) {
			return;
		}
		
		GameManager.instance.PetInfo.sleeping = true;
		petModel.PlayAnimation(PetBase.eState.Sleeping);
		
		Show<Transform>(btnAwake, true);
		Show<Transform>(btnSleep, false);
		Request<PetResponse>(null, new Req("mp/setsleep", new object[] { "sleep", true, "petid", petModel.petInfo.petid }), delegate(PetResponse res) {
			GameManager.instance.myInfo.mission = res.mission;
			GameManager.instance.myInfo.coin = res.coin;
			GameManager.instance.UpdatePetInfo(res.petInfo);
			GameManager.instance.NotifyMyInfoChanged();
		}, delegate(Err err) {
			// ignored...
		});
	}
	
	/// <summary>
	/// Same flow as sleeping, except the reply updates coins and pet info but not the mission.
	/// </summary>
	private void BtnAwake_Pressed() {
		if (petModel == null) {
			return;
		}
		GameManager.instance.PetInfo.sleeping = false;
		petModel.PlayAnimation(PetBase.eState.Charming);
		
		Show<Transform>(btnAwake, false);
		Show<Transform>(btnSleep, true);
		
		Request<PetResponse>(null, new Req("mp/setsleep", new object[] { "sleep", false, "petid", petModel.petInfo.petid }), delegate(PetResponse res) {
			GameManager.instance.myInfo.coin = res.coin;
			GameManager.instance.UpdatePetInfo(res.petInfo);
			GameManager.instance.NotifyMyInfoChanged();
		}, delegate(Err err) {
			// ignored...
		});
	}
	
	/// <summary>
	/// The animation and gauges use the pet info as it stands when the request is sent. The
	/// server's reply is applied later in the callback, and only a changed model size causes a
	/// rebuild with the change effect.
	/// </summary>
	private void ApplyItem(ItemDB.ItemData itemData) {
		GameManager.instance.petitemuseok = 1;
		// Give
		Request<PetResponse>(null, new Req("mp/giveitemtopet", new object[] { "itemid", itemData.ItemId, "petid", petModel.petInfo.petid }), delegate(PetResponse res) {
			GameManager.instance.myInfo.mission = res.mission;
			GameManager.instance.myInfo.coin = res.coin;
			GameManager.instance.UpdatePetInfo(res.petInfo);
			GameManager.instance.NotifyMyInfoChanged();
			
			int newSize = GameManager.instance.PetInfo.modelSize;
			if(newSize != petModelSize)
			{
				CreatePet();
				if(changeEffectPrefab != null)
				{
					GameObject obj = Factory.Create(changeEffectPrefab, Get<Transform>(petPosition), Vector3.zero, Quaternion.identity, Vector3.one);
					obj.transform.localScale = Vector3.one;
				}
				
				if(res.petInfo.level == 3)
				{
					GameManager.instance.msgcheker();
				}
			}
		}, delegate(Err err) {
			// ignored...
		});
		
		// Food thresholds: satiety of at least 99 picks EatOver99, at least 80 picks EatOver80,
		// and anything lower picks Eat. For example, 85 plays EatOver80.
		if(itemData.ItemType == ItemDB.eItemType.PetFood)
		{
			if(petModel.petInfo.setiety >= 99.0f)
			{
				petModel.PlayAnimation(PetBase.eState.EatOver99);
			}
			else if(petModel.petInfo.setiety >= 80.0f)
			{
				petModel.PlayAnimation(PetBase.eState.EatOver80);
			}
			else
			{
				petModel.PlayAnimation(PetBase.eState.Eat);
			}
		}
		else if(itemData.ItemType == ItemDB.eItemType.PetCure)
		{
			// A health of 20 or less plays the low-health drug animation.
			if(petModel.petInfo.health <= 20.0f)
			{
				petModel.PlayAnimation(PetBase.eState.DrugBelow20);
			}
			else
			{
				petModel.PlayAnimation(PetBase.eState.Drug);
			}
		}
		else if(itemData.ItemType == ItemDB.eItemType.PetBath)
		{
			petModel.PlayAnimation(PetBase.eState.Bath);
		}
		else if(itemData.ItemType == ItemDB.eItemType.PetToy)
		{
			petModel.PlayAnimation(PetBase.eState.MunJil);
		}
		else if(itemData.ItemType == ItemDB.eItemType.PetWakeUp)
		{
			petModel.PlayAnimation(PetBase.eState.Awake);
		}
		
		PetInfo petInfo = GameManager.instance.PetInfo;
		// These calls use the two-argument Set, so the gauges change with PetGauge's default
		// animation setting rather than the explicit false used elsewhere.
		Set(Get<PetGauge>(gaugeJoy), petInfo.joy);
		Set(Get<PetGauge>(gaugeSetiety), petInfo.setiety);
		Set(Get<PetGauge>(gaugeHealth), petInfo.health);
		Set(Get<PetGauge>(gaugeClean), petInfo.clean);
		Set(Get<PetGauge>(gaugeAwake), petInfo.awake);
		
		GameManager.instance.petitemuseok = 0;
	}
	
	/// <summary>
	/// Pressing an item restarts the description timer. If the price exceeds the coins, a yes or no
	/// box offers the shop at the pet food category and the button shakes. Otherwise a drag starts
	/// only while no other item use is in progress.
	/// </summary>
	private void BtnInventory_Down(GameObject obj) {
		elapseditemdesc = 0f;
		BtnInventory btn = obj.GetComponent<BtnInventory>();
		
		if (btn.itemData.Price > GameManager.instance.myInfo.coin) {
			MsgBox.ShowYesNo("@insufficientcoinpet",
			 delegate() {
				shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.PetFood;
				topMenu.SetActive(false);
				Dialog.DoModal(shopDlg);
			},
			delegate() {
			}
			,"Txt_Notice"
			,"nocoin");
			iTween.ShakePosition(obj, new Vector3(5, 5, 5), 0.5f);
			return;
		}
		if(GameManager.instance.petitemuseok == 0)
		{
			PetDragItem dragItem = btn.CreateDragItem();
			
			if (dragItem != null) {
				dragItem.StartDrag();
			
				Get<UITextMesh>(itemDescText).text = btn.itemData.Desc;
				Get<UITextMesh>(itemDescText).Commit();
				
			}
			// The busy flag is set even when no drag item was created.
			GameManager.instance.petitemuseok = 1;
		}

	}
	
	private void OnEndDrag(DalleRix.ItemDB.ItemData itemData) {
	}
	
	private void BtnInventory_Pressed(GameObject obj) {
	}
	
	private void BtnSelectPet_Pressed(GameObject obj) {
		// The pressed object is a child of the selection button, so the component is read from its
		// parent.
		BtnSelectPet btn = obj.transform.parent.GetComponent<BtnSelectPet>();
		
		GameManager.instance.myInfo.pet = btn.petInfo.petnum;
		// The selection is posted without waiting for the reply, and the model is rebuilt at once
		// from the locally changed selection.
		StartCoroutine(SendSelectPet(GameManager.instance.myInfo.pet));
		
		CreatePet();
		
		if(changeEffectPrefab != null)
		{
			float size = 1.38f;
			GameObject obj2 = Factory.Create(changeEffectPrefab, Get<Transform>(petPosition), Vector3.zero, Quaternion.identity, new Vector3(size, size, size));
			obj2.transform.localScale = Vector3.one;
		}
		
		Zoom(true, false);
	}
	
	private IEnumerator SendSelectPet(long petnum) {
		WWW www = Network.instance.Post("mp/selectpet", "petnum", petnum);
		
		yield return www;
	}

	private void SetDragging(ItemInfo item) {
		if (petModel == null) {
			return;
		}

		Show<tk2dSprite>(dragging, item != null);

		petModel.lookIK = item != null;
		
		if (item != null) {
			ItemDB.ItemData itemData = ItemTable.GetItemData(item.itemId);
			
			Get<tk2dSprite>(dragging).spriteId = Get<tk2dSprite>(dragging).GetSpriteIdByName(itemData.Sprite);
		}
	}
	
	private void UpdateDragging(tk2dSprite draggingItem) {
		// The item follows the mouse at the origin of the camera ray through the pointer, pushed
		// to z of -1000.
		Vector3 pos = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		pos.z = -1000;
		draggingItem.transform.position = pos;
	}
	
	/// <summary>
	/// Hides the dragged item and stays alive for as long as idle remains the current state.
	/// </summary>
	private IEnumerator State_Idle(State state) {
		SetDragging(null);
		
		while (curState == idleState)
			yield return null;
	}
	
	private IEnumerator State_Touch(State state) {
		petModel.PlayAnimation(PetBase.eState.Laugh);
		yield return null;
		petModel.PlayAnimation(PetBase.eState.Laugh);
	}

    /// <summary>
    /// Returns the mouth transform's world position, or the origin when no model exists.
    /// </summary>
    internal Vector3 GetMouthPosition()
    {
        if(petModel == null)
        {
            return Vector3.zero;
        }

        return petModel.mouth.position;
    }
	private void ShowInventory(bool val) {
		if (val) {
			Get<Transform>(inventory).animation.Play("PetBtn_Up_02");
		} else {
			Get<Transform>(inventory).animation.Play("PetBtn_Down");
		}
	}

	private void RefreshInventory(ItemDB.eItemType mode) {
		ClearInventory();
		
		List<ItemDB.ItemData> items = ItemTable.GetItemDatas();
		foreach (ItemDB.ItemData item in items) {
			if (item.ItemType == mode) {
				CreateBtn(item);
			}
		}
	}

	private ItemDB.eItemType inventoryMode;
	
	/// <summary>
	/// Zoom can run from OnDialogShow before Start has cached zoomEffect, so the component is
	/// fetched here when still null. The first callback restores the care view, and the second
	/// hides it and starts the pet selection buttons after the zoom-out duration.
	/// </summary>
	public void Zoom(bool zoomin, bool immediately) {
		if (zoomEffect == null) {
			zoomEffect = GetComponent<UIZoomEffect>();
		}
		
		zoomEffect.Zoom(zoomin, immediately,
			delegate() {
				Show<Transform>(mainBtns, true);
				Show<Transform>(decobtns, true);
				
				mainbtnsview();
				
				Show<Transform>(inventory, false);
				Show<Transform>(shoppetcolor, false);
				Show<Transform>(shoppetcolor, false);
				foreach (Link<BtnSelectPet> btn in selectPetBtns) {
					Show<BtnSelectPet>(btn, false);
				}
			},
			delegate() {
				Show<Transform>(mainBtns, false);
				Show<Transform>(decobtns, false);
				Show<Transform>(inventory, false);
				Show<Transform>(btnpetdecoopen, false);
				Show<Transform>(shoppetcolor, false);
				StartCoroutine(ShowSelectPetBtns(zoomEffect.zoomOutDuration));
			}
		);
	}
	
	/// <summary>
	/// Applies the PethomeDecoOpen flag to the care and deco button rows.
	/// </summary>
	private void mainbtnsview(){
		if(PethomeDecoOpen == true)
		{
			Get<Transform>(mainBtns).animation.Play("PetBtn_Up");
			Get<Transform>(decobtns).animation.Play("PetBtn_Down");
			Show<Transform>(btnpetdecoopen, true);
		}
		else
		{
			Get<Transform>(mainBtns).animation.Play("PetBtn_Down");
			Get<Transform>(decobtns).animation.Play("PetBtn_Up");
			Show<Transform>(btnpetdecoopen, false);
		}
	}

	/// <summary>
	/// The local btnnum here is the number of selection slots, separate from the inventory counter
	/// field. Slots fill one by one, petBtnInterval apart, up to the smaller of pet count and slot
	/// count. The current pet's slot stays hidden, so with three pets and the second selected,
	/// slots 1 and 3 show models.
	/// </summary>
	private IEnumerator ShowSelectPetBtns(float delay) {
		int petnum = GameManager.instance.pets.Count;
		int btnnum = selectPetBtns.Length;
		
		yield return new WaitForSeconds(delay);
		
		for (int i = 0; i < Mathf.Min(petnum, btnnum); ++i) {
	
			Link<BtnSelectPet> btn = selectPetBtns[i];
			PetInfo pet = GameManager.instance.pets[i];

			bool selected = (pet.petnum == GameManager.instance.myInfo.pet);
			Show<BtnSelectPet>(btn, !selected);		
			Get<BtnSelectPet>(btn).petInfo = pet;
			
			if (!selected) {
				Get<BtnSelectPet>(btn).CreateModel(pet);
			}
			
			yield return new WaitForSeconds(petBtnInterval);
		}
	}
	
	private void ChangBtn_Pressed(GameObject obj) {
		Zoom(!zoomEffect.zoomIn, false);
	}
	
	public GameObject ChangePetColorBtn;
	public GameObject ChangHomeBtn;
	public GameObject ChangHomeItemBtn;
	private void ChangePetColorBtn_Pressed() {
		if(null != petcolorshopDlg){
			petcolorshopDlg.openShopDlg_PetColorMode();
		}
	}	
	
	private void ChangHomeBtn_Pressed() {
		if(null != petcolorshopDlg){
			petcolorshopDlg.openShopDlg_PetHomeMode();
		}
	}
	
	/// <summary>
	/// When item marking turns on, the pet's collider is disabled so it stops taking touches. The
	/// button icon switches between the On and plain sprites.
	/// </summary>
	private void ChangHomeItemBtn_Pressed(){
		if(null != petHome){
			bool result = petHome.toggleHomeItemMark();
			
			//MarkGroup pet 강제 비활성화	
			if(petPosition != null)
			{
				Get<Transform>(petPosition).GetComponent<BoxCollider>().enabled = !result;
			}

			if(result){
				tk2dSprite sprite = ChangHomeItemBtn.GetComponent<tk2dSprite>();
				sprite.spriteId = sprite.GetSpriteIdByName("Icon_PetHomInter_On");
			}
			else{
				tk2dSprite sprite = ChangHomeItemBtn.GetComponent<tk2dSprite>();
				sprite.spriteId = sprite.GetSpriteIdByName("Icon_PetHomInter");
			}
		}
	}
	
	
	/// <summary>
	/// Flips between the care row and the deco row. Opening deco also drops the inventory and hides
	/// this button, since the flag is still true when it is negated.
	/// </summary>
	private void BtnPetDecoOpen_Pressed(){//펫집 아이템 메뉴 오픈.
		if(PethomeDecoOpen == false)
		{
			Get<Transform>(decobtns).animation.Play("PetBtn_Down");
			Get<Transform>(mainBtns).animation.Play("PetBtn_Up");
			PethomeDecoOpen = true;
		}
		else
		{
			Get<Transform>(decobtns).animation.Play("PetBtn_Up");
			Get<Transform>(mainBtns).animation.Play("PetBtn_Down");
			Get<Transform>(inventory).animation.Play("PetBtn_Down");
			Show<Transform>(btnpetdecoopen, !PethomeDecoOpen);
			PethomeDecoOpen = false;
		}
	}
	
	/// <summary>
	/// Returns to the care row and marks the deco menu closed, matching the true branch of
	/// mainbtnsview.
	/// </summary>
	private void ChangHomeBack_Pressed(){
		Get<Transform>(decobtns).animation.Play("PetBtn_Down");
		Get<Transform>(mainBtns).animation.Play("PetBtn_Up");
		Show<Transform>(btnpetdecoopen, true);
		PethomeDecoOpen = true;
	}
	
	private void BtnGaugesOpen_Pressed(GameObject obj) {
		if(GaugeOpen == false)
		{
			Show<Transform>(gaugeAll, true);
			GaugeOpen = true;
		}
		else
		{
			Show<Transform>(gaugeAll, false);
			GaugeOpen = false;
		}
	}
	
	private void BtnPetListOpen_Pressed() {
		petlistDlg.SetActive(true);
	}
	
	private void PetPosition_Pressed() {
	}
}
