/*
 * Dialog that lists Kakao friends for invitation and shows the invites sent so far against a gauge
 * with a target of 30. Awake caches the listbox before Start fills it. The friend list is fetched
 * from Kakao on first use and reused after that. On platforms other than DALNOTIA and CHINA, a
 * player who is not a Kakao user sees the kakaonouser panel instead of the invite images. Each
 * show refreshes the count.
 */
using UnityEngine;
using System.Collections;

public class FriendInviteKakaoDlg : ScriptBase
{
    public GameObject listitemPrefab;
    Listbox listbox;
    public GameObject kakaonouser;

    #region Link Button

    Link<Transform> lists = new Link<Transform>("List");
    Link<Transform> loadingwait = new Link<Transform>("loadingwait");
    Link<UITextMesh> invitationcount = new Link<UITextMesh>("Img/CountNow");
    Link<tk2dFillUpSprite> inviteRate = new Link<tk2dFillUpSprite>("Img/Invitegauge/Gauge");
    Link<Transform> imgs = new Link<Transform>("Img");

    #endregion

    /// <summary>
    /// Done in Awake so the listbox exists before Start calls UpdateFriendList.
    /// </summary>
    void Awake()
    {
        listbox = transform.GetComponentInChildren<Listbox>();
    }

    // Use this for initialization
    void Start()
    {
        this.UpdateFriendList();

        // On DALNOTIA and CHINA the panel and images keep their prefab state.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || 
            PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
        }
        else
        {
            if (!GameManager.instance.kakaotalkuser)
            {
                // 카카오유저가 아니면.
                kakaonouser.SetActive(true);

                Show<Transform>(imgs, false);
            }
            else
            {
                kakaonouser.SetActive(false);

                Show<Transform>(imgs, true);
            }
        }
       
    }

    void OnDialogShow()
    {

        kakaoinvitationcount();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void kakaoinvitationcount()
    {
        Get<UITextMesh>(invitationcount).text = GameManager.instance.kakaoinvitecount.ToString();
        Get<UITextMesh>(invitationcount).Commit();

        // The float division fills the gauge in proportion to 30: 15 invites give 0.5 and 30 give
        // a full bar. Above 30 the rate exceeds 1.
        Get<tk2dFillUpSprite>(inviteRate).Rate = GameManager.instance.kakaoinvitecount / 30f;
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(gameObject);
    }
    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so each item is added immediately.
    /// The 0.05 s wait comes after the add and does not space items apart.
    /// </summary>
    IEnumerator AddFriendItem(KakaoFriends.Friend friend)
    {
        GameObject friendItemObj = (GameObject)Instantiate(listitemPrefab);

        FriendItem_Invitation friendItemInvitation = friendItemObj.GetComponent<FriendItem_Invitation>();
        friendItemInvitation.setFriendInfoKakao(friend);

        listbox.AddItem(friendItemObj);

        yield return new WaitForSeconds(0.05f);
    }

    #region  Kakao

    private void UpdateFriendList()
    {
        listbox.Clear();

        // With no cached friends the Kakao request is asynchronous, and the list is filled in
        // onFriendsComplete.
        if (!KakaoFriends.Instance.hasFriends())
        {
            KakaoNativeExtension.Instance.Friends(onFriendsComplete, onFriendsError);
        }
        else
        {
            this.SetKakaoFriendItem();
        }


    }

    private void onFriendsComplete()
    {
        this.SetKakaoFriendItem();
    }

    /// <summary>
    /// Errors are ignored, so the list stays empty.
    /// </summary>
    private void onFriendsError(string status, string message)
    {
        // noop
    }

    private void SetKakaoFriendItem()
    { 
        // The loop covers the account's whole friends list, one coroutine per friend.
        int friendCount = KakaoFriends.Instance.appFriends.Count;
        int accountFriendCount = KakaoFriends.Instance.friends.Count;
        KakaoFriends.Friend kakaoFriend = null;
        for (int i = 0; i < accountFriendCount; i++)
        {

            kakaoFriend = KakaoFriends.Instance.friends[i]; StartCoroutine(AddFriendItem(kakaoFriend));

        }


    }



    #endregion


}
