/*
 * Drives the ID-and-password login panel. Every frame, Update toggles the empty-field hints, caps
 * the ID at 13 UTF-8 bytes and the password at 12 characters, and shows the password as asterisks.
 * The OK button validates both fields. Only under the Chinese language setting does it then save
 * the ID to GameManager, check the pair with the server, and on success log in through GameManager
 * and open the Loading scene for MainMenu. The back button clears the fields and returns to the
 * logo screen's buttons.
 */
using UnityEngine;
using DalleRix;
using System.Text;

public class LogInID : ScriptBase
{
    /// <summary>
    /// Update reads these input fields every frame; the UITextMesh links below are the visible text
    /// that Update keeps in step with them.
    /// </summary>
    public TextField textfieldId_logInId;
    public TextField textfieldPass_logInId;
    ToggleButton btnOk;

    /// <summary>
    /// Hint objects that are shown only while the matching field is empty.
    /// </summary>
    public GameObject AlertId;
    public GameObject AlertPass;

    public GameObject LogoLogInBtn;
    public GameObject LogoCreateAccount;

    /// <summary>
    /// Set true while the over-length popup is open and reset in that popup's OK callback, so the
    /// byte check fires once per popup.
    /// </summary>
    bool idLengthChecking;

    Link<UITextMesh> txt_id = new Link<UITextMesh>("TxtBoxID/Txt_Id");
    Link<UITextMesh> txt_pass = new Link<UITextMesh>("TxtBoxPASS/Txt_Pass");
    Link<UITextMesh> LogText = new Link<UITextMesh>("LogText");

    void Start()
    {
        btnOk = Get<ToggleButton>("Btn_Ok");
        // Btn_Ok_Pressed returns early while this state is false, so it is switched on at start.
        btnOk.State = true;
        idLengthChecking = false; //MsgBox에 의해 txtBox이벤트가 다중에 걸려서 체크를 추가
    }

    void Update()
    {
        // 아이디 입력창에 글자가 하나라도 있으면 AlertId 오브젝트를 숨기고 UTF8 13바이트가 넘어가면 마지막 글자를 지우고 MsgBox 표시
        if (textfieldId_logInId.text.Length >= 1)
        {
            AlertId.SetActive(false);
        }
        else
        {
            AlertId.SetActive(true);
        }

        // Counts bytes, not characters. Thirteen ASCII letters fit, but Hangul takes 3 UTF-8 bytes
        // each, so 5 Hangul (15 bytes) are trimmed to 4 (12 bytes). One character is removed per
        // pass, and the guard stays set until the popup closes.
        if (!idLengthChecking && System.Text.Encoding.UTF8.GetByteCount(textfieldId_logInId.text) > 13)
        {
            idLengthChecking = true;
            string str = textfieldId_logInId.text;
            string encodingstr = str.Substring(0, str.Length - 1);
            textfieldId_logInId.text = encodingstr;
            Get(txt_id).text = encodingstr;
            Get(txt_id).Commit();
            MsgBox.ShowOk("@12byteunder", delegate() { textfieldId_logInId.SetFocused(); idLengthChecking = false; }, null, "badgard");

        }

        // 비밀번호 입력창에 글자가 하나라도 있으면 AlertPass 오브젝트를 숨기고 글자수만큼 *로 표시, 12글자가 넘어가면 MsgBox 표시
        if (textfieldPass_logInId.text.Length >= 1)
        {
            AlertPass.SetActive(false);
            if (textfieldPass_logInId.text.Length > 12)
            {
                // Truncating first keeps the length within 1 to 12, so one of the switch cases
                // below always matches.
                textfieldPass_logInId.text = textfieldPass_logInId.text.Substring(0, 12);
                textfieldPass_logInId.SetFocused();
                MsgBox.ShowOk("@idpasslengthover");
                Get(txt_pass).text = "************";
                Get(txt_pass).Commit();
            }
            // Shows one asterisk per character; for example, "abcde" displays as "*****".
            switch (textfieldPass_logInId.text.Length)
            {
                case 1:
                    Get(txt_pass).text = "*";
                    Get(txt_pass).Commit();
                    break;
                case 2:
                    Get(txt_pass).text = "**";
                    Get(txt_pass).Commit();
                    break;
                case 3:
                    Get(txt_pass).text = "***";
                    Get(txt_pass).Commit();
                    break;
                case 4:
                    Get(txt_pass).text = "****";
                    Get(txt_pass).Commit();
                    break;
                case 5:
                    Get(txt_pass).text = "*****";
                    Get(txt_pass).Commit();
                    break;
                case 6:
                    Get(txt_pass).text = "******";
                    Get(txt_pass).Commit();
                    break;
                case 7:
                    Get(txt_pass).text = "*******";
                    Get(txt_pass).Commit();
                    break;
                case 8:
                    Get(txt_pass).text = "********";
                    Get(txt_pass).Commit();
                    break;
                case 9:
                    Get(txt_pass).text = "*********";
                    Get(txt_pass).Commit();
                    break;
                case 10:
                    Get(txt_pass).text = "**********";
                    Get(txt_pass).Commit();
                    break;
                case 11:
                    Get(txt_pass).text = "***********";
                    Get(txt_pass).Commit();
                    break;
                case 12:
                    Get(txt_pass).text = "************";
                    Get(txt_pass).Commit();
                    break;
            }
        }
        else
        {
            AlertPass.SetActive(true);
        }
    }

