/*
 * Renders one row of a friend or ranking list and handles that row's buttons. Set stores the rank,
 * user, message type and list type, picks the portrait and looks up any challenge for the user,
 * then calls Commit. Commit rebuilds the whole row from that state: background, rank icon or
 * number, score, name, the point-message buttons and the challenge buttons. Button handlers
 * confirm through MsgBox, post to the server, update the stored user and call Commit again. A
 * coroutine also re-runs Commit once a send cooldown ends, so the row flips from "sent" back to
 * "send" without outside help.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using DalleRix;

public class FriendItem : ScriptBase
{
    public string kakaoId;
    /// <summary>
    /// Link fields hold child paths under this item and are resolved on demand through Get and
    /// Show; the ListMeBG and ListBG paths name the same children that GetChilds assigns to BgMe
    /// and Bg.
    /// </summary>
    Link<Transform> BGME = new Link<Transform>("ListMeBG");
    Link<Transform> BG = new Link<Transform>("ListBG");
    Link<Transform> ScoreBgMe = new Link<Transform>("ListMeBG/ScoreBg");

    public string friendname;

    /// <summary>
    /// Zero-based position in the list; Commit shows it as rank + 1.
    /// </summary>
    int rank;
    DalleRix.MsgType msgtype;
    public UserInfo_Simple user;
    /// <summary>
    /// Filled in Set from GameManager by the user's id, and null when that user has no challenge;
    /// Commit and the challenge dialog both read it.
    /// </summary>
    ChallangeInfo challangeInfo;
    PetInfo petInfo;

    public Photo photo;
    public Numbers rankNum;

    public GameObject[] rankingIcon;

    public UITextMesh scoreNumber;
    public UITextMesh nameText;

    public GameObject BtnAcceptOffPoint_Friend;
    public GameObject BtnAcceptOffPoint_Me;
    public GameObject BtnAcceptOnPoint_Me;
    public GameObject BtnSendPoint;
    public GameObject BtnSentPoint;

    public Transform Bg;
    public Transform BgMe;

    /// <summary>
    /// Top-three backgrounds for the Chinese-language layout, one pair per rank: a normal one and
    /// one for the player's own row.
    /// </summary>
    Link<Transform> listbg1_ch = new Link<Transform>("ListBG1_ch");
    Link<Transform> listbg2_ch = new Link<Transform>("ListBG2_ch");
    Link<Transform> listbg3_ch = new Link<Transform>("ListBG3_ch");
    Link<Transform> listmebg1_ch = new Link<Transform>("ListMeBG1_ch");
    Link<Transform> listmebg2_ch = new Link<Transform>("ListMeBG2_ch");
    Link<Transform> listmebg3_ch = new Link<Transform>("ListMeBG3_ch");
    Link<Transform> btnchallege = new Link<Transform>("Btn/BtnChallege");
    Link<Transform> btnchallegeaccept = new Link<Transform>("Btn/BtnChallegeAccept");
    Link<Transform> btnchalleged = new Link<Transform>("Btn/BtnChalleged");
    Link<Transform> btns = new Link<Transform>("Btn");

    Link<Transform> petPosition = new Link<Transform>("PetPosition");
    /// <summary>
    /// Holds the text or string key of the last Kakao send error shown by onSendImageMessageError.
    /// </summary>
    public string kakaomessageerror = string.Empty;
    /// <summary>
    /// Working message keys kept between building a prompt and showing it in the point handlers.
    /// </summary>
    public string msg3 = string.Empty;
    public string msg4 = string.Empty;
    public string msg5 = string.Empty;

    private PetBase petModel;
    Link<tk2dSprite> petimage = new Link<tk2dSprite>("pet");
    Link<tk2dSprite> photo_ch = new Link<tk2dSprite>("Photo_ch");

    private tk2dSprite familyMark;
    private Photo familyPhoto;
    private DalleRix.ListType listtype;

    public FriendItem()
    {
    }


    /// <summary>
    /// Resolves child references, then picks the pet icon; petsetting reads user, so Set must
    /// already have run before Start or that read fails.
    /// </summary>
    void Start()
    {
        GetChilds();

        petsetting();
    }

    /// <summary>
    /// Fills the family widgets and both background transforms by child name. Commit dereferences
    /// all four, so this must run before any Commit.
    /// </summary>
    private void GetChilds()
    {
        familyMark = UnityHelperStatic.GetChildComponent<tk2dSprite>(this, "FamilyMark");
        familyPhoto = UnityHelperStatic.GetChildComponent<Photo>(this, "FamilyPhoto");

        Bg = UnityHelperStatic.GetChildComponent<Transform>(this, "ListBG");
        BgMe = UnityHelperStatic.GetChildComponent<Transform>(this, "ListMeBG");
    }

    void Update()
    {
    }
    /// <summary>
    /// Clearing the parent keeps the pet object from being destroyed along with this item's
    /// hierarchy, and deactivating it keeps it from staying visible on its own.
    /// </summary>
    void OnDestroy()
    {
        // 프리팹에 아이템에 넣어주는 게 없으니까 PetModel이 좋비가 되는 문제 발생해서 추가
        if (petModel != null)
        {
            petModel.transform.parent = null;
            petModel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for list builders. It calls GetChilds itself so the references Commit needs are
    /// present even if Start has not run yet.
    /// </summary>
    internal void Set(int rank, UserInfo_Simple user, MsgType msgtype, ListType listtype)
    {
        GetChilds();

        this.rank = rank;
        this.user = user;
        this.msgtype = msgtype;
        this.listtype = listtype;

        // China builds use a fixed set of portrait sprites chosen by number, while other platforms
        // let Photo load the user's picture.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            photo_ch_Setting();
        }
        else
        {
            photo.SetUser(user);
        }


        challangeInfo = GameManager.instance.findChallangeInfo(user.userid);

        Commit();
    }
    /// <summary>
    /// Maps pictureurl "1" to "15" onto portrait sprites in five groups of three, e.g. "5" gives
    /// Photo_China_02_02. Any other value, null included, falls to the default case and shows
    /// Blank.
    /// </summary>
    public void photo_ch_Setting()
    {
        switch (user.pictureurl)
        {
            case "1":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_01_01");
                break;
            case "2":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_01_02");
                break;
            case "3":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_01_03");
                break;
            case "4":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_02_01");
                break;
            case "5":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_02_02");
                break;
            case "6":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_02_03");
                break;
            case "7":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_03_01");
                break;
            case "8":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_03_02");
                break;
            case "9":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_03_03");
                break;
            case "10":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_04_01");
                break;
            case "11":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_04_02");
                break;
            case "12":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_04_03");
                break;
            case "13":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_05_01");
                break;
            case "14":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_05_02");
                break;
            case "15":
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Photo_China_05_03");
                break;
            default:
                Get(photo_ch).spriteId = Get(photo_ch).GetSpriteIdByName("Blank");
                break;
        }
    }


    /// <summary>
    /// Chooses the pet icon from pet_highscore. The first digit picks the pet and the second its
    /// size (0 = S, 1 = M, 2 = L), e.g. "21" gives Icon_Pet03_M. "-1", "0" and unknown codes show
    /// Blank, while null or empty return without touching the sprite. It is called only from Start,
    /// so a later Set does not refresh the icon.
    /// </summary>
    public void petsetting()
    {
        if (user.pet_highscore == null)
        {
            return;
        }
        if (user.pet_highscore.Length == 0)
        {
            return;
        }

        if (user.pet_highscore == "-1")
        {
            Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Blank");
            return;
        }

        switch (user.pet_highscore)
        {
            case "0":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Blank");
                break;
            case "00":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet01_S");
                break;
            case "01":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet01_M");
                break;
            case "02":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet01_L");
                break;
            case "10":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet02_S");
                break;
            case "11":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet02_M");
                break;
            case "12":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet02_L");
                break;
            case "20":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet03_S");
                break;
            case "21":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet03_M");
                break;
            case "22":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet03_L");
                break;
            case "30":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet04_S");
                break;
            case "31":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet04_M");
                break;
            case "32":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet04_L");
                break;
            case "40":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet05_S");
                break;
            case "41":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet05_M");
                break;
            case "42":
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Icon_Pet05_L");
                break;
            default:
                Get(petimage).spriteId = Get(petimage).GetSpriteIdByName("Blank");
                break;
        }
    }
    /// <summary>
    /// Rebuilds every visible part of the row from the fields stored by Set. It can be called any
    /// number of times: each block sets its widgets outright instead of toggling them.
    /// </summary>
    public void Commit()
    {
        if (listtype == ListType.total)  //두번째리스트에서는 버튼 비활성화
            Show(btns, false);


        // True when this row shows the logged-in player; it decides the background, the button set
        // and some challenge cases below.
        bool isMe = user.userid == (GameManager.instance.myInfo).userid ? true : false;

        Bg.gameObject.SetActive(!isMe);
        BgMe.gameObject.SetActive(isMe);
        // Ranks inside the icon array get a medal icon; e.g. with three icons, rank 2 shows the
        // third icon and hides the number. Rank 3 and above go to the number branch.
        if (rank < rankingIcon.Length)
        {
            for (int i = 0; i < rankingIcon.Length; i++)
            {
                rankingIcon[i].SetActive(i == rank);
                // This depends on the UI language, not the platform. For ranks 0 to 2 the default
                // backgrounds are hidden and the matching _ch pair is shown, normal or "me" by
                // isMe.
                if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
                {
                    if (rank == 0)
                    {
                        Bg.gameObject.SetActive(false);
                        BgMe.gameObject.SetActive(false);
                        Show(listbg1_ch, !isMe);
                        Show(listmebg1_ch, isMe);
                    }
                    else if (rank == 1)
                    {
                        Bg.gameObject.SetActive(false);
                        BgMe.gameObject.SetActive(false);
                        Show(listbg2_ch, !isMe);
                        Show(listmebg2_ch, isMe);
                    }
                    else if (rank == 2)
                    {
                        Bg.gameObject.SetActive(false);
                        BgMe.gameObject.SetActive(false);
                        Show(listbg3_ch, !isMe);
                        Show(listmebg3_ch, isMe);
                    }
                }

            }
            rankNum.gameObject.SetActive(false);

        }
        else
        {
            // 4등이상 등수 숫자 표시
            foreach (GameObject go in rankingIcon)
            {
                go.SetActive(false);
            }
            rankNum.gameObject.SetActive(true);
            // Converts the zero-based rank to the shown place, e.g. rank 3 displays 4.
            rankNum.SetNumberImmediately(rank + 1);
            // Three-digit places (rank 99 and up) are shrunk to 0.6 scale; anything smaller is
            // reset to full scale so a reused row does not keep the smaller size.
            if (rank + 1 >= 100)
            {
                rankNum.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            else
            {
                rankNum.transform.localScale = Vector3.one;
            }
        }

        // 점수
        scoreNumber.text = user.GetScore(DalleRix.ListType.friend).ToString();
        // UITextMesh needs Commit after its text is changed for the new value to show; the name
        // updates below follow the same pattern.
        scoreNumber.Commit();


        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            nameText.text = user.nickname;
            nameText.Commit();
        }
        else
        {
            // On Kakao the shown name comes from the Kakao friend list by kakaoid. When no
            // nickname is found the text is left as it was.
            string kakaoNickname = GameManager.instance.GetNicknameByKakaoid(user.kakaoid);
            if (!String.IsNullOrEmpty(kakaoNickname))
            {
                nameText.text = kakaoNickname;
                nameText.Commit();
            }
        }

        UserInfo me = GameManager.instance.myInfo;
        // Own row: only the allow or stop-receiving toggle is shown, driven by allowmsg; the send
        // and sent buttons are always hidden here.
        if (user.userid == me.userid)
        {
            BtnAcceptOnPoint_Me.SetActive(user.allowmsg);       //보내기
            BtnAcceptOffPoint_Me.SetActive(!user.allowmsg);     //그만보내기
            BtnAcceptOffPoint_Friend.SetActive(false);      //받지않기
            BtnSendPoint.SetActive(false);          //보내기
            BtnSentPoint.SetActive(false);          //보냈음

            if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
            {
                // On Kakao a Kakao-side message block overrides allowmsg and always shows the
                // "off" state.
                bool isMessageBlock = GameManager.instance.GetMessageblockbyKakaoblock(user.kakaoid);
                if (isMessageBlock)
                {
                    BtnAcceptOnPoint_Me.SetActive(false);       //보내기
                    BtnAcceptOffPoint_Me.SetActive(true);       //그만보내기
                    BtnSendPoint.SetActive(false);//보내기
                    BtnSentPoint.SetActive(false);//보냈음			
                }
                else if (user.allowmsg)
                {
                    BtnAcceptOnPoint_Me.SetActive(true);        //보내기
                    BtnAcceptOffPoint_Me.SetActive(false);      //그만보내기
                    BtnSendPoint.SetActive(false);//보내기
                    BtnSentPoint.SetActive(false);//보냈음					
                }
                else
                {
                    BtnAcceptOnPoint_Me.SetActive(false);       //보내기
                    BtnAcceptOffPoint_Me.SetActive(true);       //그만보내기
                    BtnSendPoint.SetActive(false);//보내기
                    BtnSentPoint.SetActive(false);//보냈음
                }
            }
        }
        else
        {
            // Rows built from a send or request response show only the send button, whatever
            // allowmsg or the cooldown say.
            if (msgtype == MsgType.Request_Accept || msgtype == MsgType.Request || msgtype == MsgType.Send)         // 보내기 받기로부터 온 응답
            {

                // 텍스트만 보내기로 바꿔준다
                BtnAcceptOffPoint_Friend.SetActive(false);      //받지않기
                BtnAcceptOffPoint_Me.SetActive(false);      //그만보내기
                BtnAcceptOnPoint_Me.SetActive(false);       //보내기
                BtnSendPoint.SetActive(true);//보내기
                BtnSentPoint.SetActive(false);//보냈음

            }
            else       //player 정보상에서 불리움  
            {
                BtnAcceptOnPoint_Me.SetActive(false);       //보내기
                BtnAcceptOffPoint_Me.SetActive(false);      //그만보내기

                if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
                {
                    // The Kakao and non-Kakao branches below run the same steps. When the friend
                    // allows messages, IsSendable picks between send and sent; when not, only the
                    // "not receiving" marker shows.
                    if (user.allowmsg)
                    {
                        bool isSendable = GameManager.instance.IsSendable(user.userid);
                        BtnSendPoint.SetActive(isSendable);//보내기
                        BtnSentPoint.SetActive(!isSendable);//보냈음    
                        BtnAcceptOffPoint_Friend.SetActive(false);      //받지않기                   
                        // While the send is on cooldown, a timer re-runs Commit after the
                        // remaining seconds so the button turns back to send. Each such Commit can
                        // start another timer.
                        if (!isSendable)
                        {
                            float seconds = GameManager.instance.GetSendableTimeInSeconds(user.userid);
                            StartCoroutine(InvalidateAfter(seconds));
                        }
                    }
                    else
                    {
                        BtnSendPoint.SetActive(false);//보내기
                        BtnSentPoint.SetActive(false);//보냈음             
                        BtnAcceptOffPoint_Friend.SetActive(true);       //받지않기 
                    }
                }
                else
                {
                    if (user.allowmsg)
                    {
                        bool isSendable = GameManager.instance.IsSendable(user.userid);
                        BtnSendPoint.SetActive(isSendable);//보내기
                        BtnSentPoint.SetActive(!isSendable);//보냈음   
                        BtnAcceptOffPoint_Friend.SetActive(false);      //받지않기          
                        if (!isSendable)
                        {
                            float seconds = GameManager.instance.GetSendableTimeInSeconds(user.userid);
                            StartCoroutine(InvalidateAfter(seconds));
                        }
                    }
                    else
                    {
                        BtnSendPoint.SetActive(false);//보내기
                        BtnSentPoint.SetActive(false);//보냈음 
                        BtnAcceptOffPoint_Friend.SetActive(true);       //받지않기
                    }
                }
            }
        }
        // No challenge on record: other players get the challenge button and the player's own row
        // gets none.
        if (challangeInfo == null)
        {
            if (user.userid == me.userid)
            {
                Show(btnchallege, false);
                Show(btnchallegeaccept, false);
                Show(btnchalleged, false);
            }

            else
            {
                Show(btnchallege, true);
                Show(btnchallegeaccept, false);
                Show(btnchalleged, false);
            }
        }
        else
        {
            // The player started this challenge. challangerviewok 0 offers a new challenge.
            // accpterreviewok of 0, 10 or 11 counts as still pending and shows the challenged
            // state. Any other value offers a challenge again.
            if (challangeInfo.challangeruserid == me.userid)
            {
                if (challangeInfo.challangerviewok == 0)    //neutral
                {
                    Show(btnchallege, true);
                    Show(btnchallegeaccept, false);
                    Show(btnchalleged, false);
                }
                else if (challangeInfo.accpterreviewok == 0 || challangeInfo.accpterreviewok == 10 || challangeInfo.accpterreviewok == 11)     //waiting or accepting
                {
                    Show(btnchallege, false);
                    Show(btnchallegeaccept, false);
                    Show(btnchalleged, true);
                }
                else
                {
                    Show(btnchallege, true);
                    Show(btnchallegeaccept, false);
                    Show(btnchalleged, false);
                }
            }
            else if (challangeInfo.accepteruserid == me.userid)
            {
                // accpterreviewok packs two flags: the tens digit is the challenger's and the
                // units digit the accepter's. E.g. 10 gives challanger 1, which shows challenged;
                // 0 gives accepter 0, which shows accept; 1 gives accepter 1, which shows
                // challenged.
                int challanger = challangeInfo.accpterreviewok / 10;
                int accepter = challangeInfo.accpterreviewok % 10;
                if (challanger == 1)
                {
                    Show(btnchallege, false);
                    Show(btnchallegeaccept, false);
                    Show(btnchalleged, true);
                }
                else if (accepter == 0)
                {
                    Show(btnchallege, false);
                    Show(btnchallegeaccept, true);
                    Show(btnchalleged, false);
                }
                else
                {
                    Show(btnchallege, false);
                    Show(btnchallegeaccept, false);
                    Show(btnchalleged, true);
                }
            }
        }
        // 가족아님 처리
        familyMark.gameObject.SetActive(false);
        familyPhoto.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits out the send cooldown, then rebuilds the row so the buttons reflect the new sendable
    /// state.
    /// </summary>
    IEnumerator InvalidateAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Commit();
    }

    public void stateInit()
    {

    }

    void BtnChallege_Pressed()
    {
        openChallegeDlg();
    }

    void BtnChallegeAccept_Pressed()
    {
        openChallegeDlg();
    }

    void BtnChalleged_Pressed()
    {
        openChallegeDlg();
    }
    /// <summary>
    /// Opens the challenge dialog under the scene object named "Dlg" and passes it this row's
    /// challenge (possibly null) and user. If either object is missing it does nothing.
    /// </summary>
    void openChallegeDlg()
    {
        GameObject dlg = GameObject.Find("Dlg");

        if (null != dlg)
        {
            Transform tr = dlg.transform.FindChild("Challange");
            if (null != tr)
            {
                tr.gameObject.SetActive(true);
                Challange challange = tr.GetComponent<Challange>();
                challange.setChallangeInfo(challangeInfo, user);
            }
        }
    }

    /// <summary>
    /// Turns receiving points back on for the player's own row after a yes/no prompt. The Kakao
    /// prompt text depends on whether the player's own Kakao account blocks messages.
    /// </summary>
    void BtnAcceptOffPoint_Me_Pressed()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            MsgBox.ShowYesNo("@recieveokgamepoint",
                delegate ()
                {
                    // Nothing changes locally unless the network object exists. Otherwise the
                    // local flag is set before posting, so the Commit right after shows the new
                    // state without waiting for the server.
                    if (null != Network.instance)
                    {
                        user.allowmsg = true;
                        Network.instance.Post("account/allowmsg", "allowmsg", user.allowmsg);

                        Commit();
                        // Parent objects are told about the change so other parts of the list can
                        // react; the turn-off handler below does not send this notice.
                        SendMessageUpwards("OnAllowMsgChanged", user);
                    }
                },
                delegate ()
                {
                },
                "Txt_Notice", null
            );
        }
        else
        {
            bool isMessageBlock = GameManager.instance.GetMessageblockbyKakaoblock(GameManager.instance.myInfo.kakaoid);
            if (isMessageBlock)
            {
                msg3 = "@kakaorecieveokgamepointcheck1";
            }
            else
            {
                msg3 = "@kakaorecievenogamepoint";
            }
            MsgBox.ShowYesNo(msg3,
               delegate ()
               {
                   if (null != Network.instance)
                   {
                       user.allowmsg = true;
                       Network.instance.Post("account/allowmsg", "allowmsg", user.allowmsg);

                       Commit();
                       SendMessageUpwards("OnAllowMsgChanged", user);
                   }
               },
               delegate ()
               {
               },
               "Txt_Notice", "bad"
           );
        }
    }
    /// <summary>
    /// Turns receiving points off for the player's own row after confirmation: it clears allowmsg,
    /// posts it to the server and redraws the row.
    /// </summary>
    void BtnAcceptOnPoint_Me_Pressed()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            MsgBox.ShowYesNo("@recievenogamepoint",
             delegate ()
             {
                 if (null != Network.instance)
                 {
                     user.allowmsg = false;
                     Network.instance.Post("account/allowmsg", "allowmsg", user.allowmsg);
                     Commit();
                 }
             },
             delegate ()
             {
             },
             "Txt_Notice", "badgard"
         );
        }
        else
        {
            MsgBox.ShowYesNo("@kakaorecieveokgamepoint",
             delegate ()
             {
                 if (null != Network.instance)
                 {
                     user.allowmsg = false;
                     Network.instance.Post("account/allowmsg", "allowmsg", user.allowmsg);
                     Commit();
                 }
             },
             delegate ()
             {
             },
             "Txt_Notice", "badgard"
         );
        }
    }
    /// <summary>
    /// Sends a point message to this row's friend after confirmation. GameManager records the send
    /// before Commit, so the send and sent buttons are chosen again with that record in place.
    /// </summary>
    void BtnSendPoint_Pressed()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            MsgBox.ShowYesNo("@confirmsendgamepoint",
             delegate ()
             {
                 if (null != Network.instance)
                 {
                     Network.instance.Post("account/sendmessage", "touserid", user.userid);
                     GameManager.instance.SetSendLifeMessage(user.userid);

                     Commit();
                 }
             },
             delegate ()
             {
             },
             "Txt_Notice", null
         );
        }
        else
        {
            // The Kakao prompt is a localized format string filled with the friend's Kakao
            // nickname, and a block on the friend's side picks a different wording.
            bool isMessageBlock = GameManager.instance.GetMessageblockbyKakaoblock(user.kakaoid);
            Dictionary<string, string> metaInfo = new Dictionary<string, string>();
            friendname = GameManager.instance.GetNicknameByKakaoid(user.kakaoid);
            if (isMessageBlock)
            {
                msg4 = string.Format(STable.GetString("@kakaoconfirmsendgamepointkakaoblock"), friendname);
            }
            else
            {
                msg4 = string.Format(STable.GetString("@kakaoconfirmsendgamepoint"), friendname);
            }
            MsgBox.ShowYesNo(msg4,
             delegate ()
             {

                 // Unlike the other branch, this one does not check Network.instance. It posts to
                 // the game server and also sends a Kakao image message, whose result comes back
                 // through the two callbacks below.
                 Network.instance.Post("account/sendmessage", "touserid", user.userid);
                 GameManager.instance.SetSendLifeMessage(user.userid);

                 metaInfo.Add("test", "test");

                 KakaoNativeExtension.Instance.SendImageMessage("1002", user.kakaoid, string.Empty, string.Empty, metaInfo, onSendImageMessageComplete, onSendImageMessageError);

                 Commit();

             },
             delegate ()
             {
             },
             "Txt_Notice", null
         );
        }
    }
    void BtnBoast_Pressed()
    {
        if (null != Network.instance)
        {
        }
    }

    /// <summary>
    /// Only China builds have a photo setting, and only the player's own row opens it.
    /// </summary>
    void BtnPhoto_Pressed()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            if (user.userid == (GameManager.instance.myInfo).userid)
            {
                openPhotoSettingDlg();
            }
        }
    }


    /// <summary>
    /// Shows the PhotoSettingDlg child of the "Dlg" scene object; missing objects are skipped
    /// silently.
    /// </summary>
    void openPhotoSettingDlg()
    {
        GameObject dlg = GameObject.Find("Dlg");

        if (null != dlg)
        {
            Transform tr = dlg.transform.FindChild("PhotoSettingDlg");
            if (null != tr)
            {
                tr.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Success callback for the Kakao image message: it only tells the player the message went out.
    /// </summary>
    void onSendImageMessageComplete()
    {
        MsgBox.ShowOk("@kakaomessagesent",
            delegate ()
            {
            },
            null, "nice");
    }

    /// <summary>
    /// Error callback for the Kakao image message. Known status codes map to localized string keys,
    /// and any other status shows the SDK's message text as is.
    /// </summary>
    void onSendImageMessageError(string status, string message)
    {
        if (status == "-16")
        {
            kakaomessageerror = "@kakaorefuseduser";
        }
        else if (status == "-14")
        {
            kakaomessageerror = "@kakaorefuseduser";
        }
        else if (status == "-11")
        {
            kakaomessageerror = "@kakaosingout";
        }
        else if (status == "-10")
        {
            kakaomessageerror = "@kakaonofindkakaouser";
        }
        else
        {
            kakaomessageerror = message;
        }
        MsgBox.ShowOk(kakaomessageerror,
            delegate ()
            {
            },
            "Txt_Notice", null);
    }

    /// <summary>
    /// Shows a native Kakao alert confirming the block succeeded.
    /// </summary>
    void onBlockMessageComplete()
    {
        KakaoNativeExtension.Instance.ShowAlertMessage("Succeed onBlockMessage");
    }

    void onBlockMessageError(string status, string message)
    {

    }
}
