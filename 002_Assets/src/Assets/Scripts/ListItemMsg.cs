/*
 * Fills one row of the message list for a MessageInfo and handles that row's accept and reward
 * buttons. SetMessage first renames a system sender per platform. It then builds the row text from
 * localized format strings loaded in Awake, using either the mission or the event formatter. Last,
 * it looks the sender up among friends to choose the photo and the reward-button state. The accept
 * handler sends the message id to the server, copies the returned balances into GameManager, and
 * drops the message from the list. The reward handler posts a message back to the sender after a
 * confirmation.
 */
using UnityEngine;
using DalleRix;
using System.Collections.Generic;

public class ListItemMsg : ScriptBase
{
    /// <summary>
    /// Kept after SetMessage so the button handlers can use it: accept sends its msgid and removes
    /// it from GameManager.messages, and reward posts to its from id.
    /// </summary>
    MessageInfo msginfo;
    UITextMesh msgtext;
    Photo photo;
    UserInfo_Simple friend;

    /// <summary>
    /// These formats are static, so every row shares them, and each Awake reloads all of them. The
    /// calls below pass the sender name as the first argument and info or message as the second.
    /// </summary>
    static string lifeformat;
    static string cashformat;
    static string coinformat;
    static string petformat;
    static string highscoreformat;
    static string levelupformat;
    static string rankupformat;
    static string missioncashformat;
    static string missioncoinformat;
    static string eventformat;
    static string noticeformat;
    static string challagealertformat;
    static string addfriendformat;
    static string pethomeformat;

    /// <summary>
    /// Each Link resolves a child transform by name, and Show toggles its visibility.
    /// </summary>
    Link<Transform> photosender = new Link<Transform>("Photo");
    Link<Transform> mimingsender = new Link<Transform>("mimingsystem");
    Link<Transform> btnrewardon = new Link<Transform>("BtnRewardOn");
    Link<Transform> btnrewardoff = new Link<Transform>("BtnRewardOff");

