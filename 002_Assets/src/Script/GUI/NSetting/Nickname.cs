/*
 * Account-creation form. Each frame, Update copies the nickname field into its display mesh and
 * shows the empty-name alert while the field is blank. Btn_Ok_Pressed rejects an empty or
 * over-6-character nickname and otherwise asks GameManager to create the account. Its callback
 * then loads MainMenu, sets flags, saves and closes this dialog. Btn_Log_Pressed clears every
 * field and display, then swaps this form for the login button.
 */
using UnityEngine;

public class Nickname : ScriptBase {
	public TextField textfieldNickName = null;
	public TextField textfieldId = null;
    public TextField textfieldPass = null;
	
	private ToggleButton btnOk = null;
	
    public GameObject AlertTxt = null;
	public GameObject AlertId = null;
	public GameObject AlertPass = null;
	
	public GameObject LogoLogInBtn = null;
	public GameObject LogoCreateAccount = null;

	
	private	Link<UITextMesh> txt_nickname = new Link<UITextMesh>("TxtBox/Txt_NickName");
    private Link<UITextMesh> txt_id = new Link<UITextMesh>("TxtBoxID/Txt_Id");
	private Link<UITextMesh> txt_pass = new Link<UITextMesh>("TxtBoxPASS/Txt_Pass");
    private Link<UITextMesh> LogText = new Link<UITextMesh>("LogText");
	
	private Link<Transform> btnlog = new Link<Transform>("Btn_Log");
	
	private bool nameLengthChecking;
	private bool idLengthChecking;
	
	// Use this for initialization
	void Start () 
	{
		
		// Btn_Log is shown only for Chinese language; otherwise it keeps its authored visibility.
		if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			Show(btnlog,true);
		}
		
		// btnOk must be fetched here before Btn_Ok_Pressed reads its State; it starts enabled.
		this.btnOk = Get<ToggleButton>("Btn_Ok");
		textfieldId.SetFocused();
		this.btnOk.State = true;
		nameLengthChecking = false;
		idLengthChecking = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// The alert stays visible while the nickname is empty, for example at startup.
		if(textfieldNickName.text.Length >= 1)
		{
			AlertTxt.SetActive(false);
		}
		else
		{
			AlertTxt.SetActive(true);	
		}
		
		string textfield = textfieldNickName.text;
		string textNickName = this.Get<UITextMesh>(this.txt_nickname).text;
		
		// The display mesh is assigned only when its text differs from the field, so unchanged
		// frames cause no write.
		if(textNickName.CompareTo(textfield) != 0)
		{
			this.Get<UITextMesh>(this.txt_nickname).text = textfield;
        }
	}
	
	void Btn_Log_Pressed()
	{
		// Both the input fields and their display meshes are emptied, with Commit after each mesh
		// change, so a later return to this form starts blank.
		textfieldId.text = string.Empty;
        textfieldPass.text = string.Empty;
        textfieldNickName.text = string.Empty;
        this.Get<UITextMesh>(this.txt_nickname).text = string.Empty;
        this.Get<UITextMesh>(this.txt_nickname).Commit();
		this.Get<UITextMesh>(this.txt_id).text = string.Empty;
        this.Get<UITextMesh>(this.txt_id).Commit();
		this.Get<UITextMesh>(this.txt_pass).text = string.Empty;
        this.Get<UITextMesh>(this.txt_pass).Commit();

		gameObject.SetActive(false);
		LogoLogInBtn.SetActive(true);
	}
	
	void Btn_Ok_Pressed()
	{
        // The empty check runs before the btnOk state check, so the empty-name message appears
        // even when OK is disabled.
        if(string.IsNullOrEmpty(textfieldNickName.text))
        {
            MsgBox.ShowOk("@nickempty", null, "bad");
            textfieldNickName.SetFocused();
            return ;
        }
        
        if(!this.btnOk.State)
            return ;

        // Length counts UTF-16 chars. Example: "ABCDEFGH" (8) is cut to "ABCDEF", shown, and a
        // message appears. No account is created on this press, so the user must press OK again.
        if (textfieldNickName.text.Length > 6)
        {
            string limiteNickname = textfieldNickName.text;
            limiteNickname = limiteNickname.Substring(0, 6);

            textfieldNickName.text = limiteNickname;
            this.Get<UITextMesh>(this.txt_nickname).text = limiteNickname;
            this.Get<UITextMesh>(this.txt_nickname).Commit();

            MsgBox.ShowOk("@12byteunder", delegate { textfieldNickName.SetFocused(); }, null, "badgard");
            return;
        }

        string nickName = textfieldNickName.text;
        string id = textfieldId.text;
		string password = textfieldPass.text;
	
		// Under CH language the account is created through the China-mobile call, passing
		// GameManager.LogInId and an empty string.
		if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			// On completion it loads MainMenu, sets weekranktemp to 1 (Logo_Company01 sets it to
			// 0), marks isViewDateSave, saves, then closes this dialog.
			SingletonWithCreate<GameManager>.instance.CreateAccountChinaMobile(nickName, SingletonWithCreate<GameManager>.instance.LogInId,string.Empty,delegate
			{
				LoadingGUI.StartLoad("MainMenu");            
				SingletonWithCreate<GameManager>.instance.weekranktemp = 1;
				SingletonWithCreate<GameManager>.instance.isViewDateSave = true;
				SingletonWithCreate<GameManager>.instance.SaveData();

				 Dialog.Close(gameObject);
			} );
		}
		else
		{
			// This callback does the same work as the CH branch's.
			SingletonWithCreate<GameManager>.instance.CreateAccount(nickName, delegate
			{
				LoadingGUI.StartLoad("MainMenu");            
				SingletonWithCreate<GameManager>.instance.weekranktemp = 1;
				SingletonWithCreate<GameManager>.instance.isViewDateSave = true;
				SingletonWithCreate<GameManager>.instance.SaveData();

				 Dialog.Close(gameObject);
			} );
		}		
	}
}
