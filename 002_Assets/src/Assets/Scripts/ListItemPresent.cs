/*
 * Renders one friend row in the present list and manages its send and sent buttons. Set fills the
 * row from a game user, and setFriendInfoKakao fills it from Kakao friend data. On press the row
 * confirms with a platform-specific prompt, then hands the user to a parent through
 * SendMessageUpwards("OnSelect"). The two image-message callbacks report the result of a Kakao
 * send, and a success swaps the row to sent.
 */
using UnityEngine;
using DalleRix;
using System.Collections.Generic;

public class ListItemPresent : ScriptBase
{
    public string kakaoId;
    public long id;
    public string friendname;
    public Photo photo;
    public UITextMesh nameText;
    UserInfo_Simple user;
    public string playername;
    public bool kakaoblock;


    Link<Transform> send = new Link<Transform>("BtnPresent");
    Link<Transform> sent = new Link<Transform>("BtnPresentsent");
    /// <summary>
    /// Holds the most recent confirmation text built for the Kakao path.
    /// </summary>
    string msg1 = string.Empty;

    /// <summary>
    /// Holds the string key of the last Kakao send error shown.
    /// </summary>
    public string kakaomessageerror = string.Empty;


    void Start()
    {
        UserInfo my = GameManager.instance.myInfo;
        playername = my.nickname;
        Show(sent , false);
    }

    void Update()
    {

    }

    /// <summary>
    /// Used outside the Kakao path: id and name come from the game user, and the photo is loaded
    /// with SetUser.
    /// </summary>
    internal void Set(UserInfo_Simple user)
    {
        this.user = user;
        this.id = user.userid;
        friendname = user.nickname;

        photo.SetUser(user);

        Commit();
    }

    /// <summary>
    /// The game user is matched by Kakao id, while the displayed name and photo come from the Kakao
    /// friend data. The allowmsg flag decides whether send or sent is shown.
    /// </summary>
    public void setFriendInfoKakao(KakaoFriends.Friend friendInfo)
    {
        this.user = GameManager.instance.GetFriendbykakaId(friendInfo.userid);
        this.kakaoId = friendInfo.userid;
        this.friendname = friendInfo.nickname;

        photo.SetTexture(friendInfo.profileImageUrl);



        if (user.allowmsg)
        {
            Show(send , true);
            Show(sent , false);
        }
        else
        {
            Show(send , false);
            Show(sent , true);
        }


        Commit();
    }

    void Commit()
    {
        nameText.text = friendname;
        nameText.Commit();
    }

    void BtnPresent_Pressed()
    {
        Dictionary<string , string> messageparam = new Dictionary<string , string>();

        // Dalnotia and China use a fixed confirmation key, and Yes passes the user upward to an
        // "OnSelect" handler.
        if ((PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
                || (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA))
        {
            MsgBox.ShowYesNo(
                "@sendpresentconfirm2" ,
                delegate
            {
                SendMessageUpwards("OnSelect" , user);
            } ,
            delegate
            {
            });
        }
        else
        {
            // Other platforms choose between two format keys by the Kakao block flag, and put the
            // Kakao nickname into the prompt. The nickname also replaces friendname.
            bool isblock = GameManager.instance.GetMessageblockbyKakaoblock(user.kakaoid);

            friendname = GameManager.instance.GetNicknameByKakaoid(user.kakaoid);

            if (isblock)
            {
                msg1 = string.Format(STable.GetString("@kakaosendpresentkakaoblock") , friendname);
            }
            else
            {
                msg1 = string.Format(STable.GetString("@kakaosendpresent") , friendname);
            }

            MsgBox.ShowYesNo(
                msg1 ,
                delegate { SendMessageUpwards("OnSelect" , user); } ,
                delegate
                {
                });
        }
    }

    /// <summary>
    /// The buttons swap to sent only after the OK dialog is dismissed.
    /// </summary>
    void onSendImageMessageComplete()
    {
        MsgBox.ShowOk(
            "@kakaomessagesent" ,
            delegate
        {
            Show(send , false);
            Show(sent , true);
        } ,
            null ,
            "nice");
    }

    /// <summary>
    /// Maps Kakao status codes to string keys: "-16" and "-14" share the refused key, and any
    /// unlisted code falls back to the generic error key.
    /// </summary>
    void onSendImageMessageError(string status , string message)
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
            kakaomessageerror = "@kakaomessageerror";
        }

        MsgBox.ShowOk(kakaomessageerror , delegate 
        {
        } , "Txt_Notice");
    }
}
