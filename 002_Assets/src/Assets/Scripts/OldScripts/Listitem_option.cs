/*
 * Sets up an options panel once in Start, choosing which buttons and labels to show from the
 * current platform and the stored "guestloggedin" flag. It also handles the panel's button
 * presses. Most actions first ask for confirmation through MsgBox.ShowYesNo. Logout and account
 * deletion reset stored login flags, clear GameManager state and reload the "Logo" scene. The
 * shared finishing steps live in onLogoutComplete and onUnregisterComplete.
 */
using UnityEngine;
using DalleRix;

public class Listitem_option : ScriptBase
{
	public GameObject btnbgm;
	public GameObject btneffectsound;
	public GameObject btnhelp;
	public GameObject btnvibration;
	public GameObject btnpush;
	
	/// <summary>
	/// Filled only in the default platform branch of Start, from
	/// GameManager.instance.myInfo.kakaoid.
	/// </summary>
	public UITextMesh kakaoidtext;
	
	/// <summary>
	/// Each Link is built from a child path string and toggled with Show. coupondlg and btncoupon
	/// are built from the same "BtnCoupon" path, so the last Show call on either one sets that
	/// button's visibility.
	/// </summary>
	Link<Transform> btnmyphone_ch = new Link<Transform>("BtnMyPhone_Ch");
	Link<Transform> logout_kakaoBtn = new Link<Transform>("logoutBtns/BtnLogoutKakao");
	Link<Transform> logout_dalnotiaBtn = new Link<Transform>("logoutBtns/BtnLogoutDalnotia");
	Link<Transform> logout_Guest = new Link<Transform>("logoutBtns/BtnLogoutGuest");
	Link<Transform> logout_IdPass = new Link<Transform>("logoutBtns/BtnLogoutIdPass");
	Link<Transform> singout       = new Link<Transform>("logoutBtns/BtnDeleteAccount");
	Link<Transform> coupondlg     = new Link<Transform>("BtnCoupon") ;
	Link<Transform> btnpush_ = new Link<Transform>("BtnPush");

	Link<Transform> kakaoidtxt    = new Link<Transform>("kakaoidtxt");
	Link<Transform> kakaoid       = new Link<Transform>("KAKAOID");
	Link<Transform> help = new Link<Transform>("Help");
	Link<Transform> btnphotourl   = new Link<Transform>("BtnPhotoUrl");

	Link<Transform> btncoupon = new Link<Transform>("BtnCoupon");
	Link<Transform> btncoupon_ch = new Link<Transform>("BtnCoupon_Ch");
	
	Link<Transform> btncouponrec_ch = new Link<Transform>("BtnCouponRec_Ch");
	
