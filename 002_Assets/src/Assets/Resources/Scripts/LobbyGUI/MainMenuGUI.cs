/*
 * Drives the lobby scene. Start loads local data and tables, numbers the scene's lobby pets,
 * fetches friends and starts lobby music, then shows a fixed series of popups one at a time, each
 * coroutine waiting until its dialog object goes inactive before the next one runs. Each frame,
 * Update routes to a per-platform handler that keeps that platform's list dialog open whenever no
 * other dialog is up and turns Escape into an exit prompt. Button handlers open dialogs or send
 * server requests whose success callbacks copy results into GameManager.instance. Counters are
 * repainted by OnMyInfoChanged, which Start registers with GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DalleRix;

public class MainMenuGUI : Singleton<MainMenuGUI>, IMyInfoChangeSubscriber {
  /// <summary>
  /// Set by the start handlers and cleared on every exit from DoStartGame (no lives, request
  /// success, request failure), so presses while a start is pending are ignored.
  /// </summary>
  private bool starting;
  public GameObject effstart;
  public AudioSource[] BGM_Lobby;
  public ListDlg listDlg;
  public ListDlg listDlg_ch;
  public ListDlg listDlg_kakao;
  public GameObject optionDlg;
  public GameObject messageDlg;
  public GameObject invitationDlg_ohmygot;
  public GameObject invitationDlg_kakao;
  public GameObject subChrDlg;
  public GameObject shopDlg;
  public GameObject missionDlg;
  public GameObject petDlg;
  public GameObject petboxDlg;
  public GameObject MainMenuDlg;
  public GameObject RealWebViewDlg;
  public GameObject PackageShopDlg;
  public GameObject PhotoSettingDlg;
  public GameObject AchiveDlg;


  public tk2dButton btnStart;
  public GameObject helpLobby;
  public GameObject helpLobby_ch;
  public GameObject helpLobby_kakao;
  public GameObject helpPetHome;
  public GameObject helpPetHome_ch;
  public GameObject adminAlert;
  public GameObject weekRankDlg;
  public int adminAlertCout = 0;
  public GameObject dailyRewardDlg;

  public GameObject noticedlg;
  public GameObject noticecontentdlg;

  public Numbers Lv;
  public tk2dFillUpSprite LevelGauge;
  public Numbers Cash;
  public Numbers Coin;
  public Numbers CashPetHome;
  public Numbers CoinPetHome;
  public Numbers OmgPoint;


  public LifeBar lifeBar;
  public LobbyPet[] lobbyPet;
  public AudioClip[] startSound;
  public AudioClip petNo;
  public AudioClip petOk;


  public WebViewDlg webviewdlg;

  /// <summary>
  /// Consumed once by Update, which starts ClearPetData and resets the flag so the clear runs a
  /// single time per set.
  /// </summary>
  public bool clearPetData;


  /// <summary>
  /// Unity runs this as a coroutine. Each yield return StartCoroutine waits for the named coroutine
  /// to finish, so the popups below appear strictly in this order instead of stacking. The string
  /// names must match the method names exactly.
  /// </summary>
  private IEnumerator Start() {

    GameManager.instance.LoadData();

    ItemTable.LoadIfNeeded();
    DalleRix.PetManager.Init();
    MissionTable.LoadIfNeeded();

    lobbyPet = UnityHelperStatic.GetObjectsInScene<LobbyPet>();

    // Numbers pets in the order GetObjectsInScene returns them, so three pets get 0, 1 and 2.
    int petnum = 0;
    foreach (LobbyPet p in lobbyPet) {
      p.petNum = petnum++;
    }
    if (!GameManager.instance.isLoggedIn) {
      yield return StartCoroutine("loginProcess");
    }
    if (!GameManager.instance.friendListInited) {
      yield return StartCoroutine("friendListProcess");
    }
    // Subscribing before the direct OnMyInfoChanged call means later changes also repaint the
    // counters, and the call itself paints the current values once.
    GameManager.instance.SubscribeMyInfoChanged(this);
    // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
    // Length-1 and BGM_Lobby needs at least one clip.
    int rv = Random.Range(0, BGM_Lobby.Length);
    GameManager.instance.PlayBGM(BGM_Lobby[rv]);
    OnMyInfoChanged();

    if (GameManager.instance.WebViews != null) {
        yield return StartCoroutine("webviewProcess");
    }


    yield return StartCoroutine("weekRankProcess");
    yield return StartCoroutine("dailyRewardProcess");
    yield return StartCoroutine("messageProcess");
    yield return StartCoroutine("messagedlgProcess");
    yield return StartCoroutine("petboxdlgProcess");


    // The help shows when either flag is set. A first-time showing clears both flags so it does
    // not recur by itself, while HelpLobby set alone stays set.
    if ( GameManager.instance.FirstHelp_Lobby || GameManager.instance.HelpLobby )
    {
      if ( GameManager.instance.FirstHelp_Lobby )
      {
        GameManager.instance.FirstHelp_Lobby = false;
        GameManager.instance.HelpLobby = false;
      }
      yield return StartCoroutine ("helpLobbyProcess");
    }

    yield return StartCoroutine("challangeResultProcess");

    //리뷰 평가
    if (LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
    {
      // The prompt appears only when the saved state is 1 and the stored level is 2.
      // OnMyInfoChanged displays that stored level as 3.
      if ( GameManager.instance.reveiwpopup == 1 && GameManager.instance.myInfo.level == 2)
      {
        // Yes opens the store page for the current platform, saves state 2 and reports it to
        // account/review. The argument array is built when Request is called, so the server gets 2
        // even though the field is set to 0 two steps later.
        MsgBox.ShowYesNo("@reviewpopup", () => {
          if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
          {
            Application.OpenURL("market://details?id=com.example.game");
          }
          else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
          {
            Application.OpenURL("market://details?id=com.example.gamechina");
          }
          else
          {
            Application.OpenURL("market://details?id=com.example.gamekakao");
          }
          GameManager.instance.reveiwpopup = 2;
          GameManager.instance.SaveData();
          Request<reviewpopupCheckResponse>(null,
                                            new ScriptBase.Req("account/review",
                                                               new object[] { "reveiwok", GameManager.instance.reveiwpopup,
                                                                              "userid", GameManager.instance.myInfo.userid }),
                                            (reviewpopupCheckResponse res) => {
                                              // A successful review response replaces notices, web
                                              // views and messages wholesale and then notifies
                                              // subscribers, which includes this object.
                                              GameManager.instance.Notices = res.notices;
                                              GameManager.instance.WebViews = res.webviews;
                                              GameManager.instance.messages = res.messageList;

                                              GameManager.instance.NotifyMyInfoChanged();
                                              MsgBox.ShowOk ("@reviewthx", null, "nice", null);
                                            },
                                            (ScriptBase.Err err) => {});
          GameManager.instance.reveiwpopup = 0;
          GameManager.instance.SaveData();
        }, () => {
          // No stores 0, and since the prompt needs state 1 it does not come back.
          GameManager.instance.reveiwpopup = 0;
          GameManager.instance.SaveData();
        }, "Txt_Notice", null);
      }
    }

    //공지사항
    if(GameManager.instance.Notices != null && GameManager.instance.Notices.Count >= 1)
    {
         yield return StartCoroutine("noticeProcess");
    }

    // Static, so a message set before the lobby scene loads survives the load. It is shown once
    // and then cleared.
    if (!string.IsNullOrEmpty (servermsg)) {
      MsgBox.ShowOk (servermsg, null);
      servermsg = null;
    }
  }

  /// <summary>
  /// Waits one frame and does nothing else.
  /// </summary>
  IEnumerator loginProcess() {
    yield return null;
  }

  /// <summary>
  /// Only starts the friend fetch and does not wait for it. The coroutine ends after one frame, so
  /// Start goes on before friends arrive, and the callback later fills the list and repaints.
  /// Phone-based platforms send the device's phone list to account/getfriends. Every other platform
  /// goes through the Kakao extension, whose success handler is onFriendsComplete. Errors are
  /// ignored.
  /// </summary>
  IEnumerator friendListProcess() {

    if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
      Device.instance.GetFriendsPhoneNumber(delegate(string phonelist) {
        Request<FriendList> (null, new ScriptBase.Req ("account/getfriends", new object[] { "phonelist", phonelist }),
                              delegate(FriendList res) {
          GameManager.instance.InitFriends (res);
          OnMyInfoChanged ();
        },
                              delegate(ScriptBase.Err err) {
        });
      });
    } else {
      KakaoNativeExtension.Instance.Friends (
        new KakaoResponseHandler.delegateFriendsComplete (onFriendsComplete),
        new KakaoResponseHandler.delegateFriendsError (onFriendsError)
              );
    }

    yield return null;


  }

  /// <summary>
  /// For each URL that NeedViewNotice approves, opens webviewdlg, loads the URL and waits until the
  /// dialog is closed before moving to the next. Rejected URLs are skipped without showing
  /// anything.
  /// </summary>
  IEnumerator webviewProcess() {

    foreach (string url in GameManager.instance.WebViews ) {
      if(GameManager.instance.NeedViewNotice (url) == false)
        continue;

      webviewdlg.gameObject.SetActive (true);
      webviewdlg.Load (url);

      while(webviewdlg.gameObject.activeSelf ) {
        yield return null;
      }
    }

    // Clearing the list makes the null check in Start skip this step next time, until the server
    // supplies new web views.
    GameManager.instance.WebViews = null;

    yield return null;
  }

  IEnumerator noticeProcess() {
    Dialog.DoModal(noticedlg);
    while (noticedlg.activeSelf) {
      yield return null;
    }
    yield return null;
  }

  /// <summary>
  /// Activates only the variant for the current platform, but waits while any of the three is
  /// active, so all three references must be assigned. On a platform value matching none of them,
  /// the loop ends at once.
  /// </summary>
  IEnumerator helpLobbyProcess() {
    if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO )
    {
      helpLobby_kakao.SetActive (true);
    }
    else if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA )
    {
      helpLobby.SetActive (true);
    }
    else if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
    {
      helpLobby_ch.SetActive (true);
    }

    while(helpLobby.activeInHierarchy || helpLobby_ch.activeInHierarchy || helpLobby_kakao.activeInHierarchy )
    {
      yield return null;
    }

  }

  	//리워드 처리
  	IEnumerator weekRankProcess(){

		// The ranking popup shows only when both the server check and the local temp value are 0.
		// Setting weekrankingCheck to 1 locally stops it from reopening on later lobby entries in
		// this session. The wait loop runs in both cases.
		int weekRankingCheck = GameManager.instance.myInfo.weekrankingCheck;
		if(weekRankingCheck == 0 && GameManager.instance.weekranktemp == 0 ){
			Dialog.DoModal(weekRankDlg);
			GameManager.instance.myInfo.weekrankingCheck = 1;
		}
		while(weekRankDlg.activeInHierarchy) {
			yield return null;
		}
	}

  /// <summary>
  /// adminAlertC acts as a small state: 0 shows the alert for admin or mission messages, and 2
  /// shows it for mission messages only. It is then forced to 1, so neither branch fires again
  /// until other code sets it back to 0 or 2.
  /// </summary>
  IEnumerator messageProcess() {

    if ( GameManager.instance.HasAdminMsg() || GameManager.instance.HasMissionMsg())
    {
      if( GameManager.instance.adminAlertC == 0)
      {
        adminAlert.SetActive (true);
      }
    }

    if ( GameManager.instance.HasMissionMsg() && GameManager.instance.adminAlertC == 2)
    {
      adminAlert.SetActive (true);
    }

    GameManager.instance.adminAlertC = 1;

    while(adminAlert.activeInHierarchy)
    {
      yield return null;
    }
  }

  /// <summary>
  /// Opens nothing. It only holds the sequence while the message dialog is already open.
  /// </summary>
  IEnumerator messagedlgProcess() {
    while(messageDlg.activeInHierarchy)
    {
      yield return null;
    }
  }

  /// <summary>
  /// Opens nothing either. It only waits while the pet box is already open.
  /// </summary>
  IEnumerator petboxdlgProcess() {
    while(petboxDlg.activeInHierarchy)
    {
      yield return null;
    }
  }

  /// <summary>
  /// The zero-padded yyyy-MM-dd format makes string order match date order, so ret is positive only
  /// when the current UTC day is later than viewdate. A null viewdate also compares as positive.
  /// The popup also needs a positive dayCount.
  /// </summary>
  IEnumerator dailyRewardProcess() {

    string szCurDate = System.DateTime.UtcNow.ToString("yyyy-MM-dd");
    int ret = szCurDate.CompareTo(GameManager.instance.viewdate);
    if(GameManager.instance.myInfo.dayCount > 0 && ret > 0){
      Dialog.DoModal(dailyRewardDlg);
      GameManager.instance.isViewDateSave = true;
      GameManager.instance.SaveData();
      // dayCount is passed in and the list rebuilt after DoModal, so the dialog is filled once it
      // is active.
      DailyRewardDlg dailyDlg = dailyRewardDlg.GetComponent<DailyRewardDlg>();
      dailyDlg.dayCount = GameManager.instance.myInfo.dayCount;
      dailyDlg.resetDailyList();

      while(dailyRewardDlg.activeInHierarchy) {
        yield return null;
      }
    }

    yield return null;
  }

  IEnumerator challangeResultProcess() {

    // Shows at most one pending challenge result per call.
    onResultCheck();
    yield return null;
  }

  /// <summary>
  /// Takes the first pending result and removes it before showing it, so it is consumed even when
  /// no object named Dlg or child Challange is found. The opponent shown is the accepter when this
  /// user was the challenger, and the challenger otherwise.
  /// </summary>
  public void onResultCheck() {

    if(GameManager.instance.challangeLists_resultcheck.Count != 0)
    {
      ChallangeInfo temp = GameManager.instance.challangeLists_resultcheck[0];
      GameManager.instance.challangeLists_resultcheck.Remove (temp);

      GameObject callback = GameObject.Find ("Dlg");
      if (null != callback) {
        Transform res = callback.transform.FindChild("Challange");
        if (null != res) {
          res.gameObject.SetActive(true);
          Challange a = res.GetComponent<Challange>();
          UserInfo_Simple tempinfo = null;

          if( GameManager.instance.myInfo.userid == temp.challangeruserid)
          {
          
            tempinfo = GameManager.instance.FindFriend( temp.accepteruserid );
          }
          else
          {
            tempinfo = GameManager.instance.FindFriend( temp.challangeruserid );
          }
          
          a.setChallangeInfo(temp, tempinfo);
        }
      }
    }



  }

  /// <summary>
  /// Builds a fixed LogInResponse (one friend, one message, a level-1 Guest with 5 lives, one pet
  /// with all stats at 50, rank 100) and passes it to GameManager.InitInfo.
  /// </summary>
  void InitTestInfo() {
    GameManager gm = GameManager.instance;
    DalleRix.LogInResponse info = new DalleRix.LogInResponse();

    info.familyInfo = new FamilyInfo();
    info.familyList = new System.Collections.Generic.List<FamilySimpleInfo>();

    info.friendList = new System.Collections.Generic.List<DalleRix.UserInfo_Simple> {
      new DalleRix.UserInfo_Simple {
        allowmsg = true,
        facebookid = string.Empty,
        nickname = "친구1",
        pet = 0,
        petexp = 0,
        phone = "01012345678",
        pictureurl = string.Empty,
        score = 12345,
        userid = 1
      }
    };
    info.messageList = new System.Collections.Generic.List<DalleRix.MessageInfo> {
      new MessageInfo {
        from = 1,
        fromname = "",
        info = 1,
        msgid = 1,
        to = 100,
        type = 1
      }
    };
    info.myInfo = new DalleRix.UserInfo {
      userid = 1,
      pictureurl = string.Empty,
      nickname = "Guest",
      level = 1,
      exp = 0,
      life = 5,
      coin = 0,
      cash = 0,
      pet = 0,
      score = 0,
      totalscore = 0,
      allowmsg = true,
    };
    info.petList = new System.Collections.Generic.List<DalleRix.PetInfo> {
      new DalleRix.PetInfo {
        petid = 1,
        petnum = 0,
        awake = 50,
        clean = 50,
        exp = 50,
        health = 50,
        joy = 50,
        setiety = 50,
        sleeping = false
      }
    };
    info.rank = 100;


    gm.InitInfo(info);
  }

  static public string servermsg;

  /// <summary>
  /// Besides the platform handler, GameManager's own Update is driven from here every frame.
  /// </summary>
  void Update() {
    if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA ) {
      Update_KR ();
    } else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA) {
      Update_CH ();
    } else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO) {
      Update_kakao ();
    }

    SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.Update();

    if (clearPetData) {
      StartCoroutine(ClearPetData());
      clearPetData = false;
    }
  }

  /// <summary>
  /// Escape on the base screen, where the list dialog is active, asks to quit. Anywhere else it
  /// reopens the list dialog.
  /// </summary>
  void Update_CH() {

    if ( Input.GetKeyDown(KeyCode.Escape))
    {
      if (listDlg_ch.gameObject.activeSelf) {
        MsgBox.ShowYesNo("@confirmtoexit", () => {
          Application.Quit();
        });
      }
      else
      {
        Dialog.DoModal(listDlg_ch);
      }
    }

    bool listdlg_active = listDlg.gameObject.activeSelf;
    bool listdlg_ch_active = listDlg_ch.gameObject.activeSelf;
    bool dialogIsNot = !Dialog.IsDialogOn();

      // Reopens the list dialog every frame that it is closed and no other dialog is on, which
      // keeps it as the lobby's default screen.
      if (!listdlg_ch_active && dialogIsNot) {
        Dialog.DoModal(listDlg_ch);
      }
  }

  /// <summary>
  /// Same flow as Update_CH, using listDlg.
  /// </summary>
  void Update_KR() {

    if ( Input.GetKeyDown(KeyCode.Escape))
    {
      if (listDlg.gameObject.activeSelf) {
        MsgBox.ShowYesNo("@confirmtoexit", () => {
          Application.Quit();
        });
      }
      else
      {
        Dialog.DoModal (listDlg);
      }
    }

    bool listdlg_act = listDlg.gameObject.activeSelf;
    bool dialogIsNot = !Dialog.IsDialogOn();

      if (!listdlg_act && dialogIsNot) {
        Dialog.DoModal(listDlg);
    }
  }


  /// <summary>
  /// Same flow as Update_CH, using listDlg_kakao.
  /// </summary>
  void Update_kakao() {

    if ( Input.GetKeyDown(KeyCode.Escape))
    {
      if (listDlg_kakao.gameObject.activeSelf) {
        MsgBox.ShowYesNo("@confirmtoexit", () => {
          Application.Quit();
        });
      }
      else
      {
        Dialog.DoModal (listDlg_kakao);
      }
    }

    bool listDlg_kakao_act = listDlg_kakao.gameObject.activeSelf;
    bool dialogIsNot = !Dialog.IsDialogOn();

      if (!listDlg_kakao_act && dialogIsNot) {
        Dialog.DoModal (listDlg_kakao);
      }
  }

  /// <summary>
  /// Shows the notice, empties the local pet list and resets the selected pet and myInfo.pet to 0
  /// before posting mp/clearpets. It waits for the WWW to finish, but the response is not read.
  /// </summary>
  IEnumerator ClearPetData() {
    MsgBox.ShowOk ("@petdatacleared", null);
    GameManager.instance.pets.Clear ();
    GameManager.instance.selectedPet = 0;
    GameManager.instance.myInfo.pet = 0;
    WWW www = Network.instance.Post("mp/clearpets", new object[] {
      "checksum", 12345
    });

    yield return www;

  }

  void MessageOpen() {
  }

  /// <summary>
  /// Fetches event-item flags and period items from mp/Itemevent, copies them into GameManager,
  /// then opens subChrDlg with zeroed game info. On failure nothing opens. The game itself is
  /// started by the separate start handlers.
  /// </summary>
  void BtnStart_Pressed() {
    
    Sounds.instance.Play("Txt_LetgoTogether");

    Request<ItemeventResponse> (null,
      new ScriptBase.Req ("mp/Itemevent", new object[0]),
      delegate(ItemeventResponse res) {
        GameManager.instance.eventitemokC = res.eventitemok;

        GameManager.instance.eventitem_01_okC = res.eventitem_01_ok;
        GameManager.instance.eventitem_02_okC = res.eventitem_02_ok;
        GameManager.instance.eventitem_03_okC = res.eventitem_03_ok;
        GameManager.instance.eventitem_04_okC = res.eventitem_04_ok;
        GameManager.instance.eventitem_05_okC = res.eventitem_05_ok;
        GameManager.instance.eventitem_06_okC = res.eventitem_06_ok;
        GameManager.instance.eventitem_07_okC = res.eventitem_07_ok;
        GameManager.instance.eventitem_08_okC = res.eventitem_08_ok;
        GameManager.instance.eventitem_09_okC = res.eventitem_09_ok;
        GameManager.instance.eventitem_10_okC = res.eventitem_10_ok;

        GameManager.instance.myInfo.PeriodItem_01 = res.perioditem_01;
        GameManager.instance.myInfo.PeriodItem_02 = res.perioditem_02;
        GameManager.instance.myInfo.PeriodItem_03 = res.perioditem_03;
        GameManager.instance.myInfo.PeriodItem_04 = res.perioditem_04;
        GameManager.instance.myInfo.PeriodItem_05 = res.perioditem_05;

        // Static flag, set before the dialog opens.
        PetDlg.starting = true;
        PetDlg petDlg_sc = subChrDlg.GetComponent<PetDlg>();
        petDlg_sc.setGameInfo(0,0,0,0);
        Dialog.DoModal(subChrDlg);
      },
      (ScriptBase.Err err) => {
      });


    
  }

  void BtnStartPet_Pressed() {
    if (starting) return;

    starting = true;

    StartCoroutine(DoStartGame());
  }

  void BtnStartInven_Pressed() {
    if (starting) return;

    starting = true;

    StartCoroutine(DoStartGame());
  }

  /// <summary>
  /// With fewer than one life, offers the shop at the Fulling category and releases the starting
  /// flag. Otherwise it shows the start effect, plays a random start sound, waits 1.8 seconds, then
  /// requests mp/startgame with the selected pet, items in use and challenge settings.
  /// </summary>
  IEnumerator DoStartGame() {
    if (GameManager.instance.myInfo.GetLife() < 1) {
      MsgBox.ShowYesNo("@nogamepoint", () => {
        shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Fulling;
        Dialog.DoModal(shopDlg);
      }, () => {

      }, "Txt_Notice", "nogamepoint");
      starting = false;
      yield break;
    }

    effstart.SetActive (true);

    // The upper bound is excluded, so every clip in startSound can be picked and the array must
    // not be empty.
    int rnd = UnityEngine.Random.Range(0, startSound.Length );
    audio.clip = startSound[rnd];
    audio.Play();
    yield return new WaitForSeconds(1.8f);
    
    Request<StartGameResponse>(
      null,
      new ScriptBase.Req("mp/startgame", new object[] {
        "petid", GameManager.instance.selectedPet,
        "funcitems", GameManager.instance.usingItems,
        "challageruserid", GameManager.instance.challangeruserid,
        "accceptuserid", GameManager.instance.accepteruserid,
        "gametype", GameManager.instance.gametype,
        "firstchallange", GameManager.instance.firstchallange }),
      delegate (StartGameResponse res) {
        // On success, life, life timer, coin and cash come from the server. The selected pet
        // becomes the returned pet, or 0 when none is returned, before the Game scene loads.
        UserInfo info = GameManager.instance.myInfo;
        info.life = res.life;
        info.lifetime = res.lifetime;
        info.coin = res.coin;
        info.cash = res.cash;
        if (res.petInfo != null) {
          GameManager.instance.UpdatePetInfo(res.petInfo);
          GameManager.instance.selectedPet = res.petInfo.petid;
        } else {
          GameManager.instance.selectedPet = 0;
        }
        starting = false;
        LoadingGUI.StartLoad("Game");
      },
      delegate (ScriptBase.Err err) {
        // On failure the effect is hidden so the lobby returns to its idle look.
        starting = false;
        effstart.SetActive (false);
      });

  }

  /// <summary>
  /// Reopens the platform's list dialog at once, then replaces GameManager.pets with the server's
  /// pet states. A null list becomes an empty list, so later code can iterate it.
  /// </summary>
  public void RefreshPetinfo() {

    if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA ) {
      Dialog.DoModal(listDlg);
    } 
    else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA ) {
      Dialog.DoModal(listDlg_ch);
    }
    else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO ) {
      Dialog.DoModal(listDlg_kakao);
    }

    Request<reqeustRePetstateResponse>(null,
      new ScriptBase.Req("account/reqeustRePetstate", new object[0]),
      delegate(reqeustRePetstateResponse res) {
        GameManager.instance.pets = res.petList == null ? new List<PetInfo>() : res.petList;
      },
      delegate(ScriptBase.Err err) {

      });

  }



  void BtnOption_Pressed() {
    Dialog.DoModal(optionDlg);
  }

  void BtnMessage_Pressed() {
    // msgcheker runs before the dialog opens.
    GameManager.instance.msgcheker();
    Dialog.DoModal(messageDlg);
  }

  void BtnInvitation_Pressed() {

    // Phone-based platforms use one invitation dialog, and every other platform value uses the
    // Kakao one.
    if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
    {
      Dialog.DoModal(invitationDlg_ohmygot);
    }
    else
    {
      Dialog.DoModal(invitationDlg_kakao);
    }
  }

  void BtnMission_Pressed() {
    MissionDlg missionDlg_s = missionDlg.GetComponent<MissionDlg>();
    missionDlg_s.InitList();
    Dialog.DoModal(missionDlg);
  }

  void BtnShop_Pressed() {
    Dialog.DoModal(shopDlg);
  }

  void BtnFamily_Pressed() {
    
    // On CHINA the notice dialog opens without waiting for the noticeref response, which only
    // replaces notices and web views when it arrives. Other platforms open RealWebViewDlg.
    if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
    {
      Request<noticerefResponse> (null,
                                              new ScriptBase.Req ("account/noticeref", new object[0]),
                                              delegate(noticerefResponse res) {
        GameManager.instance.Notices = res.notices;
        GameManager.instance.WebViews = res.webviews;
      },                        delegate(ScriptBase.Err err) {
      });
      Dialog.DoModal(noticedlg);
    }
    else
    {
      Dialog.DoModal(RealWebViewDlg);
    }

  }

  void BtnShopGo_Pressed() {
    Dialog.DoModal(shopDlg);
  }

  void BtnPackage_Pressed() {
    Dialog.DoModal(PackageShopDlg);
  }

  /// <summary>
  /// Without a pet, offers the shop at the Pet category and stops there. Otherwise it opens the pet
  /// dialog and plays the OK sound at the listener volume. The pet-home help follows the same flag
  /// rules as the lobby help.
  /// </summary>
  void BtnPet_Pressed() {
    if (GameManager.instance.PetInfo == null) {
      MsgBox.ShowYesNo("@buypetfirst", () => {
        shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Pet;
        Dialog.DoModal(shopDlg);
      },  () => {

      }, "Txt_OpenPet(PetNo)", null);
      return;
    }
    Dialog.DoModal(petDlg);
    audio.PlayOneShot(petOk, AudioListener.volume);

    if ( GameManager.instance.FirstHelp_PetHome ||  GameManager.instance.HelpPetHome)
    {

      if ( GameManager.instance.FirstHelp_PetHome )
      {
        GameManager.instance.FirstHelp_PetHome = false;
        GameManager.instance.HelpPetHome = false;
      }
      // The help variant is chosen by language, not by platform.
      if ( LocalSettings.localLanguage == LocalSettings.LOCAL.CH )
      {
        Dialog.DoModal(helpPetHome_ch, false);
      }
      else
      {
        Dialog.DoModal(helpPetHome, false);
      }
    }
  }

  void BtnBGMOff_Pressed() {
  }

  void BtnBGMOn_Pressed() {
  }

  void BtnSoundOff_Pressed() {
  }

  void BtnSoundOn_Pressed() {
  }

  /// <summary>
  /// Repaints lifebar, level gauge and counters. The level shows as stored level + 1, so 0 displays
  /// as 1. While subChrDlg is open, cash and coin show GetRemainingCash/GetRemainingCoin instead of
  /// the raw balances. Lobby and pet-home counters always get the same numbers, and the mission
  /// button refreshes even when myInfo is null.
  /// </summary>
  public void OnMyInfoChanged() {
    DalleRix.UserInfo myInfo = GameManager.instance.myInfo;
    if (myInfo != null) {
      var life = myInfo.GetLife();
      lifeBar.Set(life);
      LevelGauge.Rate = myInfo.expRate;
      Lv.SetNumber(myInfo.level + 1);
      int scash = myInfo.cash;
      int scoin = myInfo.coin;

      if (subChrDlg.activeInHierarchy) {
        Cash.SetNumber(GameManager.instance.GetRemainingCash());
        CashPetHome.SetNumber(GameManager.instance.GetRemainingCash());
        Coin.SetNumber(GameManager.instance.GetRemainingCoin());
        CoinPetHome.SetNumber(GameManager.instance.GetRemainingCoin());
      } else {
        Cash.SetNumber(myInfo.cash);
        CashPetHome.SetNumber(myInfo.cash);
        Coin.SetNumber(myInfo.coin);
        CoinPetHome.SetNumber(myInfo.coin);
      }
      OmgPoint.SetNumber(myInfo.coupon);
    }
    refreshMissionBtn();
  }

  /// <summary>
  /// Updates only the first BtnMissionChecker found under this object, if there is one.
  /// </summary>
  public void refreshMissionBtn() {
    if(GetComponentInChildren<BtnMissionChecker>() != null)
    {
      GetComponentInChildren<BtnMissionChecker>().updateMissionChecker();
    }
  }

  public void refreshMissionDlg() {
    MissionDlg missionDlg_s = missionDlg.GetComponent<MissionDlg>();
    missionDlg_s.InitList();
  }

  /// <summary>
  /// Replaces the challenge list from mp/challRefresh and processes it, then refreshes and reopens
  /// the current platform's list dialog. Errors leave everything unchanged.
  /// </summary>
  public void refreshChallList() {
    Request<challRefreshResponse>(
      null,
      new ScriptBase.Req("mp/challRefresh", new object[0]),
      delegate (challRefreshResponse res) {
        GameManager.instance.challangeLists = res.challangeList;
        GameManager.instance.processingChallangeList();
        if ( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA )
        {
          if(listDlg != null)
            listDlg.OnMyInfoChanged();
          Dialog.DoModal(listDlg);
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA )
        {
          if(listDlg_ch != null)
            listDlg_ch.OnMyInfoChanged();
          Dialog.DoModal(listDlg_ch);
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
          if(listDlg_kakao != null)
            listDlg_kakao.OnMyInfoChanged();
          Dialog.DoModal(listDlg_kakao);
        }

      },
      (ScriptBase.Err err) => {
      });
  }


  /// <summary>
  /// Starts the coroutine so the caller returns at once.
  /// </summary>
  internal void RecvPet(List<PetInfo> list) {
    StartCoroutine(DoRecvPet(list));
  }

  /// <summary>
  /// Applies every received pet to GameManager first, leaving myInfo.pet at the last pet's number.
  /// It then shows one PetBox per pet, waiting for each to close. For example, two pets give box A,
  /// an optional overlap message, then box B.
  /// </summary>
  IEnumerator DoRecvPet(List<PetInfo> list) {
    foreach (var pet in list) {
      GameManager.instance.UpdatePetInfo(pet);
      GameManager.instance.myInfo.pet = pet.petnum;
    }
    var petBox = UnityHelperStatic.GetDialog<PetBox>();
    foreach (var pet in list) {
      Dialog.DoModal(petBox.gameObject);
      petBox.GetComponent<PetBox>().SetPet(pet.petnum);
      while (petBox.gameObject.activeSelf) { // wait box to close
        yield return null;
      }
      // An invalid pet gets an overlap message, and the next box waits until the MsgBox closes.
      if (!pet.IsValid()) {
        MsgBox.ShowOk("@petoverlapped", null);
        while (SingletonWithCreate<MsgBox, MsgBoxCreator>.instance.gameObject.activeSelf) { // wait msgbox to close
          yield return null;
        }
      }
    }
  }
  
  void BtnShopCash_Pressed() {
    // Each shop shortcut sets initCategory before opening, so the shop starts on that category.
    shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Cash;
    Dialog.DoModal(shopDlg);
  }
  void BtnShopCoin_Pressed() {
    shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Coin;
    Dialog.DoModal(shopDlg);
  }
  void BtnShopGamePoint_Pressed() {
    shopDlg.GetComponent<ShopDlg>().initCategory = ItemDB.eItemType.Fulling;
    Dialog.DoModal(shopDlg);
  }

  void BtnAchive_Pressed() {
    Dialog.DoModal (AchiveDlg);
  }


  /// <summary>
  /// Joins the user ids of app friends who have not blocked messages with ';'. For ids 11, 22
  /// (blocked) and 33 this gives "11;33", and with no eligible friends an empty string is sent. The
  /// server's friend list then replaces local friends and the counters are repainted.
  /// </summary>
  void onFriendsComplete() {
    int appDataLen = KakaoFriends.Instance.appFriends.Count;
    int totalDataLen = KakaoFriends.Instance.friends.Count;

    KakaoFriends.Friend friend = null;

    StringBuilder friendListBuilder = null;
    for (int i = 0; i < appDataLen; i++) {
      friend = KakaoFriends.Instance.appFriends[i];
      if (friend.messageBlocked)
        continue;

      if (friendListBuilder == null) {
        friendListBuilder = new StringBuilder();				
        friendListBuilder.Append(friend.userid) ;
      }else{
        friendListBuilder.Append(";") ;
        friendListBuilder.Append(friend.userid) ;
      }
    }

    string kakaoIdList = string.Empty;
    if (friendListBuilder != null) {
      kakaoIdList = friendListBuilder.ToString ();
    }

    Request<FriendList> (null,
      new ScriptBase.Req ("/account/getkakaofriends", new object[] { "kakaoidlist", kakaoIdList }),
      delegate(FriendList res) {
      GameManager.instance.InitFriends (res);
      OnMyInfoChanged ();
    },
      delegate(ScriptBase.Err err) {
    });

  }

  /// <summary>
  /// Friend-fetch errors are ignored here, so the friend list stays as it was.
  /// </summary>
  void onFriendsError( string status, string message ) {
  }

  void AddFriendItem(KakaoFriends.Friend friend) {
  }



}
