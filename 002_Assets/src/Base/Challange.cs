/*
 * Shows one challenge between the local user and another user, and lets the local user start,
 * refuse or confirm it. setChallangeInfo must run first. It stores the challenge record and the
 * other user, fills the challenger and accepter photos and scores, and picks one of four button
 * layouts from the record's state. The button handlers read those stored fields and send a request
 * through Request. On success they either open PetDlg as a modal with the two user ids, or replace
 * GameManager's challenge list and refresh the main menu's list dialog for the current platform.
 * GameManager's singleton supplies the local user's info and receives the results.
 */
using System.Security;
using System.Xml.Serialization;
using UnityEngine;
using DalleRix;

public class Challange : ScriptBase
{
    /// <summary>
    /// The other user in the challenge, whichever side the local user is on. Its picture goes in
    /// the slot opposite the local user, and the challenger start handler sends its userid as the
    /// accepter.
    /// </summary>
    public UserInfo_Simple user;

    /// <summary>
    /// Null when no challenge exists yet. The handlers that read it belong to the cancel, accepter
    /// start and confirm buttons, and settingSubBtn shows those buttons only from the non-null
    /// branch of setChallangeInfo.
    /// </summary>
    private ChallangeInfo challangeInfo;

    /// <summary>
    /// Texture-based photo slots, used on every platform except CHINA, where settingSubFace
    /// deactivates them.
    /// </summary>
    public Photo photo_challanger;
    public Photo photo_accepter;

    // 중국
    private Link<tk2dSprite>  photo_challanger_ch = new Link<tk2dSprite>("Challager/Photo_Challager_ch");
    private Link<tk2dSprite>    Photo_Accpter_ch  = new Link<tk2dSprite> ("Accpter/Photo_Accpter_ch");

    /// <summary>
    /// The four buttons that settingSubBtn toggles; each layout type shows at most two of them and
    /// hides the rest.
    /// </summary>
    private Link<Transform>     btnacceptercancle       = new Link<Transform>("BtnAccepterCancle");
    private Link<Transform>     btnacceptergamestart    = new Link<Transform>("BtnAccepterGameStart");
    private Link<Transform>     btnchallgergamestart    = new Link<Transform>("BtnChallgerGameStart");
    private Link<Transform>     btnconfirm              = new Link<Transform>("BtnConfirm");

    /// <summary>
    /// Score labels. settingSubScore writes the challenger score and then the accepter score, so
    /// the labels follow the record's roles, not which side the local user is on.
    /// </summary>
    private Link<UITextMesh>    accpterscore            = new Link<UITextMesh>("Accpter/AccpterScore");
    private Link<UITextMesh>    challagerscore          = new Link<UITextMesh>("Challager/ChallagerScore");

    public GameObject PetDlg;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Stores the record and the other user, then fills faces, scores and buttons. Faces are passed
    /// challenger first, so the local user's picture lands in the challenger slot only when the
    /// local user is the challenger.
    /// </summary>
    public void setChallangeInfo(ChallangeInfo challangeInfo, UserInfo_Simple user)
    {
        this.challangeInfo  = challangeInfo;
        this.user           = user;

        // face_C holds the local user's picture and face_A the other user's. On a platform that
        // matches none of the three branches, both keep their initial value and are passed on
        // unchanged.
        string face_C = string.Empty;
        string face_A = string.Empty;

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
        {
            face_C = SingletonWithCreate<GameManager>.instance.myInfo.pictureurl;
            face_A = user.pictureurl;
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            face_C = SingletonWithCreate<GameManager>.instance.myInfo.pictureurl;
            face_A = user.pictureurl;
        }
        else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            // On KAKAO both pictures come from GetImageUrlByKakaoid by kakao id, not from the
            // stored pictureurl.
            face_C = SingletonWithCreate<GameManager>.instance.GetImageUrlByKakaoid(SingletonWithCreate<GameManager>.instance.myInfo.kakaoid);
            face_A = SingletonWithCreate<GameManager>.instance.GetImageUrlByKakaoid(user.kakaoid);
        }

