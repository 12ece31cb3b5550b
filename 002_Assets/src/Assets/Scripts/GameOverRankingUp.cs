/*
 * Shows the ranking-up dialog: the player's move from oldrank to newrank beside the friend now one
 * place below. The game-over dialog sets the rank fields, levelUp and levelUpDlg before opening
 * it. When levelUp is set, the exit buttons give way to one that opens the level-up dialog.
 * Boasting either opens the shared boast dialog (DALNOTIA and CHINA) or, after a yes/no
 * confirmation, sends a Kakao image message to that friend. The buttons then switch to the "sent"
 * state on success, or show an error text picked from the returned status.
 */
using System.Collections.Generic;
using DalleRix;
using UnityEngine;

public class GameOverRankingUp : ScriptBase
{
    public bool levelUp;

    public int oldrank;

    public int newrank;

    public GameObject levelUpDlg;

    public GameObject boastDlg;

    private GameObject btnEnd;

    private GameObject btnBoast;

    private GameObject btnShowLevelUp;

    private GameObject btnboastsent;

    private RankUpItem itemMe;

    private RankUpItem itemOther;

    private UserInfo_Simple me;

    private UserInfo_Simple other;

    public string kakaoId;

    public string playername;

    public string playerscore;

    private string msg = string.Empty;

    public string kakaomessageerror = string.Empty;

    private Link<Transform> bntboast = new Link<Transform>("BtnGameoverBoast");

    private Link<Transform> bntboastsent = new Link<Transform>("BtnGameoverBoastSent");

    private void Awake()
    {
        btnEnd = base.transform.FindChild("BtnGameoverEnd").gameObject;
        btnBoast = base.transform.FindChild("BtnGameoverBoast").gameObject;
        btnShowLevelUp = base.transform.FindChild("BtnGameoverShowLevelUp").gameObject;
        btnboastsent = base.transform.FindChild("BtnGameoverBoastSent").gameObject;
        itemMe = base.transform.FindChild("ListItemMe").GetComponent<RankUpItem>();
        itemOther = base.transform.FindChild("ListItemOther").GetComponent<RankUpItem>();
    }

    private void Start()
    {
        // Only on the KAKAO platform are the sender name, score and confirmation text prepared.
        // The confirmation names the overtaken friend by nickname.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
        {
            playerscore = Board.instance.newscore.ToString();
            playername = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.kakaoNickname;
            string nicknameByKakaoid = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetNicknameByKakaoid(other.kakaoid);
            msg = string.Format(STable.GetString("@kakaoconfirmboastrankingup"), nicknameByKakaoid);
        }
    }

    private void Update()
    {
    }

    private void OnDialogShow()
    {
        btnEnd.SetActive(!levelUp);
        btnBoast.SetActive(!levelUp);
        btnShowLevelUp.SetActive(levelUp);
        me = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo;
        // The friend at newrank + 1 is the one just overtaken. Their row is shown moving from
        // newrank down to newrank + 1, beside the player's move from oldrank to newrank.
        other = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPeopleByRank(ListType.friend, newrank + 1);
        itemMe.Set(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo, oldrank, newrank);
        itemOther.Set(other, newrank, newrank + 1);
        // On platforms other than DALNOTIA and CHINA, with no level-up pending, a friend whose
        // allowmsg is false gets the "sent" button in place of Boast.
        if (PlatformSetting.currentPlatform != PlatformSetting.PLATFORM.DALNOTIA && PlatformSetting.currentPlatform != PlatformSetting.PLATFORM.CHINA && !levelUp)
        {
            if (other.allowmsg)
            {
                this.Show(bntboast, true);
                this.Show(bntboastsent, false);
            }
            else
            {
                this.Show(bntboast, false);
                this.Show(bntboastsent, true);
            }
        }
    }

    private void BtnGameoverEnd_Pressed()
    {
        LoadingGUI.StartLoad("MainMenu");
    }

    private void BtnGameoverBoast_Pressed()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            GameOverBoast gameOverBoast = boastDlg.GetComponent<GameOverBoast>();
            gameOverBoast.SetRankingUp(other);
            Dialog.DoModal(boastDlg);
            return;
        }
        // The friend's id is copied before the confirmation box opens, so the send inside the yes
        // callback uses it. The sender name and score are only added to the message arguments once
        // the user confirms; choosing no sends nothing.
        kakaoId = other.kakaoid;
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        MsgBox.ShowYesNo(msg, delegate
        {
            dictionary.Add("sender_nick", playername);
            dictionary.Add("score", playerscore);
            KakaoNativeExtension.Instance.SendImageMessage("1003", kakaoId, string.Empty, string.Empty, dictionary, delegate
            {
                onSendImageMessageComplete();
            }, delegate(string status, string message)
            {
                onSendImageMessageError(status, message);
            });
        }, delegate
        {
        });
    }

    private void BtnGameoverShowLevelUp_Pressed()
    {
        Dialog.DoModal(levelUpDlg);
    }

    /// <summary>
    /// The Boast-to-sent button swap waits until the user dismisses the confirmation box.
    /// </summary>
    private void onSendImageMessageComplete()
    {
        MsgBox.ShowOk("@kakaomessagesent", delegate
        {
            this.Show(bntboast, false);
            this.Show(bntboastsent, true);
        });
    }

    /// <summary>
    /// Each listed status picks its own string key, with two statuses sharing one; any other status
    /// uses the general error text. The chosen key is kept in kakaomessageerror and shown in an Ok
    /// box.
    /// </summary>
    private void onSendImageMessageError(string status, string message)
    {
        if (status == "-16")
        {
            kakaomessageerror = "@kakaorejectmessage";
        }
        else if (status == "-14")
        {
            kakaomessageerror = "@kakaorejectmessage";
        }
        else if (status == "-11")
        {
            kakaomessageerror = "@kakaosignoutuser";
        }
        else if (status == "-10")
        {
            kakaomessageerror = "@kakaonoid";
        }
        else
        {
            kakaomessageerror = "@kakaomessageerror";
        }
        MsgBox.ShowOk(kakaomessageerror, delegate
        {
        });
    }
}
