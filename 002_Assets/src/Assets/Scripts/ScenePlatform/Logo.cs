/*
 * Runs the title screen's login. It chooses which login buttons to show, signs in automatically
 * from PlayerPrefs flags, and turns each login route into GameManager fields before calling
 * GameManager.LogIn. Start either goes straight to GuestCheck (CHINA) or first fetches the
 * guest-button flag and the server version from account/guest. Guest, OMG and ID logins build or
 * receive a ";;"-separated record of user, token, nickname and picture. Kakao goes through Init,
 * then the authorization or token callbacks, mainview and the local-user lookup. Every route ends
 * in the LogIn coroutine, which either loads MainMenu through LoadingGUI or, on the other outcome,
 * opens the nickname dialog or creates an account.
 */
using UnityEngine;
using System.Collections;
using DalleRix;

public class Logo : ScriptBase
{
    GameManager PlayerInfo;

    Link<UITextMesh> log = new Link<UITextMesh>("Log");

    Link<Transform> guestlonin = new Link<Transform>("Btn/GuestLogIn");
    Link<Transform> kakaologin = new Link<Transform>("Btn/KakaoLogin");
    Link<Transform> omglogin = new Link<Transform>("Btn/OMGLogIn");
    Link<Transform> createaccount = new Link<Transform>("Btn/CreateAccount");
    Link<Transform> loginidbtn = new Link<Transform>("Btn/LogInId");
    public GameObject createAccountDlg;
    public GameObject NickNameDlg;
    public GameObject LogInIdDlg;

    public GameObject connetlogTxt;

    /// <summary>
    /// Filled from the account/guest response. loginview strips versionchkclient and compares it
    /// with versionchkserver, showing the guest button only when they match and guestbtnveiw is 1.
    /// </summary>
    public int guestbtnveiw;
    public string versionchkserver;
    public string versionchkclient;

    string pictureurl;
    string nickname;

    /// <summary>
    /// Set once by mainview; after that, both mainview and loginview return at once.
    /// </summary>
    bool isMainview;