        // 게임이 없을때
        if (null == this.challangeInfo)
        {
            // Without a record the local user can only issue a challenge: both scores are zero and
            // only the challenger start button shows, whose handler needs user but not
            // challangeInfo.
            settingSubFace(face_C, face_A);

            settingSubScore(0, 0);

            settingSubBtn(1);
        }
        // 게임이 있을때
        else
        {
            // 도전자 계정일때
            if (challangeInfo.challangeruserid == SingletonWithCreate<GameManager>.instance.myInfo.userid)
            {
                settingSubFace(face_C, face_A);

                settingSubScore(this.challangeInfo.challangerscore, this.challangeInfo.accepterscore);

                // On the challenger side, a challangerviewok of 0 shows the start button again.
                // Otherwise an accpterreviewok of 0 hides every button, and any other value shows
                // confirm.
                if (challangeInfo.challangerviewok == 0)
                {
                    settingSubBtn(1);
                }
                else if (challangeInfo.accpterreviewok == 0)
                {
                    settingSubBtn(0);
                }
                else
                {
                    settingSubBtn(3);
                }
            }
            // 수락자 계정일때
            else
            {
                // Here the other user is the challenger, so the faces swap to keep the challenger
                // slot for the challenger.
                settingSubFace(face_A, face_C);

                settingSubScore(this.challangeInfo.challangerscore, this.challangeInfo.accepterscore);

                // accpterreviewok is read as two decimal digits. For example, 10 gives 1 and 0,
                // which shows confirm (type 3). 11 or 1 gives an accepter digit of 1, which hides
                // all buttons (type 0). 0 gives 0 and 0, which shows cancel and accept (type 2). A
                // tens digit other than 1, such as in 20, takes the else branch.
                int challanger = challangeInfo.accpterreviewok / 10;
                int accepter = challangeInfo.accpterreviewok % 10;

                if (challanger == 1)
                {
                    if (accepter == 1)
                    {
                        settingSubBtn(0);
                    }
                    else
                    {
                        settingSubBtn(3);
                    }
                }
                else
                {
                    if (accepter == 1)
                    {
                        settingSubBtn(0);
                    }
                    else
                    {
                        settingSubBtn(2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// On CHINA the pictures are picture numbers drawn as sprites, and the Photo objects are turned
    /// off. Elsewhere the sprites are hidden and each Photo loads its URL through SetTexture.
    /// </summary>
    void settingSubFace(string faceUrl_C, string faceUrl_A)
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            photo_ch_Setting(faceUrl_C, "C");
            photo_ch_Setting(faceUrl_A, "A");

            photo_challanger.gameObject.SetActive(false);
            photo_accepter.gameObject.SetActive(false);
        }
        else
        {
            Show(photo_challanger_ch, false);
            Show(Photo_Accpter_ch, false);

            photo_challanger.SetTexture(faceUrl_C);
            photo_accepter.SetTexture(faceUrl_A);
        }
    }

    /// <summary>
    /// Takes the challenger score first and the accepter score second. setChallangeInfo passes
    /// zeros when no record exists.
    /// </summary>
    void settingSubScore(int score_C, int score_A)
    {
        Get(challagerscore).text = score_C.ToString();
        Get(challagerscore).Commit();
        Get(accpterscore).text = score_A.ToString();
        Get(accpterscore).Commit();
    }

    /// <summary>
    /// A type outside 0 to 3 matches no case and leaves every button's visibility as it was.
    /// </summary>
    void settingSubBtn(int type)
    {
        // type : 0 삭제

        // type : 1 시작하기 버튼 활성화
        // type : 2 취소, 시작버튼 활성화
        // type : 3 확인 버튼 활성화

        switch (type)
        {
            // 삭제
            case 0:
                Show(btnacceptercancle, false);
                Show(btnacceptergamestart, false);
                Show(btnchallgergamestart, false);
                Show(btnconfirm, false);
                break;
            // 시작
            case 1:
                Show(btnacceptercancle, false);
                Show(btnacceptergamestart, false);
                Show(btnchallgergamestart, true);
                Show(btnconfirm, false);
                break;
            // 취소, 수락
            case 2:
                Show(btnacceptercancle, true);
                Show(btnacceptergamestart, true);
                Show(btnchallgergamestart, false);
                Show(btnconfirm, false);
                break;
            // 확인
            case 3:
                Show(btnacceptercancle, false);
                Show(btnacceptergamestart, false);
                Show(btnchallgergamestart, false);
                Show(btnconfirm, true);
                break;
        }
    }

    /// <summary>
    /// Refuses the challenge as the accepter. The two ids and a firstchallange value of 2 are
    /// written into GameManager first, and the request reads them back from there, so they remain
    /// in GameManager after the call. On success the dialog closes, the returned challenge list
    /// replaces GameManager's and is processed, and the platform's list dialog refreshes. The error
    /// callback does nothing, so the dialog stays open.
    /// </summary>
    void BtnAccepterCancle_Pressed()
    {
        UserInfo_Simple myInfo = SingletonWithCreate<GameManager>.instance.myInfo;

        SingletonWithCreate<GameManager>.instance.challangeruserid = challangeInfo.challangeruserid;
        SingletonWithCreate<GameManager>.instance.accepteruserid = myInfo.userid;
        SingletonWithCreate<GameManager>.instance.firstchallange = 2;

        Singleton<Sounds>.instance.Play("Txt_Refuse");

        Request<LogInResponse>(null, new Req("mp/challangeRefuse",
            "challangeruserid", SingletonWithCreate<GameManager>.instance.challangeruserid,
            "accepteruserid", SingletonWithCreate<GameManager>.instance.accepteruserid,
            "firstchallange", SingletonWithCreate<GameManager>.instance.firstchallange), (LogInResponse res) =>
        {
            Dialog.Close(this.gameObject);

            SingletonWithCreate<GameManager>.instance.challangeLists = res.challangeList;
            SingletonWithCreate<GameManager>.instance.processingChallangeList();

            // The main menu is looked up by object name. Only the list dialog for the current
            // platform is refreshed, and a null one is skipped.
            GameObject tempObj = GameObject.Find("MainMenu");
            MainMenuGUI mainGUI = tempObj.GetComponent<MainMenuGUI>();

            if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
            {
                if (null != mainGUI.listDlg)
                {
                    mainGUI.listDlg.OnMyInfoChanged();
                }
            }
            else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
            {
                if (null != mainGUI.listDlg_ch)
                {
                    mainGUI.listDlg_ch.OnMyInfoChanged();
                }
            }
            else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
            {
                if (null != mainGUI.listDlg_kakao)
                {
                    mainGUI.listDlg_kakao.OnMyInfoChanged();
                }
            }
        }, (ScriptBase.Err err) =>
        {
        });
    }

    /// <summary>
    /// Accepts the challenge and starts the game. This dialog is deactivated before the request is
    /// sent, not in its callback. The response's item event flags go into GameManager's C-suffixed
    /// fields and its period items into myInfo. PetDlg then gets the record's challenger id, the
    /// local user's id as accepter and a last argument of 0, and opens modally.
    /// </summary>
    void BtnAccepterGameStart_Pressed()
    {
        Singleton<Sounds>.instance.Play("Txt_Accept");

        this.gameObject.SetActive(false);

        Request<ItemeventResponse>(null, new Req("mp/Itemevent"), (ItemeventResponse res) =>
        {
            SingletonWithCreate<GameManager>.instance.eventitemokC = res.eventitemok;

            SingletonWithCreate<GameManager>.instance.eventitem_01_okC = res.eventitem_01_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_02_okC = res.eventitem_02_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_03_okC = res.eventitem_03_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_04_okC = res.eventitem_04_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_05_okC = res.eventitem_05_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_06_okC = res.eventitem_06_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_07_okC = res.eventitem_07_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_08_okC = res.eventitem_08_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_09_okC = res.eventitem_09_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_10_okC = res.eventitem_10_ok;

            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_01 = res.perioditem_01;
            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_02 = res.perioditem_02;
            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_03 = res.perioditem_03;
            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_04 = res.perioditem_05;

            UserInfo_Simple myInfo = SingletonWithCreate<GameManager>.instance.myInfo;

            PetDlg scriptPetDlg = PetDlg.GetComponent<PetDlg>();
            scriptPetDlg.setGameInfo(1, challangeInfo.challangeruserid, myInfo.userid, 0);

            Dialog.DoModal(PetDlg);
        }, (ScriptBase.Err err) =>
        {
        });
    }

    /// <summary>
    /// Starts a game as the challenger, in the same way as the accepter start except for the ids.
    /// The local user is the challenger, user is the accepter, and the last argument is 1. It reads
    /// user but not challangeInfo, so it also runs when no record exists.
    /// </summary>
    void BtnChallgerGameStart_Pressed()
    {
        Singleton<Sounds>.instance.Play("Txt_Attack");

        this.gameObject.SetActive(false);

        Request<ItemeventResponse>(null, new Req("mp/Itemevent"), (ItemeventResponse res) =>
        {
            SingletonWithCreate<GameManager>.instance.eventitemokC = res.eventitemok;

            SingletonWithCreate<GameManager>.instance.eventitem_01_okC = res.eventitem_01_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_02_okC = res.eventitem_02_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_03_okC = res.eventitem_03_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_04_okC = res.eventitem_04_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_05_okC = res.eventitem_05_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_06_okC = res.eventitem_06_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_07_okC = res.eventitem_07_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_08_okC = res.eventitem_08_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_09_okC = res.eventitem_09_ok;
            SingletonWithCreate<GameManager>.instance.eventitem_10_okC = res.eventitem_10_ok;

            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_01 = res.perioditem_01;
            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_02 = res.perioditem_02;
            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_03 = res.perioditem_03;
            SingletonWithCreate<GameManager>.instance.myInfo.PeriodItem_04 = res.perioditem_05;

            UserInfo_Simple myInfo = SingletonWithCreate<GameManager>.instance.myInfo;

            PetDlg scriptPetDlg = PetDlg.GetComponent<PetDlg>();
            scriptPetDlg.setGameInfo(1, myInfo.userid, user.userid, 1);

            Dialog.DoModal(PetDlg);
        }, (ScriptBase.Err err) =>
        {
        });
    }

    /// <summary>
    /// Confirms a finished challenge using the ids from the stored record. On success the dialog is
    /// deactivated, GameManager's challenge list is replaced and processed, and the platform's list
    /// dialog refreshes. BtnClose_Pressed then runs the main menu's result check and closes the
    /// dialog.
    /// </summary>
    void BtnConfirm_Pressed()
    {
        long challangeruserid   = challangeInfo.challangeruserid;
        long accepteruserid     = challangeInfo.accepteruserid;

        Request<challangeConfirmResponse>(null, new Req("mp/challangeConfirm",
            "challangeruserid", challangeruserid,
            "accepteruserid", accepteruserid), (challangeConfirmResponse res) =>
        {
            this.gameObject.SetActive(false);

            SingletonWithCreate<GameManager>.instance.challangeLists = res.challangeList;
            SingletonWithCreate<GameManager>.instance.processingChallangeList();

            GameObject tempObj = GameObject.Find("MainMenu");
            MainMenuGUI mainGUI = tempObj.GetComponent<MainMenuGUI>();

            if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
            {
                if (null != mainGUI.listDlg)
                {
                    mainGUI.listDlg.OnMyInfoChanged();
                }
            }
            else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
            {
                if (null != mainGUI.listDlg_ch)
                {
                    mainGUI.listDlg_ch.OnMyInfoChanged();
                }
            }
            else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
            {
                if (null != mainGUI.listDlg_kakao)
                {
                    mainGUI.listDlg_kakao.OnMyInfoChanged();
                }
            }

            BtnClose_Pressed();

        }, (ScriptBase.Err err) =>
        {
        });
    }

    /// <summary>
    /// Asks the main menu to run onResultCheck before the dialog closes; the confirm handler also
    /// ends here.
    /// </summary>
    void BtnClose_Pressed()
    {
        GameObject tempObj = GameObject.Find("MainMenu");
        MainMenuGUI mainGUI = tempObj.GetComponent<MainMenuGUI>();
        mainGUI.onResultCheck();

        Dialog.Close(gameObject);
    }

    /// <summary>
    /// Maps a picture number from "1" to "15" to a sprite name in groups of three. Number n gives
    /// group (n - 1) / 3 + 1 and item (n - 1) % 3 + 1. For example, "8" gives group 3, item 2,
    /// which is Photo_China_03_02. Any text outside that range gives Blank.
    /// </summary>
    public void photo_ch_Setting(string pictureurl, string usertype)
    {
        string spriteId = string.Empty;

        switch (pictureurl)
        {
            case "1": spriteId = "Photo_China_01_01"; break;
            case "2": spriteId = "Photo_China_01_02"; break;
            case "3": spriteId = "Photo_China_01_03"; break;

            case "4": spriteId = "Photo_China_02_01"; break;
            case "5": spriteId = "Photo_China_02_02"; break;
            case "6": spriteId = "Photo_China_02_03"; break;

            case "7": spriteId = "Photo_China_03_01"; break;
            case "8": spriteId = "Photo_China_03_02"; break;
            case "9": spriteId = "Photo_China_03_03"; break;

            case "10": spriteId = "Photo_China_04_01"; break;
            case "11": spriteId = "Photo_China_04_02"; break;
            case "12": spriteId = "Photo_China_04_03"; break;

            case "13": spriteId = "Photo_China_05_01"; break;
            case "14": spriteId = "Photo_China_05_02"; break;
            case "15": spriteId = "Photo_China_05_03"; break;

            default: spriteId = "Blank"; break;
        }

        // A usertype of "C" sets the challenger sprite, and any other value sets the accepter
        // sprite. GetSpriteIdByName turns the name into the sprite id.
        if (usertype == "C")
        {
            Get(photo_challanger_ch).spriteId = Get(photo_challanger_ch).GetSpriteIdByName(spriteId);
        }
        else
        {
            Get(Photo_Accpter_ch).spriteId    = Get(Photo_Accpter_ch).GetSpriteIdByName(spriteId);
        }
    }
}
