/*
 * Singleton modal dialog for adding a friend by nickname. OK sends the nickname to
 * "account/FriendAdd". On success the returned list replaces the friends in GameManager, the
 * platform's friend list dialog on MainMenu is refreshed, the server message is shown, and the
 * dialog closes and clears its text.
 */
using UnityEngine;

public class FriendAddBox : SingletonWithCreate<FriendAddBox, FriendAddBoxCreator>
{

	/// <summary>
	/// This object must carry both a UITextMesh and a TextField; Start reads both from it.
	/// </summary>
	public GameObject textfield1;
	private TextField tf1;
	private UITextMesh tm1;

	private string temp = string.Empty;

	// Use this for initialization
	void Start () 
	{
		// 다이얼로그 앞으로 나오게,,
		Vector3 pos = transform.position;
		// Fixed depth so the box draws in front of the dialog it opens over.
		pos.z  = 237.0f;
		transform.position = pos;

		tm1 = textfield1.GetComponent<UITextMesh>();
		tf1 = textfield1.GetComponent<TextField>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void BtnClose_Pressed() {
		Dialog.Close(gameObject);
	}

	void btn_text_01_Pressed() {
		tf1.SetFocused();
	}

	void BtnNo_Pressed() {
		Dialog.Close(gameObject);
	}

	void BtnOk_Pressed() {

		string nickname = tf1.text;

		// Only an empty nickname is rejected here; the text is not trimmed.
		if(string.IsNullOrEmpty(nickname))
		{		
			MsgBox.ShowOk("@invalidnickname", null, null, "defalt");
			return;
		}

		Request<DalleRix.FriendAddResponse>(null,
			new ScriptBase.Req("account/FriendAdd", "nickname", tf1.text),
			res => {
			GameManager.instance.InitFriends(res.friendList);
			
			GameObject mainMenuObj = GameObject.Find("MainMenu");
			MainMenuGUI mainMenu = mainMenuObj.GetComponent<MainMenuGUI>();
			// Only the list dialog for the current platform is refreshed. The null checks cover a
			// dialog that has not been created yet, and other platforms refresh none.
			if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
			{
				if(null != mainMenu.listDlg)
				{
					mainMenu.listDlg.OnMyInfoChanged();
				}
			}
			else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)    
			{
				if(null != mainMenu.listDlg_ch)
				{
					mainMenu.listDlg_ch.OnMyInfoChanged();
				}
			}
			else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)    
			{
				if(null != mainMenu.listDlg_kakao)
				{
					mainMenu.listDlg_kakao.OnMyInfoChanged();
				}
			}
			else
			{
			}
			MsgBox.ShowOk(res.retmsg, null, null, "nice");

			Dialog.Close(gameObject);
			// Clearing the text mesh means the box opens empty the next time.
			tm1.text = string.Empty;
		},
		err => {

		});
	}

	public static void Show() {
		FriendAddBox dlg = FriendAddBox.instance;
		Dialog.DoModal(FriendAddBox.instance, false);
	}
}