    void Awake()
    {
        lifeformat = STable.GetString("@lifeformat");
        cashformat = STable.GetString("@cashformat");
        coinformat = STable.GetString("@coinformat");
        petformat = STable.GetString("@petformat");
        highscoreformat = STable.GetString("@highscoreformat");
        levelupformat = STable.GetString("@levelupformat");
        rankupformat = STable.GetString("@rankupformat");
        missioncashformat = STable.GetString("@missioncashformat");
        missioncoinformat = STable.GetString("@missioncoinformat");
        eventformat = STable.GetString("@eventformat");
        noticeformat = STable.GetString("@noticeformat");
        challagealertformat = STable.GetString("@challagealertformat");
        addfriendformat = STable.GetString("@addfriendformat");
        pethomeformat = STable.GetString("@pethomeformat");

        msgtext = transform.FindChild("Msg").GetComponent<UITextMesh>();
        photo = transform.FindChild("Photo").GetComponent<Photo>();

        // The reward buttons start visible only on the China platform and hidden elsewhere;
        // SetMessage narrows this per message.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            Show(btnrewardon , true);
            Show(btnrewardoff , true);
        }
        else
        {
            Show(btnrewardon , false);
            Show(btnrewardoff , false);
        }
    }


    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// The sender rename runs before formatting because the format branches test for "Miming" and
    /// "GM". The text is committed once, after whichever formatter ran. The friend lookup comes
    /// last and overrides the photo and reward buttons.
    /// </summary>
    public void SetMessage(MessageInfo msg)
    {
        this.msginfo = msg;

        // A "mimingsystem" sender becomes "GM" on China and "Miming" on every other platform. The
        // sender icon is not set here; the Miming/GM check below sets it.
        if (msg.fromname == "mimingsystem")
        {
            if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
            {
                msg.fromname = "Miming";
            }
            else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
            {
                msg.fromname = "GM";
            }
            else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
            {
                msg.fromname = "Miming";
            }
            else
            {
                msg.fromname = "Miming";
            }
        }
        else
        {
            Show(photosender , true);
            Show(mimingsender , false);
        }

        // A "mission" sender gets the mission cash or coin format, which is given only msg.info.
        if (msg.fromname == "mission")
        {
            Show(photosender , false);
            Show(mimingsender , true);

            SetMissionMessage(msg);
        }
        else
        {
            SetEventMessage(msg);
        }

        // This runs after formatting, so a renamed system sender always ends with the miming icon
        // shown and the photo icon hidden.
        if (msg.fromname == "Miming" || msg.fromname == "GM")
        {
            Show(photosender , false);
            Show(mimingsender , true);
        }

        msgtext.Commit();

        // Senders not found as friends, system senders among them, lose both reward buttons and
        // the photo.
        UserInfo_Simple user = GameManager.instance.FindFriend(msg.from);
        if (user != null)
        {
            // Only a Life message on China switches the reward buttons, showing On when IsSendable
            // is true and Off otherwise. On other platforms a Life message keeps the buttons as
            // Awake left them, which is hidden.
            if (msg.type == (int)MsgType.Life)
            {
                if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
                {
                    Show(btnrewardon , GameManager.instance.IsSendable(msg.from));
                    Show(btnrewardoff , !GameManager.instance.IsSendable(msg.from));
                }
            }
            else
            {
                Show(btnrewardon , false);
                Show(btnrewardoff , false);
            }

            if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
            {
                photo.SetTexture_china(user.pictureurl);
            }
            else
            {
                photo.SetUser(user);
            }
        }
        else
        {
            Show(btnrewardon , false);
            Show(btnrewardoff , false);
            photo.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Only Cash and Coin are handled; any other type leaves msgtext unchanged.
    /// </summary>
    void SetMissionMessage(MessageInfo msg)
    {
        if (msg.type == (int)MsgType.Cash)
            msgtext.text = string.Format(missioncashformat, msg.info);
        else if (msg.type == (int)MsgType.Coin)
            msgtext.text = string.Format(missioncoinformat, msg.info);
    }

    void SetEventMessage(MessageInfo msg)
    {
        string str = string.Empty;

        // A null or empty message is stored back on msg as an empty string before any formatting.
        if (msg.message == null || msg.message.Length == 0)
        {
            msg.message = string.Empty;
        }

        // On Kakao, a sender found as a friend is renamed to the nickname looked up by kakao id. A
        // sender named exactly "kakaoNickname" becomes "friend".
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            UserInfo_Simple friend = GameManager.instance.FindFriend(msg.from);
            if (friend != null)
            {
                string kakaoNickname = GameManager.instance.GetNicknameByKakaoid(friend.kakaoid);
                msg.fromname = kakaoNickname;
            }

            if (msg.fromname == "kakaoNickname")
            {
                msg.fromname = "friend";
            }

        }

        // For system senders the formatted text drops its first two characters with Substring(2),
        // so that text must be at least two characters long. For Life only "GM" is trimmed, so a
        // "Miming" Life message keeps its full text.
        if (msg.type == (int)MsgType.Life)
        {
            if (msg.fromname == "GM")
            {
                str = string.Format(lifeformat, msg.fromname, msg.info).Substring(2);
                msgtext.text = str;
            }
            else
            {
                msgtext.text = string.Format(lifeformat, msg.fromname, msg.info);
            }
        }
        else if (msg.type == (int)MsgType.Cash)
        {
            if (msg.fromname == "Miming" || msg.fromname == "GM")
            {
                str = string.Format(cashformat, msg.fromname, msg.info).Substring(2);
                msgtext.text = str;
            }
            else
            {
                msgtext.text = string.Format(cashformat, msg.fromname, msg.info);
            }
        }
        else if (msg.type == (int)MsgType.Coin)
        {
            if (msg.fromname == "Miming" || msg.fromname == "GM")
            {
                str = string.Format(coinformat, msg.fromname, msg.info).Substring(2);
                msgtext.text = str;
            }
            else
            {
                msgtext.text = string.Format(coinformat, msg.fromname, msg.info);
            }
        }
        else if (msg.type == (int)MsgType.Pet)
        {
            if (msg.fromname == "Miming" || msg.fromname == "GM")
            {
                str = string.Format(petformat, msg.fromname, msg.info).Substring(2);
                msgtext.text = str;
            }
            else
            {
                msgtext.text = string.Format(petformat, msg.fromname, msg.info);
            }
        }
        else if (msg.type == (int)MsgType.PetHome)
        {
            if (msg.fromname == "Miming" || msg.fromname == "GM")
            {
                // The PetHome format gets only the sender name, with no info argument.
                str = string.Format(pethomeformat, msg.fromname).Substring(2);
                msgtext.text = str;
            }
            else
            {
                msgtext.text = string.Format(pethomeformat, msg.fromname);
            }
        }        
        else if (msg.type == (int)MsgType.BoastHighScore)
            msgtext.text = string.Format(highscoreformat, msg.fromname);
        else if (msg.type == (int)MsgType.BoastLevelUp)
            msgtext.text = string.Format(levelupformat, msg.fromname);
        else if (msg.type == (int)MsgType.BoastRankingUp)
            msgtext.text = string.Format(rankupformat, msg.fromname);
        else if (msg.type == (int)MsgType.Event)
            msgtext.text = string.Format(eventformat, msg.fromname, msg.message);
        else if (msg.type == (int)MsgType.Notice)
            msgtext.text = string.Format(noticeformat, msg.fromname, msg.message);
        else if (msg.type == (int)MsgType.ChallangeAlert)
            msgtext.text = string.Format(challagealertformat, msg.fromname, msg.message);
        else if (msg.type == (int)MsgType.Addfriend)
            msgtext.text = string.Format(addfriendformat, msg.fromname);
    }

    /// <summary>
    /// The request runs asynchronously, but the message is removed from GameManager.messages right
    /// after it is issued, not when the response arrives. The error callback does nothing.
    /// </summary>
    void BtnAccept_Pressed()
    {

        Singleton<Sounds>.instance.Play("Txt_Thx");

        Request<AcceptMessageResponse>(null , new Req("account/acceptmessage" , "msgid" , msginfo.msgid) ,
            (res) =>
        {
            // The server's life, coin, owned pets and cash values overwrite the local copies
            // rather than being added to them.
            UserInfo my = GameManager.instance.myInfo;

            my.life = res.life;
            my.coin = res.coin;
            my.ownedpets = res.ownedpets;
            my.cash = res.cash;

            if (null != res.petinfos)
                Singleton<MainMenuGUI>.instance.RecvPet(res.petinfos);

            /// 펫홈 받았을 때
            if (null != res.pethomeInfo)
            {
                GameManager.instance.myPetHomeInfo = res.pethomeInfo;
                // analysisData runs on the newly assigned pet home info.
                GameManager.instance.myPetHomeInfo.analysisData();
            }

            if (!string.IsNullOrEmpty(res.servermsg))
                MsgBox.ShowOk(res.servermsg , () => { });

            // Notification comes after every field is updated, so listeners see the full new
            // state.
            GameManager.instance.NotifyMyInfoChanged();
        } ,
            (err) =>
        {
        });

        GameManager.instance.messages.Remove(msginfo);
    }

    /// <summary>
    /// On confirmation it posts the message, records the recipient in GameManager, swaps the
    /// buttons to Off, and refreshes the list dialog for the current platform. Other platforms get
    /// no refresh, and if Network.instance is null nothing happens.
    /// </summary>
    void BtnRewardOn_Pressed()
    {
        Singleton<Sounds>.instance.Play("Txt_Thx");

        MsgBox.ShowYesNo("@confirmsendgamepoint" , () =>
            {
                if (Network.instance != null)
                {
                    Network.instance.Post("account/sendmessage" , "touserid" , msginfo.from);

                    GameManager.instance.SetSendLifeMessage(msginfo.from);
                    Show(btnrewardon , false);
                    Show(btnrewardoff , true);
                    GameObject maingameobj = GameObject.Find("MainMenu");
                    MainMenuGUI gui = maingameobj.GetComponent<MainMenuGUI>();
                    if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
                    {
                        if (null != gui.listDlg)
                            gui.listDlg.OnMyInfoChanged();
                    }
                    else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
                    {
                        if (null != gui.listDlg_ch)
                            gui.listDlg_ch.OnMyInfoChanged();
                    }
                    else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
                    {
                        if (null != gui.listDlg_kakao)
                            gui.listDlg_kakao.OnMyInfoChanged();
                    }
                    else
                    {
                    }
                }
            } , () =>
            {
            } , "Txt_Notice");
    }
}