	// Use this for initialization
	void Start () {
		// Read once per Start. A value of 1 hides coupondlg before the platform branch runs, but
		// the CHINA branch shows coupondlg again. Any nonzero value also triggers the guest
		// override at the end of Start.
		int guestMode = PlayerPrefs.GetInt("guestloggedin" , 0);
		if(guestMode == 1)
		{
			Show(coupondlg, false);
		}
		// Exactly one of three layouts is applied: DALNOTIA, CHINA, or everything else.
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
		{
			Show(logout_kakaoBtn, false);
			Show(logout_dalnotiaBtn, true);
			Show(logout_Guest, false);
			Show(logout_IdPass, false);
			Show(singout, false);
			Show(kakaoidtxt, false);
			Show(kakaoid, false);
			Show(help, false);
			Show( coupondlg, false);
			Show(btnphotourl, false);
			Show(btncoupon, true);
			Show(btncoupon_ch, false);
			Show(btnmyphone_ch, false);
			Show(btncouponrec_ch, false);
			
		}
		else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(logout_kakaoBtn, false);
			Show(logout_dalnotiaBtn, false);
			Show(logout_Guest, false);
			Show(logout_IdPass, true);
			Show(singout, false);
			Show(kakaoidtxt, false);
			Show(kakaoid, false);
			Show(help, true);
			Show( coupondlg, true);
			Show(btnpush_, false);
			Show(btnphotourl, false);
			Show(btncoupon, false);
			// In CHINA, these three buttons follow GameManager's option flags instead of fixed
			// values.
			Show( btncoupon_ch, GameManager.instance.CouponOptionSetting);
			Show( btnmyphone_ch,GameManager.instance.PhoneOptionSetting);
			Show( btncouponrec_ch , GameManager.instance.CouponOptionPageSetting);

			// The four buttons move right by 60, 65, 70 and 75 units. For example, btnbgm at x =
			// 100 ends at x = 160. Start runs once per instance, so the shift is applied once.
			btnvibration.SetActive(true);
			Vector3 btnbgmPos = btnbgm.transform.position;
			Vector3 btneffectsoundPos = btneffectsound.transform.position;
			Vector3 btnhelpPos = btnhelp.transform.position;
			Vector3 btnvibrationPos = btnvibration.transform.position;

			btnbgmPos.x += 60f;
			btneffectsoundPos.x += 65f;
			btnhelpPos.x += 70f;
			btnvibrationPos.x += 75f;

			btnbgm.transform.position = btnbgmPos;
			btneffectsound.transform.position = btneffectsoundPos;
			btnhelp.transform.position = btnhelpPos;
			btnvibration.transform.position = btnvibrationPos;
		}
		else
		{
			Show(logout_kakaoBtn, true);
			Show(logout_dalnotiaBtn, false);
			Show(logout_Guest, false);
			Show(logout_IdPass, false);
			Show(singout, true);
			Show(kakaoidtxt, true);
			Show(kakaoid, true);
			Show(help, true);
			Show(btnphotourl, false);
			Show(btncoupon, GameManager.instance.CouponOptionSetting);
			
			Show(btncoupon_ch, false);
			Show(btnmyphone_ch, false);
			Show(btncouponrec_ch, false);
			
			// A null kakaoid becomes an empty label. Commit is then called after the text is set,
			// as the other UITextMesh users in these files do.
			if(GameManager.instance.myInfo.kakaoid == null)
				kakaoidtext.text  = string.Empty;
			else kakaoidtext.text  = GameManager.instance.myInfo.kakaoid;
			kakaoidtext.Commit();
		}
		// Runs after the platform branch, so for a guest it replaces that branch's logout-button
		// choices with the guest logout button on every platform.
		if (guestMode != 0)
		{
			Show(logout_Guest, true);
			Show(logout_kakaoBtn, false);
			Show(logout_dalnotiaBtn, false);
			Show(logout_IdPass, false);
			Show(btnphotourl, false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void BtnMyPhone_Ch_Pressed()
	{
		// A null phone and an empty phone are both treated as having no number, which opens
		// PhoneBox. Any other value only shows a notice.
		if(GameManager.instance.myInfo.phone == null || GameManager.instance.myInfo.phone.Length == 0)
		{
			PhoneBox.Shows();
		}
		else {
			MsgBox.ShowOk("@havephonenum", null, "Txt_Notice", "defalt");
		}
	}
	
	void BtnFriendAdd_Ch()
	{
	}
	void BtnCoupon_Pressed()
	{
		CouponBox.Shows();
	}
	void BtnCoupon_Ch_Pressed()
	{
		CouponBox.Shows();
	}
	void BtnPhotoUrl_Pressed()
	{
		PhotoUrlBox.Shows();
	}
	void BtnDeleteAccount_Pressed()
	{
		// After confirmation, DALNOTIA users and guests go straight to onUnregisterComplete.
		// Everyone else first goes through the native Unregister call, which reports back to
		// onUnregisterComplete or onUnregisterError.
		int GuestMode = PlayerPrefs.GetInt("guestloggedin" , 0);		
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
		{
			MsgBox.ShowYesNo("@kakaosingoutoption", ()=>{
			                 	onUnregisterComplete();
			                 },
			                 ()=>{
			                 }, "Txt_Notice", "badgard");
		}
		else if(GuestMode != 0)
		{
				MsgBox.ShowYesNo("@kakaosingoutoption", ()=>{
				                 	onUnregisterComplete();
				                 },
				                 ()=>{
				                 }, "Txt_Notice", "badgard");
		}
		else
		{
			MsgBox.ShowYesNo("@kakaosingoutoption", ()=>{
			                 	KakaoNativeExtension.Instance.Unregister( onUnregisterComplete, onUnregisterError);
			                 },
			                 ()=>{
			                 }, "Txt_Notice", "badgard");
		}
	}
	void BtnLogoutKakao_Pressed()
	{
		// Logout runs only through the native call's completion callback. onLogoutError is empty,
		// so a failed logout leaves the player in place.
		MsgBox.ShowYesNo("@kakaologoutconfirm", ()=>{
		                 	KakaoNativeExtension.Instance.Logout( onLogoutComplete, onLogoutError);
		                 },
		                 ()=>{
		                 }, "Txt_Notice", null);
	}
	void BtnLogoutDalnotia_Pressed()
	{
		MsgBox.ShowYesNo("@logoutconfirm", ()=>{
			// Clears the "omgloggedin" flag and writes prefs to disk before the native logout call
			// and the scene change.
			PlayerPrefs.SetInt("omgloggedin" , 0);
			PlayerPrefs.Save();
			Device.instance.UnregisterNotification();
			
			GameManager.instance.LogOut();
			
			AndroidJavaClass jc = new AndroidJavaClass("com.lorlevia.miming.MainActivity");
			jc.CallStatic("logoutOMG");
			
			// Both handlers are assigned after the native logout call has been made. They only log
			// the returned JSON.
			Device.instance.onOMGCompleteEvent = new Device.OMGDelegate(OnLogOutComplete);
			Device.instance.onOMGErrorEvent = new Device.OMGDelegate(OnLogOutFailed);
			Application.LoadLevel( "Logo");
		},()=>{
		}, "Txt_Notice", null); 
	}

	void BtnLogoutIdPass_Pressed()
	{
		MsgBox.ShowYesNo("@guestlogoutconfirm", ()=>{
			// Clears the stored login id and saves it before logging out. onLogoutComplete then
			// resets the login flags and reloads "Logo".
			GameManager.instance.LogInId = string.Empty ;
			GameManager.instance.SaveData();
			GameManager.instance.LogOut();
			 onLogoutComplete();                 
		},
		()=>{
		}, "Txt_Notice", "badgard");
	}
	
	void BtnLogoutGuest_Pressed()
	{
		MsgBox.ShowYesNo("@guestlogoutconfirm", ()=>{
			// Resets the guest flag and saves before unregistering notifications. onLogoutComplete
			// then finishes the shared logout steps.
			PlayerPrefs.SetInt("guestloggedin" , 0);
			GameManager.instance.SaveData();
			Device.instance.UnregisterNotification();
			
			onLogoutComplete();
		},
		()=>{}, "Txt_Notice", "badgard"); 		
	}
	
	void BtnLogOut_Pressed()
	{
		MsgBox.ShowYesNo("@logoutconfirm", ()=>{
			// Same sequence as BtnLogoutDalnotia_Pressed, except it saves through
			// GameManager.SaveData instead of PlayerPrefs.Save.
			PlayerPrefs.SetInt("omgloggedin" , 0);
			GameManager.instance.SaveData();
			Device.instance.UnregisterNotification();
			
			GameManager.instance.LogOut();
			
			AndroidJavaClass jc = new AndroidJavaClass("com.lorlevia.miming.MainActivity");
			jc.CallStatic("logoutOMG");
			
			Device.instance.onOMGCompleteEvent = new Device.OMGDelegate(OnLogOutComplete);
			Device.instance.onOMGErrorEvent = new Device.OMGDelegate(OnLogOutFailed);
			Application.LoadLevel( "Logo");
		},()=>{
		}, "Txt_Notice", null); 
	}
	
	void BtnCouponRec_Ch_Pressed()
	{
		// Opens a fixed external web page for coupon keys, used only by the CHINA-only button.
		Application.OpenURL("http://m.publisher.example/cdkey/");
	}
	
	void OnLogOutFailed(string json)
	{
		Logger.Log("OnLogOutFailed "+ json);
	}
	
	void OnLogOutComplete(string json)
	{
		Logger.Log("OnLogOutComplete "+ json);
	}
	
	/// <summary>
	/// Shared end of every logout path. It zeroes both login flags and saves, clears game data, and
	/// clears the friend list only on the KAKAO platform. It then logs out, sets isLogout and
	/// reloads "Logo".
	/// </summary>
	void onLogoutComplete() {

		PlayerPrefs.SetInt("guestloggedin" , 0);
		PlayerPrefs.SetInt("kakaologgedin" , 0);
		GameManager.instance.SaveData();
		GameManager.instance.ClearData();
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
		{
			KakaoFriends.Instance.clearFriends();
		}
		GameManager.instance.LogOut();
		GameManager.instance.isLogout = true;
		Application.LoadLevel( "Logo");
	}
	
	/// <summary>
	/// Empty, so nothing happens on a failed native logout.
	/// </summary>
	void onLogoutError(string status, string message) {
	}
	//-------------
	void onUnregisterComplete() {
		// Wipes every stored preference, login flags included, before the server is told to delete
		// the account.
		PlayerPrefs.DeleteAll() ;

		GameManager.instance.ClearData();
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
		{
			KakaoFriends.Instance.clearFriends();
		}
		// The delete request is not waited on. LogOut and the scene load follow at once, and both
		// of its callbacks are empty.
		Request( null, new Req("account/deleteaccount", "userid", GameManager.instance.myInfo.userid), (string res)=> {
		        }, (ScriptBase.Err Err) => {	                
		        }) ;
		GameManager.instance.LogOut();
		GameManager.instance.isSignout = true;
		Application.LoadLevel( "Logo");
	}
	/// <summary>
	/// Empty, so a failed native unregister leaves the account and local data untouched.
	/// </summary>
	void onUnregisterError(string status, string message) {
	}
}
