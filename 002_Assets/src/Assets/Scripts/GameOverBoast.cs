/*
 * Drives the boast dialog, which shares a high-score, level-up or ranking-up message. Callers
 * choose the message type with SetType or SetRankingUp before opening it. Start decides by
 * platform and language which share buttons appear. On the DALNOTIA and CHINA platforms these are
 * phone with either Kakao (Korean) or WeChat (Chinese). Other platforms instead show a list of
 * friends. Each share button builds its text through GetMsg and sends nothing when the text is
 * empty.
 */
using System;
using DalleRix;
using UnityEngine;

public class GameOverBoast : ScriptBase
{
    public bool levelUp;

    public ListDlg listDlg;

    private MsgType type;

    /// <summary>
    /// The player the user overtook. It is set only through SetRankingUp and read only for
    /// ranking-up messages.
    /// </summary>
    private UserInfo_Simple other;

    public GameObject listitemPrefab;

    private Listbox listbox;

    private Link<Transform> phonbtn = new Link<Transform>("Btns/Phone");

    private Link<Transform> kakaobtn = new Link<Transform>("Btns/Kakao");

    private Link<Transform> wechatebtn = new Link<Transform>("Btns/WeChate");

    private Link<Transform> listdlgboast = new Link<Transform>("ListDlg");

    private void Awake()
    {
        listbox = base.transform.GetComponentInChildren<Listbox>();
    }

    private void Start()
    {
        // On DALNOTIA or CHINA with a language other than KR or CH, the share buttons are left as
        // they are; the list is hidden either way.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            if (LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
            {
                this.Show(phonbtn, true);
                this.Show(kakaobtn, true);
                this.Show(wechatebtn, false);
            }
            else if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
            {
                this.Show(phonbtn, true);
                this.Show(kakaobtn, false);
                this.Show(wechatebtn, true);
            }
            this.Show(listdlgboast, false);
        }
        else
        {
            this.Show(listdlgboast, true);
            this.Show(phonbtn, false);
            this.Show(kakaobtn, false);
            this.Show(wechatebtn, false);
            // Only the list-based platforms load friends, so the Kakao friend calls are not made
            // on DALNOTIA or CHINA.
            UpdateFriendList();
        }
    }

    private void Update()
    {
    }

    private void OnDialogShow()
    {
    }

    private void BtnGameoverEndMiddle_Pressed()
    {
        LoadingGUI.StartLoad("MainMenu");
    }

    /// <summary>
    /// Sets the type both on the embedded list dialog and locally, so GetMsg and the list use the
    /// same message type.
    /// </summary>
    public void SetType(MsgType type)
    {
        listDlg.SetMessageType(type);
        this.type = type;
    }

    /// <summary>
    /// Needed for ranking-up boasts, because their message also names the overtaken player and that
    /// player's score.
    /// </summary>
    public void SetRankingUp(UserInfo_Simple other)
    {
        listDlg.SetMessageType(MsgType.BoastRankingUp);
        this.other = other;
        type = MsgType.BoastRankingUp;
    }

    /// <summary>
    /// The flag only chooses between the "kakao" and "sms" string templates. The level-up message
    /// shows level + 1, the level just reached. Any other type falls through to an empty string,
    /// which the send handlers treat as nothing to send.
    /// </summary>
    private string GetMsg(bool kakao)
    {
        UserInfo myInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo;
        if (kakao)
        {
            if (type == MsgType.BoastHighScore)
            {
                return string.Format(STable.GetString("@boasthighscorekakao"), myInfo.nickname, myInfo.score);
            }
            if (type == MsgType.BoastLevelUp)
            {
                return string.Format(STable.GetString("@boastlevelupkakao"), myInfo.nickname, myInfo.level + 1);
            }
            if (type == MsgType.BoastRankingUp)
            {
                return string.Format(STable.GetString("@boastrankingupkakao"), new object[4]
                {
                    myInfo.nickname,
                    myInfo.score,
                    other.nickname,
                    other.score,
                });
            }
        }
        else
        {
            if (type == MsgType.BoastHighScore)
            {
                return string.Format(STable.GetString("@boasthighscoresms"), myInfo.nickname, myInfo.score);
            }
            if (type == MsgType.BoastLevelUp)
            {
                return string.Format(STable.GetString("@boastlevelupsms"), myInfo.nickname, myInfo.level + 1);
            }
            if (type == MsgType.BoastRankingUp)
            {
                return string.Format(STable.GetString("@boastrankingupsms"), new object[4]
                {
                    myInfo.nickname,
                    myInfo.score,
                    other.nickname,
                    other.score,
                });
            }
        }
        return string.Empty;
    }

    private void Kakao_Pressed()
    {
        string text = GetMsg(true);
        if (!string.IsNullOrEmpty(text))
        {
            SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.SendKakaoLink(text, STable.GetString("@appname"));
        }
    }

    private void Phone_Pressed()
    {
        string text = GetMsg(false);
        if (!string.IsNullOrEmpty(text))
        {
            SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.SendSMS(text);
        }
    }

    private void WeChate_Pressed()
    {
        if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.WeChatOpenSetting)
        {
            // WeChat reuses the Kakao-form text. If WeChatOpenSetting is off, a notice is shown
            // instead of sending.
            string text = GetMsg(true);
            if (!string.IsNullOrEmpty(text))
            {
                SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.SendWeChatLink(text);
            }
        }
        else
        {
            MsgBox.ShowOk("@notyetwechat", null, "badgard", null);
        }
    }

    private void AddFriendItem(KakaoFriends.Friend friend)
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(listitemPrefab);
        FriendItem_Boast item = obj.GetComponent<FriendItem_Boast>();
        item.setFriendInfoKakao(friend);
        listbox.AddItem(obj);
    }

    /// <summary>
    /// Cached friends are used directly. Otherwise they are requested asynchronously and added in
    /// onFriendsComplete; the error callback does nothing, so the list stays empty.
    /// </summary>
    private void UpdateFriendList()
    {
        listbox.Clear();
        if (KakaoFriends.Instance.hasFriends())
        {
            SetKakaoFriendItem();
        }
        else
        {
            KakaoNativeExtension.Instance.Friends(onFriendsComplete, onFriendsError);
        }
    }

    private void onFriendsComplete()
    {
        SetKakaoFriendItem();
    }

    private void onFriendsError(string status, string message)
    {
    }

    /// <summary>
    /// Only app friends that GameManager also knows by their Kakao id get a row.
    /// </summary>
    private void SetKakaoFriendItem()
    {
        int count = KakaoFriends.Instance.appFriends.Count;
        for (int i = 0; i < count; i++)
        {
            KakaoFriends.Friend friend = KakaoFriends.Instance.appFriends[i];
            if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetFriendbykakaId(friend.userid) != null)
            {
                AddFriendItem(friend);
            }
        }
    }
}