    /// <summary>
    /// Because it returns IEnumerator, Unity runs Start as a coroutine.
    /// </summary>
    IEnumerator Start()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            AndroidJavaClass clsActivity = new AndroidJavaClass("com.lorlevia.mimingchina.MainActivity");
            clsActivity.CallStatic("init9YouLogin");
        }
        Show(createaccount, false);
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            // CHINA skips the account/guest request, so guestbtnveiw and versionchkserver keep
            // whatever values they already had.
            StartCoroutine(GuestCheck());
        }
        else
        {
        // GuestCheck starts only after the server answers. On error only a message box appears,
        // and no buttons or auto-login follow.
        Network.instance.Request<ViewGuestResponse>(null, new Req("account/guest"),
        res =>
        {
            guestbtnveiw = res.guestok;
            versionchkserver = res.versionchk.ToString();
            StartCoroutine(GuestCheck());
        },
        err =>
        {
            MsgBox.ShowOk("error guestcheck");
        }
    );
        }
        yield return null;
    }

    /// <summary>
    /// Decides between showing buttons and logging in automatically, using PlayerPrefs flags that
    /// earlier logins saved.
    /// </summary>
    IEnumerator GuestCheck()
    {
        PlayerInfo = GameManager.instance;
        Device dev = Device.instance;

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA ||
            PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            int loggedinomg = PlayerPrefs.GetInt("omgloggedin", 0);
            int loggedingeust = PlayerPrefs.GetInt("guestloggedin", 0);
            string loginid = PlayerPrefs.GetString("LogInId");

            // With the Chinese language, a LogInId saved by an earlier ID login triggers LogInIdOk
            // at once; without one, only the ID button is shown.
            if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
            {
                Show(guestlonin, false);
                Show(createaccount, false);
                Show(loginidbtn, false);
                Show(kakaologin, false);
                Show(omglogin, false);
                if (loginid == string.Empty || loginid == null)
                {
                    Show(guestlonin, false);
                    Show(loginidbtn, true);
                    Show(createaccount, false);
                    Show(kakaologin, false);
                    Show(omglogin, false);
                }
                else if (loginid != string.Empty || loginid != null)
                {
                    LogInIdOk();
                }
            }
            else if (LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
            {
                Show(guestlonin, false);
                Show(createaccount, false);
                Show(loginidbtn, false);
                Show(kakaologin, false);
                Show(omglogin, true);
                if (loggedinomg != 0)
                {
                    createAccountDlg.SetActive(false);

                    Show(guestlonin, false);
                    Show(kakaologin, false);
                    Show(omglogin, false);
                    Show(createaccount, false);
                    Show(loginidbtn, false);
                    yield return new WaitForSeconds(3.0f);
                    OMGLogIn_Pressed();
                }
                else if (loggedingeust != 0)
                {
                    createAccountDlg.SetActive(false);
                    Show(createaccount, false);
                    Show(loginidbtn, false);
                    Show(guestlonin, false);
                    Show(kakaologin, false);
                    Show(omglogin, false);

                    GuestLogIn_Pressed();
                }
            }
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            int kakaologgedin = PlayerPrefs.GetInt("kakaologgedin", 0);
            int loggedingeust = PlayerPrefs.GetInt("guestloggedin", 0);
            // A saved guest flag bypasses Kakao entirely: it hides the buttons, pauses 3 seconds
            // and repeats the guest login.
            if (loggedingeust != 0)
            {
                createAccountDlg.SetActive(false);

                showLoginBtns(false, false, false);
                yield return new WaitForSeconds(3.0f);

                GuestLogIn_Pressed();
            }
            else
            {
                // Kakao is initialised once per GameManager. On later visits to this screen, the
                // login view appears only after logout or signout; otherwise nothing changes here.
                if (!GameManager.instance.isKakaoInit)
                {
                    GameManager.instance.isKakaoInit = true;
                    KakaoNativeExtension.Instance.Init(onInitComplete, onTokens);
                }
                else
                {
                    if (GameManager.instance.isLogout)
                    {
                        loginview();
                    }
                    else if (GameManager.instance.isSignout)
                    {
                        loginview();
                    }
                }
            }
        }
    }

    void Update()
    {
    }

    void FacebookLogIn_Pressed()
    {
        LoadingGUI.StartLoad("LogIn");
    }

    void OMGLogIn_Pressed()
    {
        // The callbacks are set on Device before the native call, so the result string reaches
        // OnLogInComplete or OnLogInFailed.
        Device.instance.onOMGCompleteEvent = OnLogInComplete;
        Device.instance.onOMGErrorEvent = OnLogInFailed;

        AndroidJavaClass clsActivity = new AndroidJavaClass("com.lorlevia.miming.MainActivity");
        clsActivity.CallStatic("loginOMG");
    }

    void KakaoLogin_Pressed()
    {
        // The flag is saved before the login result is known.
        PlayerPrefs.SetInt("kakaologgedin", 1);
        PlayerPrefs.Save();

        KakaoResponseHandler.Instance.loginComplete = onKakaoLoginComplete;
        // The same two handlers are registered on KakaoResponseHandler and passed to Login, so
        // either path reaches them.
        KakaoResponseHandler.Instance.loginError = onLoginError;

        KakaoNativeExtension.Instance.Login(onKakaoLoginComplete, onLoginError);
    }
    void GuestLogIn_Pressed()
    {
        // Saving guestloggedin makes GuestCheck repeat the guest login automatically on later
        // starts.
        PlayerPrefs.SetInt("guestloggedin", 1);
        PlayerPrefs.Save();

        // Builds the same record a native login returns. "id;;GUEST;;nickname;;" splits into 4
        // fields, the last one empty. The token "GUEST" keeps LogIn from setting omgloggedin.
        string guestdata = SystemInfo.deviceUniqueIdentifier + ";;GUEST" + ";;" + "nickname" + ";;";
        OnLogInComplete(guestdata);
    }
    void LogInId_Pressed()
    {
        Device.instance.Call9YouLogin();
    }

    public void LogInIdOk(bool autologin = true)
    {
        // Splitting on ";;" gives [device id, "china", "nickname", ""]; the count check fails only
        // if the device identifier itself contains ";;". Only fields 1 and 3 are used: the user
        // index comes from the saved LogInId, and the nickname comes from GameManager.NineuName.
        string userData = SystemInfo.deviceUniqueIdentifier + ";;" + "china" + ";;" + "nickname" + ";;";

        string[] fields = userData.Split(new string[] { ";;" }, System.StringSplitOptions.None);
        if (fields.Length != 4)
        {
            Logger.Log("OnLogInComplete Error : " + userData);
            return;
        }

        string ChinaUserIdx = PlayerPrefs.GetString("LogInId");
        string accessToken = fields[1];
        string nickname = GameManager.instance.NineuName;
        string profileUrl = fields[3];

        GameManager.instance.ChinaUserIdx = ChinaUserIdx;
        GameManager.instance.OMGAccessToken = accessToken;
        GameManager.instance.OMGNickname = nickname;
        GameManager.instance.OMGProfileImg = profileUrl;

        // 바로 로비로 이동하는 경우 3.8f를 0.0f로 처리한다.
        float delaytime = 0.0f;
        // autologin defaults to true, which is the path GuestCheck takes.
        if (autologin)
        {
            delaytime = 3.8f;
        }
        StartCoroutine(LogIn(delaytime));
    }
    void CreateAccount_Pressed()
    {
        Device.instance.Call9YouLogin();
    }

    void OnLogInComplete(string res)
    {
        // Expects exactly four ";;"-separated fields: user index, access token, nickname and
        // profile URL. Both "u;;t;;n;;p" and the guest form with a trailing ";;" give four; any
        // other count is logged and dropped.
        string[] fields = res.Split(new string[] { ";;" }, System.StringSplitOptions.None);
        if (fields.Length != 4)
        {
            Logger.Log("OnLogInComplete Error : field count " + fields.Length);
            return;
        }

        string userIdx = fields[0];
        string accessToken = fields[1];
        string nickname = fields[2];
        string profileUrl = fields[3];


        GameManager.instance.OMGUserIdx = userIdx;
        GameManager.instance.OMGAccessToken = accessToken;
        GameManager.instance.OMGNickname = nickname;
        GameManager.instance.OMGProfileImg = profileUrl;

        // The OMG and guest routes both continue into the shared login after 2.5 seconds.
        StartCoroutine(LogIn(2.5f));
    }

    void OnLogInFailed(string res)
    {
        // A failed OMG login only hides the connection text and leaves the buttons as they were.
        connetlogTxt.SetActive(false);
    }

    void SetState(string str)
    {
        Get(log).text = str;
        Get(log).Commit();
    }

    public void LogInGo()
    {
        StartCoroutine(LogIn(0.0f));
    }

    IEnumerator LogIn(float delaytime = 2.5f)
    {
        // Callers pass a delay of 0, 2.5 or 3.8 seconds before the server login starts.
        yield return new WaitForSeconds(delaytime);


        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
        {
            // Remembers a non-guest login, so the next GuestCheck under the Korean language signs
            // in with OMG automatically.
            if (GameManager.instance.OMGAccessToken != "GUEST")
            {
                PlayerPrefs.SetInt("omgloggedin", 1);
                PlayerPrefs.Save();
            }
            yield return null;
        }

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            KakaoADCheck.loadKakaoCheckData();
        }
        SetState("Connecting to server");
        // The first delegate loads MainMenu through the Loading scene. The second asks DALNOTIA
        // and CHINA users for a nickname in a modal dialog; on other platforms it calls
        // RequestCreateAccount, which passes an empty string to GameManager.CreateAccount.
        GameManager.instance.LogIn(
            delegate ()
            {
                LoadingGUI.StartLoad("MainMenu");
            },
            delegate ()
            {
                if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
                {
                    Dialog.DoModal(NickNameDlg);
                }
                else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
                {
                    Dialog.DoModal(NickNameDlg);
                }
                else
                {
                    RequestCreateAccount();
                }
            }
        );
    }


    void RequestCreateAccount()
    {
        GameManager.instance.CreateAccount(string.Empty, delegate ()
        {
            LoadingGUI.StartLoad("MainMenu");

			// These still run after StartLoad returns, because the scene switch waits until the
			// end of the frame; SaveData then stores them.
			GameManager.instance.weekranktemp = 1;
			GameManager.instance.isViewDateSave = true;
			GameManager.instance.SaveData();
        });
    }


    /// <summary>
    /// Touches only the guest, Kakao and OMG buttons; the create-account and ID buttons keep their
    /// state.
    /// </summary>
    void showLoginBtns(bool isKakao, bool isOmg, bool isGuest)
    {
        this.Show(guestlonin, isGuest);
        this.Show(kakaologin, isKakao);
        this.Show(omglogin, isOmg);
    }

    void loginview()
    {
        if (isMainview)
        {
            return;
        }

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA ||
            PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            showLoginBtns(false, true, false);
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            // Removing the dots turns a bundle version such as 1.2.3 into "123", the form compared
            // with the server's versionchk.
            versionchkclient = CurrentBundleVersion.version;
            versionchkclient = versionchkclient.Replace(".", string.Empty);
            if (guestbtnveiw == 1 && versionchkserver == versionchkclient)
            {
                showLoginBtns(true, false, true);
            }
            else
            {
                showLoginBtns(true, false, false);
            }
        }

        // The create-account dialog is shown on every platform except CHINA.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            createAccountDlg.SetActive(false);
        }
        else
        {
            createAccountDlg.SetActive(true);
        }
    }

    void mainview()
    {
        if (isMainview)
        {
            return;
        }

        // Set before the native call, so repeated authorization or token callbacks start only one
        // local-user lookup and one login.
        isMainview = true;

        showLoginBtns(false, false, false);

        createAccountDlg.SetActive(false);

        KakaoNativeExtension.Instance.LocalUser(onLocalUserComplete, onLocalUserError);
    }

    void onKakaoLoginComplete()
    {
        showLoginBtns(false, false, false);

        mainview();
    }

    void onLoginError(string status, string message)
    {
    }

    void onAuthorized(bool _authorized)
    {
        if (_authorized)
        {
            mainview();
        }
        else
        {
            loginview();
        }
    }

    /// <summary>
    /// When Init completes, it asks whether the user is already authorized; onAuthorized then shows
    /// either the main view or the login buttons.
    /// </summary>
    void onInitComplete()
    {
        KakaoNativeExtension.Instance.Authorized(onAuthorized);
    }

    void onTokens(string accessToken, string refreshToken)
    {
        KakaoNativeExtension.Instance.updateTokenCache(accessToken, refreshToken);

        // A valid token cache skips the login buttons; otherwise this callback leaves the screen
        // to onAuthorized.
        if (KakaoNativeExtension.Instance.hasValidTokenCache())
        {
            mainview();
        }
        else
        {
        }
    }

    void onLocalUserComplete()
    {
        string nickName = KakaoLocalUser.Instance.nickName;
        string hashedTalkUserId = KakaoLocalUser.Instance.hashedTalkUserId;
        string userId = KakaoLocalUser.Instance.userId;

        GameManager.instance.KakaoUserIdx = userId;

        string profileImageUrl = KakaoLocalUser.Instance.profileImageUrl;
        string countryIso = KakaoLocalUser.Instance.countryIso;
        bool messageBlocked = KakaoLocalUser.Instance.messageBlocked;
        bool verified = KakaoLocalUser.Instance.verified;

        GameManager.instance.kakaoNickname = nickName;
        GameManager.instance.kakaoHashedTalkUserId = hashedTalkUserId;
        GameManager.instance.kakaoUserId = userId;

        GameManager.instance.kakaoProfileUrl = profileImageUrl;
        GameManager.instance.kakaoCountryIso = countryIso;
        GameManager.instance.kakaoMessageBlocked = messageBlocked;

        int loggedingeust = PlayerPrefs.GetInt("guestloggedin", 0);

        // The user counts as not a KakaoTalk user when the hashed talk ID is empty or a guest
        // login was saved.
        if (KakaoLocalUser.Instance.hashedTalkUserId == string.Empty || loggedingeust != 0)
        {
            GameManager.instance.kakaotalkuser = false;
        }
        else
        {
            GameManager.instance.kakaotalkuser = true;
        }

        // Ends the Kakao route in the shared LogIn coroutine with a 2.5-second delay.
        StartCoroutine(LogIn(2.5f));
    }
    void onLocalUserError(string status, string message)
    {
    }
}
