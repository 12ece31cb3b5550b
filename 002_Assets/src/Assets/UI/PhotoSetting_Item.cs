/*
 * One photo choice in the photo setting dialog. On Start it checks whether the player's photomark
 * already has the flag for its number, and hides the Icon child when it does or shows it when it
 * does not. SetSelected toggles the highlight and copies this item's number and item id into the
 * PhotoSettingDlg found by name.
 */
using UnityEngine;
using DalleRix;
using static DalleRix.ItemDB;

public class PhotoSetting_Item : ScriptBase {
	
	/// <summary>
	/// Set to 1 to 15 to match the numbering in PhotoSettingDlg.BtnOk_Pressed.
	/// </summary>
	public int selectphotonum_itemnum = 0;
	
	public int selectphotonum_itemid = 0;
	
	PhotoSettingDlg photosetting;
	
	public ItemData itemData;
	 
	
	bool photohas = false;
	 
	
	
    Link<Transform> selected = new Link<Transform>( "selected" ) ;
    Link<Transform> icons = new Link<Transform>( "Icon" ) ;

    // Use this for initialization
    void Start () {
		
		SetPhotoSetting();
		
		
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    void OndialogShow() {
    }
    
    /// <summary>
    /// The number and item id are written whatever val is, so deselecting an item also pushes its
    /// values. The following select overwrites them.
    /// </summary>
    public void SetSelected( bool val )
    {
    	
    	this.Show( selected, val ) ;
    	
    	// GameObject.Find only finds an active object with exactly this name.
    	var photosetting = GameObject.Find("PhotoSettingDlg").GetComponent<PhotoSettingDlg>() ;
    	
    	var photosettingdlg = photosetting.GetComponent<PhotoSettingDlg>() ;
    	
    	photosettingdlg.selectphotonum = this.selectphotonum_itemnum ;
    	
    	photosettingdlg.itemid = this.selectphotonum_itemid ;
    }

	public void SetPhotoSetting()
	{
		var photomark = GameManager.instance.myInfo.photomark ;
		
		// Uses the same 1 to 15 flag mapping as the dialog; any other number leaves photohas
		// false, so the icon is shown.
		switch(selectphotonum_itemnum)
		{
		case 1 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_1_1 ) ;
			break ;
		case 2 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_1_2 ) ;
			break ;
		case 3 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_1_3 ) ;
			break ;
		case 4 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_2_1 ) ;
			break ;
		case 5 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_2_2 ) ;
			break ;
		case 6 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_2_3 ) ;
			break ;
		case 7 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_3_1 ) ;
			break ;
		case 8 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_3_2 ) ;
			break ;
		case 9 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_3_3 ) ;
			break ;
		case 10 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_4_1 ) ;
			break ;
		case 11 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_4_2 ) ;
			break ;
		case 12 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_4_3 ) ;
			break ;
		case 13 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_5_1 ) ;
			break ;
		case 14 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_5_2 ) ;
			break ;
		case 15 : photohas = NewPhotoClass.isHasPhoto(photomark ,NewPhotoClass.Photo_5_3 ) ;
			break ;
		}
		
		
		
		
		// The Icon child is visible only for photos the player does not own yet.
		if(photohas)
		{
			

			this.Show( icons, false) ;
		}

		else
		{
			
			this.Show( icons, true) ;	
		}
			
			
	}
}
