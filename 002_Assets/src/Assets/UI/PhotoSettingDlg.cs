/*
 * Lets the player pick one of 15 profile photo choices and either apply it or buy it. Selecting a
 * PhotoSetting_Item writes that item's number and item id into selectphotonum and itemid here. On
 * OK the number is mapped to a photo flag. A photo the player already owns is applied through the
 * account/photosettingsmark request. For one not owned, the shop opens when cash is below 1;
 * otherwise the combined mark goes to ShopItem.photomarkbuy.
 */
using UnityEngine;
using DalleRix;
using static DalleRix.ItemDB;

class PhotoSettingDlg : ScriptBase
{
    public GameObject shopDlg ;
    
    /// <summary>
    /// 0 means nothing chosen yet; 1 to 15 map to the photo flags in BtnOk_Pressed.
    /// </summary>
    public int selectphotonum = 0 ;
    
    public GameObject btn_OK;
    
    public GameObject itemlist;
	
	public PhotoSetting_Item selected;
	
	public ItemData itemData;
	
	public int itemid = 0;
	
	
	

    // Use this for initialization
    void Start () {
        
        

    }
    
    /// <summary>
    /// Expects a PhotoSetting_Item on the pressed button.
    /// </summary>
    void PhotoItem_Pressed( GameObject btn ) {
		
        var photosetting = btn.GetComponent<PhotoSetting_Item>();
        
        SelectPhotoSettingItem(photosetting);
    }
    

    
    

    /// <summary>
    /// Clears the highlight on the previous choice before marking the new one. SetSelected(false)
    /// also writes the old item's values here, so the later SetSelected(true) is what leaves the
    /// new number and id in place.
    /// </summary>
    void SelectPhotoSettingItem(PhotoSetting_Item photosettingItem)
    {
        if (selected != null)
        {
            selected.SetSelected(false);
        }

        this.selected = photosettingItem;
        selected.SetSelected(true);
    }
    
    void BtnOk_Pressed() {
    	
    	// The ShopItem is looked up on this dialog's own GameObject and is used only in the
    	// purchase branch.
    	var shopitem = GetComponent<ShopItem>() ;
    	
    	var photomark = GameManager.instance.myInfo.photomark ;
        
   		int addphotomark = 0;
   		
   		bool isPhotoHas = false;
   		
   		// The numbers go in rows of three, so 5 maps to Photo_2_2 and 13 to Photo_5_1. A number
   		// outside 1 to 15, including 0, leaves addphotomark at 0 and isPhotoHas false, which leads
   		// into the purchase branch.
   		switch(selectphotonum)
		{
		// addphotomark is the current mark with the chosen flag added; it is only sent when
		// buying.
		case 1 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_1_1) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_1_1 ) ;
			break ;
		case 2 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_1_2) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_1_2 ) ;
			break ;
		case 3 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_1_3) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_1_3 ) ;
			break ;
		case 4 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_2_1) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_2_1 ) ;
			break ;
		case 5 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_2_2) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_2_2 ) ;
			break ;
		case 6 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_2_3) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_2_3 ) ;
			break ;
		case 7 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_3_1) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_3_1 ) ;
			break ;
		case 8 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_3_2) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_3_2 ) ;
			break ;
		case 9 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_3_3) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_3_3 ) ;
			break ;
		case 10 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_4_1) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_4_1 ) ;
			break ;
		case 11 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_4_2) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_4_2 ) ;
			break ;
		case 12 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_4_3) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_4_3 ) ;
			break ;
		case 13 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_5_1) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_5_1 ) ;
			break ;
		case 14 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_5_2) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_5_2 ) ;
			break ;
		case 15 : addphotomark = NewPhotoClass.addPhoto(photomark, NewPhotoClass.Photo_5_3) ;
			isPhotoHas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_5_3 ) ;
			break ;
		}
        
		if(isPhotoHas)
		{
			
			// Sends only the photo number; the reply's photourl becomes the player's picture url.
			Request<PhotoSettingMarkResponse>(null,new Req("account/photosettingsmark", "photonum",selectphotonum)
			, res => {
				
       			GameManager.instance.myInfo.pictureurl = res.photourl ;
       			
       			// On the China platform this refreshes the main menu's list dialog, and it depends
       			// on an active object named MainMenu.
       			if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		       	{
		       		GameObject mainMenuObject = GameObject.Find("MainMenu") ;
		            MainMenuGUI mainMenuScript = mainMenuObject.GetComponent<MainMenuGUI>() ;
		            mainMenuScript.listDlg_ch.OnMyInfoChanged() ;
		       		
		       	}
       			
       			
				// The dialog closes and confirms only for okinsert; any other reply leaves it
				// open.
				if( res.retmsg == "okinsert" ) 
                {
                    BtnClose_Pressed() ;
                    
                     MsgBox.ShowOk("@okinsert") ;
                    
                    
                }
			}, err => {
			
			// Any error closes the dialog without a message.
			BtnClose_Pressed() ;
			
			})
		;
       	}
       	else 
       	{
       		
       		// With cash below 1, Yes closes this dialog and opens the shop on the Fulling
       		// category, and No does nothing.
       		if (GameManager.instance.myInfo.cash < 1)
            {
                MsgBox.ShowYesNo("@insufficientcash", () => {
                    BtnClose_Pressed();
                    shopDlg.GetComponent<ShopDlg>().initCategory = eItemType.Fulling;
                    Dialog.DoModal(shopDlg);
                }, () => {
                }, "Txt_Notice", "nocoin");
            }
            else 
            {
            	// Passes the combined mark, the user info, the selected item id and the photo
            	// number.
            	shopitem.photomarkbuy(addphotomark,GameManager.instance.myInfo,itemid, selectphotonum);
            }
       	}
       		
        
    }
    

    public void BtnClose_Pressed() {
        Dialog.Close(this.gameObject) ;
    }
}
