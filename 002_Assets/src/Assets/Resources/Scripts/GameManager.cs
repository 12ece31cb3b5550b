/*
 * Holds one player's session-wide client state: account info, pets, ranking and friend lists,
 * challenges, messages, item selections and local settings, all reached through the singleton
 * instance. Login and account-creation responses fill this state through InitInfo, and
 * NotifyMyInfoChanged then pushes the change to registered components. Later updates from game
 * results, message polling or a changing life count go through that same notify path. Settings and
 * help flags are int fields exposed as bool properties, and each setter writes every saved value
 * back to PlayerPrefs through SaveData; LoadData, run from Start, reads them back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DalleRix;

/// <summary>
/// Reached through the static instance that SingletonWithCreate supplies; static helpers such as
/// GetUserID also read through it.
/// </summary>
public class GameManager : SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>
{
    public enum GameMode { StoryMode, TimeAttack, SurvivalMode };
    public GameMode gamemode = GameMode.SurvivalMode;

   
    /// <summary>
    /// The player's pets as received at login. PetInfo and SelectedPet look pets up in this list,
    /// and UpdatePetInfo merges server updates into it.
    /// </summary>
    [NonSerialized]
    public List<PetInfo> pets = new List<PetInfo>();

    /// <summary>
    /// Five lists, each addressed by casting a ListType value to int; the named properties below
    /// are views of single slots. UpdateUserInfo, InitFriends and LogOut loop over the whole array,
    /// so any list added here takes part in those updates too.
    /// </summary>
    public List<UserInfo_Simple>[] rankings = { new List<UserInfo_Simple>(), new List<UserInfo_Simple>(), new List<UserInfo_Simple>(), new List<UserInfo_Simple>(), new List<UserInfo_Simple>() };
    /// <summary>
    /// Each setter here replaces the list object in its slot, so code that kept a reference to the
    /// old list keeps seeing the old contents.
    /// </summary>
    public List<UserInfo_Simple> ranking_oh
    {
        get
        {
            return rankings[(int)ListType.oh];
        }
        set
        {
            rankings[(int)ListType.oh] = value;
        }
    }
    public List<UserInfo_Simple> ranking_coupon
    {
        get
        {
            return rankings[(int)ListType.coupon];
        }
        set
        {
            rankings[(int)ListType.coupon] = value;
        }
    }
    public List<UserInfo_Simple> ranking_friends
    {
        get
        {
            return rankings[(int)ListType.friend];
        }
        set
        {
            rankings[(int)ListType.friend] = value;
        }
    }
    public List<UserInfo_Simple> ranking_total
    {
        get
        {
            return rankings[(int)ListType.total];
        }
        set
        {
            rankings[(int)ListType.total] = value;
        }
    }
    public List<UserInfo_Simple> recommend_friends
    {
        get
        {
            return rankings[(int)ListType.recommend];
        }
        set
        {
            rankings[(int)ListType.recommend] = value;
        }
    }
    

    public int myweekrank = -1;


    /// <summary>
    /// Caches the last time a life message was sent to each user, keyed by user id, as an OLE
    /// Automation day count. It is filled lazily from PlayerPrefs keys of the form
    /// lastsenddate_&lt;id&gt; and kept in step by SetSendLifeMessage.
    /// </summary>
    private Dictionary<long,float> sendableTimes = new Dictionary<long, float>();

    /// <summary>
    /// Stored as 1 for on and 0 for off. The bool properties treat only 1 as on, so any other
    /// stored number reads as off.
    /// </summary>
    public int bgm = 1;
    public int sound = 1;
    public int notification = 1;
    public int vibration = 1;

    /// <summary>
    /// The help flags follow the same 1/0 rule. The first three are saved under keys ending in 3,
    /// and LoadData and SaveData must use matching keys or a saved value is lost.
    /// </summary>
    public int help = 1;
    public int helpPetHome = 1;
    public int helpLobby = 1;
    public int firstHelp_Game = 1;
    public int firstHelp_PetHome = 1;
    public int firstHelp_Lobby = 1;

    public Dictionary<string, string> nameTableByPhone = new Dictionary<string, string>();

    /// <summary>
    /// The first four flags are set from login response integers by the *Settings methods near the
    /// end of the class, where only 1 means true.
    /// </summary>
    public bool WeChatOpenSetting;
    public bool CouponOptionPageSetting;
    public bool CouponOptionSetting;
    public bool PhoneOptionSetting;
    public bool hasPeriodItem_05;

    public int gametype;
    public long challangeruserid;
    public long accepteruserid;
    public int challangerscore;
    public int accepterscore;
    public int firstchallange;

    public Int32 kakaoinvitecount;

    /// <summary>
    /// Placeholder account used before login. InitInfo replaces the whole object with the server's
    /// copy, and UpdateUserInfo replaces it again when a record with the same userid arrives.
    /// </summary>
    public UserInfo myInfo = new UserInfo()
    {
        userid = 1,
        pictureurl = string.Empty,
        nickname = "Guest",
        level = 1,
        exp = 0,
        life = 5,
        coin = 0,
        cash = 0,
        stage = 0,
        score = 0,
        totalscore = 0,
        allowmsg = true,
        invitecount = 0,
    };

    public List<GoldRanking> goldRankings = new List<GoldRanking>();
    public List<MessageInfo> messages = new List<MessageInfo>();

    /// <summary>
    /// Raw challenge list from login. processingChallangeList derives the two collections below
    /// from it, so this list must be assigned first.
    /// </summary>
    public List<ChallangeInfo> challangeLists = new List<ChallangeInfo>();
    /// <summary>
    /// Keyed by the opponent's user id, so each opponent maps to exactly one challenge.
    /// </summary>
    public Dictionary<long, ChallangeInfo> findChallangeLists = new Dictionary<long, ChallangeInfo>();
    /// <summary>
    /// Challenges whose result this player still has to acknowledge, as worked out in
    /// processingChallangeList.
    /// </summary>
    public List<ChallangeInfo> challangeLists_resultcheck = new List<ChallangeInfo>();

    public List<FamilySimpleInfo> familyList = new List<FamilySimpleInfo>();

    public int reportok;

    public bool isLogout = false;
    public bool isSignout = false;

    /// <summary>
    /// Last life count seen by Update; a difference triggers a save and a change notification.
    /// </summary>
    public int lastLife;
    public int LifeRespawnDelay = 15;
    /// <summary>
    /// The AudioSource currently playing background music. PlayBGM tracks it so it can stop it
    /// later, and Bgm uses it to change the volume.
    /// </summary>
    private AudioSource bgmAudioSrc;
    [NonSerialized]
    public bool gameover = false;

    private readonly string MyInfoChangedEvent = "OnMyInfoChanged";
    /// <summary>
    /// Components to tell about player info changes. NotifyMyInfoChanged prunes entries whose
    /// objects have been destroyed.
    /// </summary>
    private List<Component> myInfoChangedSubscribers = new List<Component>();
    public float timeAttackDuration;
    public int adminAlertC;
    public int petitemuseok;
    public int reveiwpopup;
    public string LogInId;
    public string NineuName;

    public int guestbtnveiw;

    public string setkakaosms;


    /// <summary>
    /// GetRemainingCoin reads these eleven flags together; it skips coin prices only when every one
    /// of them is 1.
    /// </summary>
    public int eventitemokC;

    public int eventitem_01_okC;
    public int eventitem_02_okC;
    public int eventitem_03_okC;
    public int eventitem_04_okC;
    public int eventitem_05_okC;
    public int eventitem_06_okC;
    public int eventitem_07_okC;
    public int eventitem_08_okC;
    public int eventitem_09_okC;
    public int eventitem_10_okC;



    /// <summary>
    /// Pet id of the chosen pet, not its pet number. It is saved as a string because PlayerPrefs
    /// has no setter for long values.
    /// </summary>
    [NonSerialized]
    public long selectedPet;
    /// <summary>
    /// Bit masks with one bit per FuncItemType value. selectedItems is saved under selectedItems2,
    /// while usingItems lives only in memory.
    /// </summary>
    [NonSerialized]
    public int selectedItems;
    [NonSerialized]
    public int usingItems;
    public int stage;



    //부모 주차 최종점수
    public int weekranktemp;


    public int lastusepetNum;
    public List<BoardListItem> Notices { get; set; }
    public List<string> WebViews { get; set; }

    //설문조사
    public string viewdate;
    /// <summary>
    /// When true, every SaveData call stamps viewdate with the current UTC day.
    /// </summary>
    public bool isViewDateSave;
    public int storySuccess;
    public DailyMissionInfo dailymissionInfo;

    public bool system_maintenance;
    public bool launchoptionChecked;
    public AcceptSendInfo acceptsendinfo = new AcceptSendInfo();

    public string servermsg;
    public int couponserver;
    public bool levelup;
    public int namserver;

    public int hscore;
    public int maxstage;
    /// <summary>
    /// Consumed once by EndScoreServer, which clears it before refreshing the game over dialog.
    /// </summary>
    public bool processnewscore;


    /// <summary>
    /// Set when the friend or recommendation lists have been filled; LogOut resets only
    /// friendListInited.
    /// </summary>
    public bool friendListInited;
    public bool recommendfriendsListInited;


    public FamilyInfo familyInfo;

    /// <summary>
    /// Backing field shared by OMGUserIdx, ChinaUserIdx and KakaoUserIdx, so setting any one of
    /// them changes all three.
    /// </summary>
    private string useridx;
    /// <summary>
    /// Falls back to the device's unique identifier whenever no id has been set or an empty one was
    /// stored.
    /// </summary>
    public string OMGUserIdx
    {
        get
        {
            if (string.IsNullOrEmpty(useridx))
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                return useridx;
            }
        }
        set
        {
            useridx = value;
        }
    }
    public string OMGAccessToken { get; set; }
    public string OMGNickname { get; set; }
    public string OMGProfileImg { get; set; }
    public string ChinaUserIdx
    {
        get
        {
            if (string.IsNullOrEmpty(useridx))
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                return useridx;
            }
        }
        set
        {
            useridx = value;
        }
    }


    #region Kakao
    public string KakaoUserIdx
    {
        get
        {
            if (string.IsNullOrEmpty(useridx))
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                return useridx;
            }
        }
        set
        {
            useridx = value;
        }
    }

    public bool isKakaoInit;
    public bool kakaotalkuser = false;
    public string kakaoNickname { get; set; }
    public string kakaoHashedTalkUserId { get; set; }
    public string kakaoUserId { get; set; }
    public string kakaoProfileUrl { get; set; }
    public string kakaoCountryIso { get; set; }
    public bool kakaoMessageBlocked { get; set; }

    /// <summary>
    /// Clears the Kakao profile fields. LogOut calls it only on the KAKAO platform, and the shared
    /// useridx is left as it is.
    /// </summary>
    public void ResetKakaoInfo()
    {
        kakaoNickname = string.Empty;
        kakaoHashedTalkUserId = string.Empty;
        kakaoUserId = string.Empty;
        kakaoProfileUrl = string.Empty;
        kakaoCountryIso = string.Empty;
        kakaoMessageBlocked = false;
        kakaotalkuser = false;
    }
    #endregion

    public PetHome myPetHomeInfo;


    /// <summary>
    /// The pet whose petnum matches myInfo.pet, or null when the list has no such pet.
    /// </summary>
    public PetInfo PetInfo
    {
        get
        {
            return pets.Find(p => p.petnum == myInfo.pet);
        }
    }

    /// <summary>
    /// Matches on petid, unlike PetInfo, which matches on petnum; returns null when no pet has the
    /// selected id.
    /// </summary>
    public PetInfo SelectedPet
    {
        get
        {
            return pets.Find(p => p.petid == selectedPet);
        }
    }

    /// <summary>
    /// Builds a key from the selected pet's number followed directly by its model size; for
    /// example, petnum 3 and modelSize 2 give "32". With no selected pet it returns "-1".
    /// </summary>
    public string processpethighscore
    {
        get
        {
            PetInfo pet = SelectedPet;
            if (pet == null)
            {
                return "-1";
            }
            return string.Format("{0}{1}", pet.petnum, pet.modelSize);
        }
    }

    public string processpethighscore1fail
    {
        get
        {
            return processpethighscore;
        }
    }


    /// <summary>
    /// Saved settings are loaded when the component starts, so anything read before Start still
    /// sees the field defaults.
    /// </summary>
    void Start()
    {
        LoadData();
    }


    /// <summary>
    /// Rebuilds the opponent lookup and the pending-result list from challangeLists. Both
    /// collections are cleared first, so each call reflects only the current list, and the order of
    /// challangeLists decides the order of the pending list.
    /// </summary>
    public void processingChallangeList()
    {
        findChallangeLists.Clear();
        challangeLists_resultcheck.Clear();

        foreach (ChallangeInfo cla in challangeLists)
        {
            if (this.myInfo.userid == cla.challangeruserid)
            { //결과가 날라온다.
                // Dictionary.Add throws ArgumentException if two challenges involve the same
                // opponent. A challenge in which this player is neither side gets no lookup entry
                // but is still checked below.
                findChallangeLists.Add(cla.accepteruserid, cla);
            }
            else if (this.myInfo.userid == cla.accepteruserid)
            { //나에게 온거
                findChallangeLists.Add(cla.challangeruserid, cla);
            }


            // Each view flag holds two digits that are tested separately: the tens digit and the
            // units digit. For example, 10 gives A = 1 and B = 0, and 11 gives A = 1 and B = 1.
            int challangerviewok_A = cla.challangerviewok/10;
            int challangerviewok_B = cla.challangerviewok%10;

            int accepterviewok_A = cla.accpterreviewok/10;
            int accepterviewok_B = cla.accpterreviewok%10;

            // When both tens digits are 1, the challenge is pending only for a side whose own
            // units digit is still 0. For example, challenger 10 and accepter 11 leave it pending
            // for the challenger alone.
            if (challangerviewok_A == 1 && accepterviewok_A == 1)
            { 
                //값이 finish이다. 도전자와 수락자가 결과를 보고 눌렀을때 뜬다
                if (this.myInfo.userid == cla.challangeruserid && challangerviewok_B == 0)
                {
                    challangeLists_resultcheck.Add(cla);
                }
                else if (this.myInfo.userid == cla.accepteruserid && accepterviewok_B == 0)
                {
                    challangeLists_resultcheck.Add(cla);
                }
            }
            else if (challangerviewok_A == 1 && accepterviewok_A == 0 && accepterviewok_B == 1)
            {
                // 도전자가 결과보고 눌른 상황에서 돌가하는경우. 도전자는 결과를 봣고 수락자는 포기를 한상황
                // 이거는 도전자가 결과보고 체크하면 끝나는 상황. 도전자에게 만 보여주면 된다.


                if ( this.myInfo.userid == cla.challangeruserid && challangerviewok_B == 0)
                {
                    challangeLists_resultcheck.Add(cla);
                }

            }

        }
    }

    /// <summary>
    /// Returns the challenge against the given opponent, or null if there is none. The lookup is
    /// only filled after processingChallangeList has run.
    /// </summary>
    public ChallangeInfo findChallangeInfo(long userid)
    {
        if(findChallangeLists.ContainsKey(userid))
            return findChallangeLists[userid];

        return null;         
    }

   
    /// <summary>
    /// Deletes every PlayerPrefs key, including ones SaveData never writes such as notice dates and
    /// send stamps. It then reloads, so the fields fall back to their defaults.
    /// </summary>
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        LoadData();
    }

    /// <summary>
    /// Each default here matches the field's initial value, so a fresh install behaves as if every
    /// toggle and help flag were on.
    /// </summary>
    public void LoadData()
    {
        storySuccess = PlayerPrefs.GetInt("storySuccess", 1);
        bgm = PlayerPrefs.GetInt("bgm", 1);
        sound = PlayerPrefs.GetInt("sound", 1);
        notification = PlayerPrefs.GetInt("notification", 1);
        vibration = PlayerPrefs.GetInt("vibration", 1);

        help = PlayerPrefs.GetInt("help3", 1);
        helpLobby = PlayerPrefs.GetInt("helpLobby3", 1);
        helpPetHome = PlayerPrefs.GetInt("helpPetHome3", 1);

        firstHelp_Game = PlayerPrefs.GetInt("firstHelp_Game", 1);
        firstHelp_PetHome = PlayerPrefs.GetInt("firstHelp_PetHome", 1);
        firstHelp_Lobby = PlayerPrefs.GetInt("firstHelp_Lobby", 1);

        // long.Parse throws FormatException if the stored text is not a number. SaveData always
        // writes selectedPet.ToString(), which parses back.
        selectedPet = long.Parse( PlayerPrefs.GetString("selectedPet", "0"));
        selectedItems = PlayerPrefs.GetInt("selectedItems2", 0);
        // Applies the sound setting to the global listener volume at once. Background music is
        // unaffected because PlayBGM sets ignoreListenerVolume on its source.
        AudioListener.volume = (Sound ? 1 : 0);
        // With no default given, GetString returns an empty string when the key is missing.
        viewdate = PlayerPrefs.GetString("viewdate");

        reveiwpopup = PlayerPrefs.GetInt("reveiwpopup");

        LogInId = PlayerPrefs.GetString("LogInId");
    }

    /// <summary>
    /// Writes every persisted setting at once, and every bool property setter calls it, so toggling
    /// one option rewrites them all. It does not call PlayerPrefs.Save, so the values reach disk on
    /// Unity's next flush.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("bgm", bgm);
        PlayerPrefs.SetInt("sound", sound);
        PlayerPrefs.SetInt("notification", notification);
        PlayerPrefs.SetInt("vibration", vibration);

        PlayerPrefs.SetInt("help3", help);
        PlayerPrefs.SetInt("helpLobby3", helpLobby);
        PlayerPrefs.SetInt("helpPetHome3", helpPetHome);

        PlayerPrefs.SetInt("firstHelp_Game", firstHelp_Game);
        PlayerPrefs.SetInt("firstHelp_PetHome", firstHelp_PetHome);
        PlayerPrefs.SetInt("firstHelp_Lobby", firstHelp_Lobby);

        PlayerPrefs.SetString("selectedPet", selectedPet.ToString());
        PlayerPrefs.SetInt("selectedItems2", selectedItems);
        PlayerPrefs.SetInt("lastusepetNum", lastusepetNum);

        // The date is formatted in UTC as yyyy-MM-dd and stored only when isViewDateSave is set;
        // otherwise the previous viewdate stays.
        string viewday = DateTime.UtcNow.ToString("yyyy-MM-dd");

        if (isViewDateSave == true) {
            PlayerPrefs.SetString("viewdate", viewday);
        }
   
        PlayerPrefs.SetInt("reveiwpopup", reveiwpopup);
        PlayerPrefs.SetString("LogInId", LogInId);
    }

    /// <summary>
    /// storySuccess is written only here, not in SaveData, so a change to the field needs this call
    /// to persist.
    /// </summary>
    public void SetStorymodeSuccess() {
        PlayerPrefs.SetInt("storySuccess", storySuccess);
    }


    public void SetMoney(int money)
    {
        PlayerPrefs.SetInt("money", money);
    }

    /// <summary>
    /// Switches background music to the given source. The previous source is stopped first. The new
    /// one ignores the global listener volume, so the Sound toggle cannot mute it, and its own
    /// volume follows the Bgm toggle instead.
    /// </summary>
    public void PlayBGM(AudioSource audioSrc)
    {
        if (bgmAudioSrc != null)
        {
            StopBGM(bgmAudioSrc);
        }

        bgmAudioSrc = audioSrc;
        bgmAudioSrc.ignoreListenerVolume = true;
        bgmAudioSrc.volume = (Bgm ? 1 : 0);
        bgmAudioSrc.Play();
    }

    /// <summary>
    /// Clears the tracked source whichever source is passed, then stops the one that was passed.
    /// </summary>
    public void StopBGM(AudioSource audioSrc)
    {
        bgmAudioSrc = null;
        audioSrc.Stop();
    }

    /// <summary>
    /// Sets an option by name. The listed names map to bool properties, with Help_Game mapping to
    /// Help. Any other name is looked up by reflection as a public property of this class, so
    /// FirstHelp_Game and the like go through the default branch, and unknown names are ignored.
    /// </summary>
    public void SetOption(string optionName, bool val)
    {
        switch (optionName)
        {
            case "Help_Game":
                Help = val;
                break;
            case "HelpLobby":
                HelpLobby = val;
                break;
            case "HelpPetHome":
                HelpPetHome = val;
                break;
            case "Bgm":
                Bgm = val;
                break;
            case "Sound":
                Sound = val;
                break;
            case "Notification":
                // Besides saving locally, sends the new push setting to the server with the device
                // token stored on myInfo. The result and any error are ignored, so a failed
                // request leaves the server with the old value.
                Notification = val;
                Request(null,
                        new ScriptBase.Req( "account/setpush",
                        new object[] {
                        "devicetoken", myInfo.devicetoken,
                        "notification", GameManager.instance.Notification
                        }), 
                        res => { }
                        ,(Err)=>{}
                        );
                break;
            case "Vibration":
                Vibration = val;
                break;
            default:
                // PropertyInfo.SetValue throws if the named property is not a bool or has no
                // setter.
                var p = GetType().GetProperty(optionName);
                if (p == null)
                {
                    return;
                }
                p.SetValue(this, val, null);
                break;
        }
    }

    /// <summary>
    /// Mirrors SetOption. Unknown names read as false, and a named property that is not a bool
    /// makes the cast throw InvalidCastException.
    /// </summary>
    public bool GetOption(string optionName)
    {
        switch (optionName)
        {
            case "Help_Game":
                return Help;
            case "HelpLobby":
                return HelpLobby;
            case "HelpPetHome":
                return HelpPetHome;
            case "Bgm":
                return Bgm;
            case "Sound":
                return Sound;
            case "Notification":
                return Notification;
            case "Vibration":
                return Vibration;
            default:
                var p = GetType().GetProperty(optionName);
                if (p == null)
                {
                    return false;
                }
                return (bool)p.GetValue(this, null);
        }
    }

    /// <summary>
    /// Besides storing the flag, changes the volume of the music source that is playing now, so the
    /// toggle takes effect without a restart.
    /// </summary>
    public bool Bgm
    {
        get { return bgm == 1; }
        set
        {
            bgm = value ? 1 : 0;
            if (bgmAudioSrc != null)
            {
                bgmAudioSrc.volume = (value ? 1 : 0);
            }
            SaveData();
        }
    }

    /// <summary>
    /// Sets the global listener volume, which mutes effects but not the music source PlayBGM marked
    /// to ignore it.
    /// </summary>
    public bool Sound
    {
        get { return sound == 1; }
        set
        {
            sound = value ? 1 : 0;
            AudioListener.volume = (value ? 1 : 0);
            SaveData();
        }
    }

    public bool Notification
    {
        get { return notification == 1; }
        set
        {
            notification = value ? 1 : 0;
            SaveData();
        }
    }

    public bool Vibration
    {
        get { return vibration == 1; }
        set
        {
            vibration = value ? 1 : 0;
            SaveData();
        }
    }

    /// <summary>
    /// The help and first-help properties share the same 1/0 storage and save on every set.
    /// </summary>
    public bool Help
    {
        get
        {
            return help == 1;
        }
        set
        {
            help = value ? 1 : 0;
            SaveData();
        }
    }

    public bool HelpLobby
    {
        get
        {
            return helpLobby == 1;
        }
        set
        {
            helpLobby = value ? 1 : 0;
            SaveData();
        }
    }
    public bool HelpPetHome
    {
        get
        {
            return helpPetHome == 1;
        }
        set
        {
            helpPetHome = value ? 1 : 0;
            SaveData();
        }
    }

    public bool FirstHelp_Game
    {
        get
        {
            return firstHelp_Game == 1;
        }
        set
        {
            firstHelp_Game = value ? 1 : 0;
            SaveData();
        }
    }

    public bool FirstHelp_PetHome
    {
        get
        {
            return firstHelp_PetHome == 1;
        }
        set
        {
            firstHelp_PetHome = value ? 1 : 0;
            SaveData();
        }
    }

    public bool FirstHelp_Lobby
    {
        get
        {
            return firstHelp_Lobby == 1;
        }
        set
        {
            firstHelp_Lobby = value ? 1 : 0;
            SaveData();
        }
    }

    /// <summary>
    /// Replaces every entry in all five ranking lists whose userid matches with the given object,
    /// then replaces myInfo if it is the same user. The notification fires even when nothing
    /// matched.
    /// </summary>
    public void UpdateUserInfo(UserInfo user)
    {
        foreach (var r in rankings)
        {
            for (int i = 0; i < r.Count; ++i)
            {
                UserInfo_Simple user_s = r[i];
                if (user_s.userid == user.userid)
                {
                    r[i] = user;
                }
            }
        }

        if (myInfo.userid == user.userid)
        {
            myInfo = user;
            
        }
        NotifyMyInfoChanged();
    }

    /// <summary>
    /// After updating, calls OnMyInfoChanged directly on the first MainMenuGUI and the first
    /// ListDlg found in the scene, if any, on top of the subscribers NotifyMyInfoChanged already
    /// reached.
    /// </summary>
    internal void ApplyResult(GameResultResponse gameResultResponse)
    {
            UpdateUserInfo(gameResultResponse.myInfo);
            MainMenuGUI menuGUI = FindObjectOfType(typeof(MainMenuGUI)) as MainMenuGUI;
            if (menuGUI != null)
            {
                menuGUI.OnMyInfoChanged();
            }

            ListDlg ranking = FindObjectOfType(typeof(ListDlg)) as ListDlg;
            if (ranking != null)
            {
                ranking.OnMyInfoChanged();
            }
    }

    /// <summary>
    /// True when the current coins cover the pet's use price, and equal counts as enough: 200 coins
    /// against a price of 200 gives true.
    /// </summary>
    public bool IsUsablePet(int petNum)
    {
        int cost = PetDB.GetPetData(petNum).UsePrice;
        if (myInfo.coin >= cost)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Adds a component at most once. Components that do not implement IMyInfoChangeSubscriber are
    /// skipped without notice, so the list holds only subscribers.
    /// </summary>
    public void SubscribeMyInfoChanged(Component obj)
    {
        if (!myInfoChangedSubscribers.Exists(c => c == obj))
        {
            var myInfoSubscriber = obj as IMyInfoChangeSubscriber;
            if (myInfoSubscriber == null)
            {
                return;
            }
            myInfoChangedSubscribers.Add(obj);
        }
    }

    public void NotifyMyInfoChanged()
    {
        // 가비지만 남아있을 수 있으므로 리스트 거꾸로 돌면서 가비지 제거하고 함수 각각 호출.
        for (int i = myInfoChangedSubscribers.Count - 1; i >= 0; --i)
        {
            // The null test uses Unity's overloaded equality, which also reports destroyed
            // components as null. Walking from the end keeps RemoveAt from shifting entries not
            // yet visited.
            Component subscriber = myInfoChangedSubscribers[i];
            if (subscriber == null)
            {
                myInfoChangedSubscribers.RemoveAt(i);
                continue;
            }
            // Exceptions from one subscriber are caught, so the remaining subscribers are still
            // called.
            try
            {
                var myInfoSubscriber = subscriber as IMyInfoChangeSubscriber;
                if (myInfoSubscriber != null)
                {
                    myInfoSubscriber.OnMyInfoChanged();
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Polls the life count every frame. Only a change saves settings and notifies subscribers, so
    /// any change GetLife reports reaches the UI without an explicit event.
    /// </summary>
    internal void Update()
    {
        if (lastLife != myInfo.GetLife())
        {
            lastLife = myInfo.GetLife();
            SaveData();
            NotifyMyInfoChanged();
        }
    }


    internal String GetPassword(long id)
    {
        return string.Empty;
    }


    /// <summary>
    /// Linear search of the friend list by user id; returns null when there is no match.
    /// </summary>
    public UserInfo_Simple FindFriend(long id)
    {
        foreach (var user in rankings[(int)ListType.friend])
        {
            if (user.userid == id)
                return user;
        }
        return null;
    }

    /// <summary>
    /// Returns the first friend with the given kakaoid, or null. GetFriendbykakaId below performs
    /// the same search through ranking_friends.
    /// </summary>
    internal UserInfo_Simple FindAllowMsgbykakaoid(string kakaoid)
    {
        foreach (var user in rankings[(int)ListType.friend])
        {
            if (user.kakaoid == kakaoid)
                return user;
        }
        return null;
    }


    public void AddPeople(UserInfo userInfo)
    {
    }
    public void AddNotInGamePeople(UserInfo userInfo)
    {
    }



    /// <summary>
    /// Always records the latest score, and raises totalscore only when the new score is higher:
    /// totalscore 900 with newscore 700 keeps 900.
    /// </summary>
    internal void UpdateHighScore(int newscore)
    {
        myInfo.score = newscore;
        if (newscore > myInfo.totalscore)
        {
            myInfo.totalscore = newscore;
        }
    }

    /// <summary>
    /// The refresh runs at most once each time processnewscore is raised.
    /// </summary>
    public void EndScoreServer()
    {
        if (processnewscore)
        {
            processnewscore = false;
            Board.instance.gameOverDlg.GetComponent<GameOver>().Refresh();
        }
    }

    public static long GetUserID()
    {
        return instance.myInfo.userid;
    }


    /// <summary>
    /// Counts friends with a strictly higher score, skipping the given user, so the result is a
    /// zero-based rank and ties do not push a player down. For example, friend scores 500, 300 and
    /// 300 with a score of 300 give rank 1.
    /// </summary>
    internal int GetRank(int score,long userid)
    {
        int rank = 0;
        foreach (var user in ranking_friends)
        {
            if (user.score > score && user.userid != userid)
            {
                ++rank;
            }
        }
        return rank;
    }

    public UserInfo_Simple GetFriendbykakaId(string kakaoid)
    {
        foreach (var user in ranking_friends)
        {
            if (user.kakaoid == kakaoid)
                return user;
        }
        return null;   
    }


    /// <summary>
    /// Sorts the stored list in place, highest first, by the score GetScore reports for that list
    /// type. It returns the same list object, so every holder of the list sees the new order.
    /// </summary>
    public List<UserInfo_Simple> GetSortedPeople(ListType listtype)
    {
        List<UserInfo_Simple> targetList = rankings[(int)listtype];

        targetList.Sort((l, r) => { return r.GetScore(listtype).CompareTo(l.GetScore(listtype)); });
        return targetList;
    }

   

    public bool hasPeopleByType(ListType listtype, long peopleID)
    {
        List<UserInfo_Simple> targetList = rankings[(int)listtype];

        foreach (UserInfo_Simple user in targetList)
        {
            if (user.userid == peopleID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sorts first, then indexes, so rank 0 is the highest score. A rank equal to Count or larger
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    internal UserInfo_Simple GetPeopleByRank(ListType listtype, int rank)
    {
        List<UserInfo_Simple> targetList = GetSortedPeople(listtype);
        return targetList[rank];
    }


    /// <summary>
    /// Any message counts as unread; the list holds whatever login or msgcheker last received.
    /// </summary>
    public bool HasUnreadMessage()
    {
        return messages != null && messages.Count > 0;
    }


    /// <summary>
    /// Returns the seconds since the last life message to this user, reading and caching the
    /// PlayerPrefs stamp on first use. A missing key gives 0, the OLE Automation base, so the
    /// result is very large.
    /// </summary>
    public float GetSendableTimeInSeconds(long id)
    {
        float dateStamp;
        if (!sendableTimes.TryGetValue(id, out dateStamp))
        {
            dateStamp = PlayerPrefs.GetFloat("lastsenddate_" + id, 0);
            sendableTimes.Add(id, dateStamp);
        }
        DateTime date = DateTime.FromOADate(dateStamp);
        TimeSpan timeSpan = DateTime.UtcNow - date;
        return (float)timeSpan.TotalSeconds;
    }

    /// <summary>
    /// Uses the same lookup as GetSendableTimeInSeconds and allows sending once two hours or more
    /// have passed. A send 119 minutes ago is refused, one 120 minutes ago is allowed, and users
    /// never sent to are always allowed.
    /// </summary>
    public bool IsSendable(long id)
    {
        float dateStamp;
        if (!sendableTimes.TryGetValue(id, out dateStamp))
        {
            dateStamp = PlayerPrefs.GetFloat("lastsenddate_" + id, 0);
            sendableTimes.Add(id, dateStamp);
        }
        DateTime date = DateTime.FromOADate(dateStamp);
        TimeSpan timeSpan = DateTime.UtcNow - date;
        return timeSpan.TotalHours >= 2;
    }

    /// <summary>
    /// Stores the current time as an OLE Automation date. The float keeps only about seven
    /// significant digits of the day count, so the saved time is coarser than the double it came
    /// from. The cache is updated too, so later checks need not read PlayerPrefs.
    /// </summary>
    public void SetSendLifeMessage(long id)
    {
        double dateStamp = DateTime.UtcNow.ToOADate();
        PlayerPrefs.SetFloat("lastsenddate_" + id, (float)dateStamp);
        sendableTimes[id] = (float)dateStamp;
    }

    public void InitFriends(RecommendFriendAddResponse res)
    {
        InitFriends(res.friendList);
    }
    public void InitFriends(FriendList res)
    {
        InitFriends(res.friendList);
    }

    /// <summary>
    /// Replaces the friend list with the given users and drops any later entry whose userid was
    /// already added; a null list just empties it. Afterwards the player's own record is added to
    /// every ranking list that lacks it, including the recommendation list.
    /// </summary>
    public void InitFriends(List<UserInfo_Simple> friendList)
    {
        friendListInited = true;
        if (friendList == null)
        {
            rankings[(int)ListType.friend].Clear();
        }
        else
        {
            rankings[(int)ListType.friend].Clear();
            foreach (UserInfo_Simple f in friendList)
            {
                var list = rankings[(int)ListType.friend];
                if (!list.Exists(r => r.userid == f.userid))
                {
                    list.Add(f);
                }
            }
        }

        foreach (var list in rankings)
        {
            if (!list.Exists(r => r.userid == myInfo.userid))
            {
                list.Add(myInfo);
            }
        }
    }

    /// <summary>
    /// Same pattern as InitFriends for the total ranking, but no init flag is set.
    /// </summary>
    public void InitTotalRankings(FriendList res)
    {
        if (res.rankingList == null)
        {
            rankings[(int)ListType.total].Clear();
        }
        else
        {
            rankings[(int)ListType.total].Clear();
            foreach (UserInfo_Simple f in res.rankingList)
            {
                var list = rankings[(int)ListType.total];
                if (!list.Exists(r => r.userid == f.userid))
                {
                    list.Add(f);
                }
            }
        }
        foreach (var list in rankings)
        {
            if (!list.Exists(r => r.userid == myInfo.userid))
            {
                list.Add(myInfo);
            }
        }
    }

    /// <summary>
    /// Unlike the other initialisers, this does not add the player's own record afterwards.
    /// </summary>
    public void InitRecommendFriends(RecommendFriendResponse res)
    {
        recommendfriendsListInited = true;
        if (res.recommendfriendsList == null)
        {
            rankings[(int)ListType.recommend].Clear();
        }
        else
        {
            rankings[(int)ListType.recommend].Clear();
            foreach (UserInfo_Simple f in res.recommendfriendsList)
            {
                var list = rankings[(int)ListType.recommend];
                if (!list.Exists(r => r.userid == f.userid))
                {
                    list.Add(f);
                }
            }
        }
    }

    /// <summary>
    /// Loads a login or account-creation response. myInfo and pets are replaced, and a null pet
    /// list becomes an empty one. The player is added to each ranking list that lacks them,
    /// notices, web views, messages and family data are copied, and mission info goes through
    /// UpdateMissionInfo. Callers notify subscribers afterwards.
    /// </summary>
    public void InitInfo(LogInResponse res)
    {
        instance.myInfo = res.myInfo;
        hscore = 0;

        instance.pets = res.petList == null ? new List<PetInfo>() : res.petList;
        foreach (var list in rankings)
        {
            if (!list.Exists(r => r.userid == myInfo.userid))
            {
                list.Add(myInfo);
            }
        }
        Notices = res.notices;
        WebViews = res.webviews;
        // This may be null; HasUnreadMessage, HasAdminMsg and HasMissionMsg test for that.
        messages = res.messageList;

        kakaoinvitecount = res.myInfo.invitecount;

        familyInfo = res.familyInfo;
        familyList = res.familyList;

        UpdateMissionInfo(res.dailymissioninfo);

        // PetHomeList must not be null because Count is read directly. Only the first pet home is
        // kept, and analysisData is run on it.
        if (res.PetHomeList.Count != 0)
        {
            myPetHomeInfo = res.PetHomeList[0];
            myPetHomeInfo.analysisData();     
        }    
    }

    /// <summary>
    /// Copies the fields into a new object. A null argument leaves the previous mission info in
    /// place.
    /// </summary>
    public void UpdateMissionInfo(DailyMissionInfo info)
    {
        if (info == null)
            return;

        dailymissionInfo = new DailyMissionInfo()
        {
            nDailyMissionID = info.nDailyMissionID,
            datetime = info.datetime,
            nDailyPoint = info.nDailyPoint,
            nDailyPlayCount = info.nDailyPlayCount,
            nDailyPlayWithPetCount = info.nDailyPlayWithPetCount,
            nDailyStageCount = info.nDailyStageCount,
            nDailyCoin = info.nDailyCoin
        };        
    }

    /// <summary>
    /// A session id of 0 means logged out, and LogOut sets it back to 0.
    /// </summary>
    public bool isLoggedIn
    {
        get
        {
            return myInfo.sessionid != 0;
        }
    }


    /// <summary>
    /// Uses the device's unique identifier as the access token, then follows the normal login path.
    /// </summary>
    internal void LogInGuest(Action onLoggedIn, Action onUserInfoNotExist)
    {        
        GameManager.instance.OMGAccessToken = SystemInfo.deviceUniqueIdentifier; 
        LogIn(onLoggedIn, onUserInfoNotExist);
    }

    /// <summary>
    /// Asks the server whether the guest option should show and stores the answer in guestbtnveiw.
    /// Errors are ignored, which leaves the previous value.
    /// </summary>
    internal void ViewGuestbyServer()
    {
        SingletonWithCreate<Network, SingletonCreatorDontDestroy<Network>>.instance.Request<ViewGuestResponse>(null,
          new ScriptBase.Req( "account/guest", new object[] { }),
          (ViewGuestResponse res) =>
          {
              guestbtnveiw = res.guestok;  
          }, (Err) =>
          {
          });   
    }


    /// <summary>
    /// Does nothing, and calls neither callback, when a session already exists. Otherwise it sends
    /// one login request whose profile image and token depend on the platform.
    /// </summary>
    internal void LogIn(Action onLoggedIn, Action onUserInfoNotExist)
    {
        if (!isLoggedIn)
        {
            // DALNOTIA and CHINA builds send the OMG profile image and access token; every other
            // platform takes the branch below.
            if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
            {

                // The platform name comes from Application.platform, except in the Windows editor,
                // where it is replaced by dev.
                string platform = Application.platform.ToString();
                if (Application.platform == RuntimePlatform.WindowsEditor)
                    platform = "dev";

                SingletonWithCreate<Network, SingletonCreatorDontDestroy<Network>>.instance.Request<LogInResponse>(null,
                    new ScriptBase.Req("account/login",
                    new object[] { "version", CurrentBundleVersion.version, "pictureurl",  GameManager.instance.OMGProfileImg, "accesstoken", GameManager.instance.OMGAccessToken, "platform", platform }),
                    (LogInResponse res) =>
                    {
                        // Order matters here: InitInfo sets myInfo before subscribers are told,
                        // and challangeLists must be assigned before processingChallangeList reads
                        // it.
                        instance.InitInfo(res);
                        instance.NotifyMyInfoChanged();
                        instance.challangeLists = res.challangeList;
                        instance.processingChallangeList();

                        // Feature flags arrive from the server as ints and are applied only on
                        // this branch.
                        instance.PhoneOptionSettings(res.viewphoneok);
                        instance.CouponOptionSettings(res.couponok);
                        instance.CouponOptionPageSettings(res.couponpageok);
                        instance.WechatOpenSettings(res.wechatopen);

                        instance.reportok = res.reportok;

                        if (onLoggedIn != null)
                        {
                            onLoggedIn();
                           
                        }
                    },
                    (Err) =>
                    {
                        // Errors are told apart by exact response text. An unknown user hands
                        // control to the caller so an account can be created; every other error
                        // ends in a dialog that quits the app.
                        if (Err.res == "ERROR USERINFONOTFOUND")
                        {
                            if (onUserInfoNotExist != null)
                            {
                                onUserInfoNotExist();
                            }
                        }
                        else if (Err.res == "ERROR VERSIONERROR")
                        {
                            // Either choice quits; the yes button first opens the store page for
                            // the current platform.
                            MsgBox.ShowYesNo("@versionerror",
                                () =>
                                {
                                    if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
                                    {
                                        Application.OpenURL("market://details?id=com.lorlevia.miming");
                                    }
                                    else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
                                    {
                                        Application.OpenURL(Device.instance.appUrl);
                                    }
                                    Application.Quit();
                                },
                                () =>
                                {
                                    Application.Quit();
                                }
                            );
                        }
                        else if (Err.res == "ERROR BLOCKUSER")
                        {
                            MsgBox.ShowOk("@blockuser",
                                            () =>
                                            {
                                                Application.Quit();
                                            }
                            );
                        }

                        else
                        {
                            MsgBox.ShowOk("@failedtoconnecttoserver",
                            () =>
                            {
                                Application.Quit();
                            }, null, "badgard");
                        }
                    }
                    );
            }
            else
            {
                string platform = Application.platform.ToString();
                if (Application.platform == RuntimePlatform.WindowsEditor)
                    platform = "dev";
                // Sends the Kakao profile URL and handles errors as in the branch above, except
                // that the version dialog always opens one fixed store page and no feature flags
                // are applied.
                SingletonWithCreate<Network, SingletonCreatorDontDestroy<Network>>.instance.Request<LogInResponse>(null,
                    new ScriptBase.Req("account/login",
                    new object[] { "version", CurrentBundleVersion.version, "pictureurl", GameManager.instance.kakaoProfileUrl, "accesstoken", "accesstoken", "platform", platform }),
                    (LogInResponse res) =>
                    {
                        instance.InitInfo(res);
                        instance.NotifyMyInfoChanged();
                        instance.challangeLists = res.challangeList;
                        instance.processingChallangeList();

                        instance.reportok = res.reportok;

                        if (onLoggedIn != null)
                        {
                            onLoggedIn();
                        }
                    },
                    (Err) =>
                    {
                        if (Err.res == "ERROR USERINFONOTFOUND")
                        {
                            if (onUserInfoNotExist != null)
                            {
                                onUserInfoNotExist();
                            }
                        }
                        else if (Err.res == "ERROR VERSIONERROR")
                        {
                            MsgBox.ShowYesNo("@versionerror",
                                () =>
                                {
                                        Application.OpenURL("market://details?id=com.lorlevia.mimingkakao");
                                    Application.Quit();
                                },
                                () =>
                                {
                                    Application.Quit();
                                }
                            );
                        }
                        else if (Err.res == "ERROR BLOCKUSER")
                        {
                            MsgBox.ShowOk("@blockuser",
                                            () =>
                                            {
                                                Application.Quit();
                                            }
                            );
                        }

                        else
                        {
                            MsgBox.ShowOk("@failedtoconnecttoserver",
                            () =>
                            {
                                Application.Quit();
                            }, null, "badgard");
                        }
                    }
                    );
            }


        }
    }

    /// <summary>
    /// Creates an account from an id and password, sends the device's phone number with it, and
    /// loads the new account through InitInfo. Errors are ignored.
    /// </summary>
    public void CreateAccountChinaMobile(string nickname, string id, string pass, Action onComplete)
    {
        string phone = Device.instance.GetPhoneNumber();

        Request<LogInResponse>(null,
              new ScriptBase.Req("account/createcwhithidpass",
              new object[] { "nickname", nickname, "id", id, "pass", pass, "phone", phone, "pictureurl", string.Empty, "kakaoid", string.Empty }),
              (LogInResponse res1) =>
              {
                  instance.InitInfo(res1);
                  instance.NotifyMyInfoChanged();

                  // createaccountdevicetoken is reached only inside this check, so a caller that
                  // passes null skips push registration.
                  if (onComplete != null)
                  {
                      onComplete();
                      createaccountdevicetoken();
                  }
              },
              (Err) =>
              {
              }
            );
    }

    /// <summary>
    /// Creates an account and loads it like a login. DALNOTIA and CHINA builds send the given
    /// nickname and the OMG profile image. Other platforms ignore the nickname argument and send
    /// the Kakao nickname, profile URL and user id instead.
    /// </summary>
    public void CreateAccount(string nickname, Action onComplete)
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            string phone = Device.instance.GetPhoneNumber();

            Request<LogInResponse>(null,
                new ScriptBase.Req("account/create",
                new object[] { "nickname", nickname, "phone", phone, "pictureurl", OMGProfileImg, "kakaoid", string.Empty }),
                (LogInResponse res1) =>
                {
                    instance.InitInfo(res1);
                    instance.NotifyMyInfoChanged();

                    if (onComplete != null)
                    {
                        onComplete();
                        createaccountdevicetoken();
                    }
                },
                (Err) =>
                {
                }
                );
        }
        else
        {
            string phone = Device.instance.GetPhoneNumber();

            Request<LogInResponse>(null,
               new ScriptBase.Req("account/create",
               new object[] { "nickname", kakaoNickname, "phone", phone, "pictureurl", kakaoProfileUrl, "kakaoid", kakaoUserId }),
               (LogInResponse res1) =>
               {
                   instance.InitInfo(res1);
                   instance.NotifyMyInfoChanged();

                   if (onComplete != null)
                   {
                       onComplete();
                       createaccountdevicetoken();
                   }
               },
               (Err) =>
               {
               }
               );
        }
    }

    /// <summary>
    /// Registers the device token and the current notification setting with the server. The
    /// server's reply becomes myInfo.devicetoken, which SetOption sends when notifications are
    /// toggled.
    /// </summary>
    private void createaccountdevicetoken()
    {
            Request(null,
                    new ScriptBase.Req("account/setpush",
                    new object[] { 
                        "devicetoken", Device.instance.devicetoken,
                        "notification", GameManager.instance.Notification
                    }),
                    res =>
                    {
                        myInfo.devicetoken = res;
                    }
                    , Err => { }
                    );
    }

    /// <summary>
    /// Copies the changing stats into the existing pet with the same petid; other fields such as
    /// level and petnum keep their old values. An unknown pet is appended, and null is ignored.
    /// </summary>
    internal void UpdatePetInfo(PetInfo petInfo)
    {
        if (petInfo == null)
        {
            return;
        }
        for (int i = 0; i < pets.Count; ++i)
        {
            PetInfo p = pets[i];
            if (p.petid == petInfo.petid)
            {
                p.exp = petInfo.exp;
                p.awake = petInfo.awake;
                p.clean = petInfo.clean;
                p.health = petInfo.health;
                p.joy = petInfo.joy;
                p.setiety = petInfo.setiety;
                p.lastupdatetime = petInfo.lastupdatetime;
                p.sleeping = petInfo.sleeping;
                p.nowpetcolor = petInfo.nowpetcolor;
                return;
            }
        }
        pets.Add(petInfo);
    }

    /// <summary>
    /// Records the entry and mirrors it into the oh ranking list as a simple user record. Nothing
    /// checks for duplicates, so adding the same user twice lists them twice.
    /// </summary>
    internal void AddGoldRanking(GoldRanking rank)
    {
        goldRankings.Add(rank);
        ranking_oh.Add(new UserInfo_Simple()
        {
            userid = rank.useridx,
            nickname = rank.nickname,
            oh = rank.point,
            pictureurl = rank.profileimg
        });
    }

    /// <summary>
    /// Predicts the coins left after paying for the selected pet and every coin-priced item in use.
    /// For example, 1000 coins with a pet price of 200 and two coin items at 100 leave 500. The
    /// result can go below zero; callers compare it themselves.
    /// </summary>
    internal int GetRemainingCoin()
    {
        int remainingCoin = myInfo.coin;
        PetInfo pet = GameManager.instance.SelectedPet;
        if (pet != null)
        {
            PetDB.PetData petData = PetDB.GetPetData(pet.petnum);
            remainingCoin -= petData.UsePrice;
        }
        var funcItems = ItemDB.GetFuncItemDatas();
        foreach (var itemData in funcItems)
        {
            if (IsUsingItem(itemData.FuncItemType) && itemData.PriceType == ItemDB.ePriceType.Coin)
            {
                // Coin prices are skipped only when all eleven event flags equal 1; a flag at any
                // other value charges every item.
                if (GameManager.instance.eventitemokC == 1 && GameManager.instance.eventitem_01_okC == 1 && GameManager.instance.eventitem_02_okC == 1 && GameManager.instance.eventitem_03_okC == 1 && GameManager.instance.eventitem_04_okC == 1 && GameManager.instance.eventitem_05_okC == 1 && GameManager.instance.eventitem_06_okC == 1 && GameManager.instance.eventitem_07_okC == 1 && GameManager.instance.eventitem_08_okC == 1 && GameManager.instance.eventitem_09_okC == 1 && GameManager.instance.eventitem_10_okC == 1)
                {
                    // 무료이벤트활성화된 기간동안에는 코인가격 비용 차감하지 않도록 처리
                }
                else
                {
                    remainingCoin -= itemData.Price;
                }
            }
        }

        return remainingCoin;
    }
    /// <summary>
    /// Predicts the cash left after paying for cash-priced items in use, except while PeriodItem_02
    /// holds an end time that has not yet passed. For example, 50 cash with two items at 10 leaves
    /// 30 without that item and 50 with it.
    /// </summary>
    internal int GetRemainingCash()
    {
        int remainingCash = myInfo.cash;
        var funcItems = ItemDB.GetFuncItemDatas();
        foreach (var itemData in funcItems)
        {
            if (IsUsingItem(itemData.FuncItemType) && itemData.PriceType == ItemDB.ePriceType.Cash)
            {

                bool hasreturnitem = false;
                if (myInfo.PeriodItem_02 != null && myInfo.PeriodItem_02.Length > 0)
                {
                    DateTime today = System.DateTime.UtcNow;
                    // DateTime.Parse throws FormatException on text it cannot read; the parsed
                    // time is compared with the current UTC time.
                    DateTime checkend = System.DateTime.Parse(myInfo.PeriodItem_02);

                    if (checkend >= today)
                    {
                        hasreturnitem = true;
                    }
                }

                if (hasreturnitem == false)
                {
                    remainingCash -= itemData.Price;
                }
            }
        }
        return remainingCash;
    }



    /// <summary>
    /// Each FuncItemType value picks one bit; value 3 tests 1 &lt;&lt; 3 = 8. C# takes int shift
    /// counts modulo 32, so values must stay below 32 to keep their bits distinct.
    /// </summary>
    internal bool IsUsingItem(FuncItemType funcitemtype)
    {
        return ((usingItems & (1 << (int)funcitemtype)) != 0);
    }

    internal bool IsSelectedItem(FuncItemType funcitemtype)
    {
        return ((selectedItems & (1 << (int)funcitemtype)) != 0);
    }
    internal void AddUsingItem(FuncItemType funcitemtype)
    {
        usingItems |= (1 << (int)funcitemtype);
    }
    internal void AddSelectedItem(FuncItemType funcitemtype)
    {
        selectedItems |= (1 << (int)funcitemtype);
    }
    /// <summary>
    /// Clears both masks. Only selectedItems is persisted, and only on the next SaveData.
    /// </summary>
    internal void ClearItem()
    {
        selectedItems = 0;
        usingItems = 0;
    }

    /// <summary>
    /// Ends the session locally by clearing the session id, the friend init flag and all five
    /// ranking lists, plus the Kakao profile data on the KAKAO platform. Pets, messages and the
    /// recommendation flag are kept.
    /// </summary>
    internal void LogOut()
    {
        myInfo.sessionid = 0;
        friendListInited = false;
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            ResetKakaoInfo();
        }
        foreach (var list in rankings)
        {
            list.Clear();
        }
    }

    /// <summary>
    /// Looks for a message from the fixed system sender name; HasMissionMsg below does the same for
    /// mission messages.
    /// </summary>
    public bool HasAdminMsg()
    {
        if (messages != null)
        {
            return messages.Exists(r => r.fromname == "mimingsystem");
        }
        return false;
    }
    public bool HasMissionMsg()
    {
        if (messages != null)
        {
            return messages.Exists(r => r.fromname == "mission");
        }
        return false;
    }

    /// <summary>
    /// Uses the notice text itself as the PlayerPrefs key and compares it with today's local date
    /// in the current culture's short format, so a notice shows again once per local day.
    /// </summary>
    internal bool NeedViewNotice(string notice)
    {
        string currntDate = System.DateTime.Now.ToShortDateString();
        string lastWatchedDate = PlayerPrefs.GetString(notice, string.Empty);

        return lastWatchedDate != currntDate;
    }

    internal void SaveViewNotice(string notice)
    {

        // Saves at once, so the seen state survives even if the app stops before Unity's next
        // flush.
        PlayerPrefs.SetString(notice, System.DateTime.Now.ToShortDateString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Checks the player first, then app friends, then the full friend list, and returns null when
    /// the id is in none of them. GetImageUrlByKakaoid below searches in the same order.
    /// </summary>
    public string GetNicknameByKakaoid(string kakaoid)
    {
        if (kakaoUserId == kakaoid)
        {
            return kakaoNickname;
        }
        foreach (var f in KakaoFriends.Instance.appFriends)
        {
            if (kakaoid == f.userid)
            {
                return f.nickname;
            }
        }
        foreach (var f in KakaoFriends.Instance.friends)
        {
            if (kakaoid == f.userid)
            {
                return f.nickname;
            }
        }

        return null;
    }

    public string GetImageUrlByKakaoid(string kakaoid)
    {
        if (kakaoUserId == kakaoid)
        {
            return kakaoProfileUrl;
        }
        foreach (var f in KakaoFriends.Instance.appFriends)
        {
            if (kakaoid == f.userid)
            {
                return f.profileImageUrl;
            }
        }
        foreach (var f in KakaoFriends.Instance.friends)
        {
            if (kakaoid == f.userid)
            {
                return f.profileImageUrl;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same search order, but an id that is not found counts as blocked. The player's own
    /// status comes from KakaoLocalUser rather than kakaoMessageBlocked.
    /// </summary>
    public bool GetMessageblockbyKakaoblock(string kakaoid)
    {
        if (kakaoUserId == kakaoid)
        {
            return KakaoLocalUser.Instance.messageBlocked;
        }
        foreach (var f in KakaoFriends.Instance.appFriends)
        {
            if (kakaoid == f.userid)
            {
                return f.messageBlocked;
            }
        }
        foreach (var f in KakaoFriends.Instance.friends)
        {
            if (kakaoid == f.userid)
            {
                return f.messageBlocked;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the level of the first pet with the given pet number, or 0 when the player has none.
    /// </summary>
    public int GetPetLevel(int nIndex)
    {
        for (int i = 0; i < pets.Count; ++i)
        {
            PetInfo p = pets[i];
            if (p.petnum == nIndex)
            {
                return p.level;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reloads the message list from the server, replaces messages and notifies subscribers. Errors
    /// are ignored.
    /// </summary>
    public void msgcheker()
    { 
        
        Request<MsgListResponse>(null
        ,
      new ScriptBase.Req("account/msglist"
     , new object[] { }),
      (MsgListResponse res) =>
      {
              instance.messages = res.msgs;
              instance.NotifyMyInfoChanged();
      }, (Err) =>
      {

      });    
    }

    #region 체킹
    /// <summary>
    /// Only 1 enables; 0 and every other value disable. The three methods below follow the same
    /// rule.
    /// </summary>
    public void PhoneOptionSettings(int ok)
    {
        if (ok == 1)
        {
            instance.PhoneOptionSetting = true;
        }
        else
        {
            instance.PhoneOptionSetting = false;
        }
    }

    public void CouponOptionSettings(int ok)
    {
        if (ok == 1)
        {
            instance.CouponOptionSetting = true;
        }
        else
        {
            instance.CouponOptionSetting = false;
        }
    }

    public void CouponOptionPageSettings(int ok)
    {
        if (ok == 1)
        {
            instance.CouponOptionPageSetting = true;
        }
        else
        {
            instance.CouponOptionPageSetting = false;
        }
    }

    public void WechatOpenSettings(int ok)
    {
        if (ok == 1)
        {
            instance.WeChatOpenSetting = true;
        }
        else
        {
            instance.WeChatOpenSetting = false;
        }
    }
    #endregion
}