    private void Btn_Log_Pressed()
    {
        // Clears both the input fields and their displayed text, so the panel starts empty when
        // reopened.
        textfieldId_logInId.text = string.Empty;
        textfieldPass_logInId.text = string.Empty;
        Get(txt_id).text = string.Empty;
        Get(txt_id).Commit();
        Get(txt_pass).text = string.Empty;
        Get(txt_pass).Commit();

        // Hides this panel and brings back the logo screen's login and create-account objects.
        gameObject.SetActive(false);
        LogoLogInBtn.SetActive(true);
        LogoCreateAccount.SetActive(true);
    }

    void Btn_Ok_Pressed()
    {
        // The checks run in order: ID, then password, then button state. The first failure
        // returns, and each empty-field check refocuses its field.
        if (string.IsNullOrEmpty(textfieldId_logInId.text))
        {
            MsgBox.ShowOk("@idempty", null, "bad");
            textfieldId_logInId.SetFocused();
            return;
        }

        if (string.IsNullOrEmpty(textfieldPass_logInId.text))
        {
            MsgBox.ShowOk("@passempty", null, "bad");
            textfieldPass_logInId.SetFocused();
            return;
        }

        if (!btnOk.State)
        {
            return;
        }

        string Id = textfieldId_logInId.text;
        string pass = textfieldPass_logInId.text;
        // Under any other language setting, nothing happens past this point.
        if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
        {
            // The ID is stored and saved before the server check, so it persists even if the check
            // fails.
            GameManager.instance.ChinaUserIdx = Id;
            GameManager.instance.LogInId = Id;
            GameManager.instance.SaveData();

            Network.instance.Request<LoginIdChkResponse>(null, new Req("account/LogInIdChk", "id", Id, "pass", pass),
                res => {
                    // Any loginchk other than 1, and any error, leaves the panel unchanged and
                    // shows no message.
                    if (res.loginchk == 1)
                    {
                        loginidpassRequest();
                    }
                },
                err => {
                }
            );
        }
    }


    void loginidpassRequest()
    {
        // The first delegate opens the Loading scene for MainMenu; the second callback does
        // nothing here.
        GameManager.instance.LogIn(
    delegate ()
    {
        LoadingGUI.StartLoad("MainMenu");
    },
    delegate ()
    {
    }
);
    }
}
