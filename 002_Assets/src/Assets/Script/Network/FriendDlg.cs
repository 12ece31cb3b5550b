using UnityEngine;
using DalleRix;
using System;

/// <summary>
/// Friend picker. The chosen friend, or null when closed without a choice, is reported through
/// onSelected.
/// </summary>
public class FriendDlg : MonoBehaviour
{
    public GameObject listitemPrefab;
    public Listbox listbox;

    public Action<UserInfo_Simple> onSelected;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDialogShow()
    {
        // Dalnotia and China list friends from GameManager. Every other platform lists Kakao
        // friends.
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA || 
			PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            // 실제 친구 목록
            this.Invalidate();
        }
        else
        {
            UpdateFriendList();
        }


    }

    void BtnClose_Pressed()
    {
        Dialog.Close(gameObject);
        // onSelected must be assigned before the dialog can close. Null tells the caller nothing
        // was picked.
        onSelected.Invoke(null);
    }

    internal void AddFriend(UserInfo_Simple user)
    {
        var o = Instantiate(listitemPrefab) as GameObject;
        var li = o.GetComponent<ListItemPresent>();
        li.Set(user);
        listbox.AddItem(o);
    }

    public void Invalidate()
    {
        listbox.Clear();
        var me = GameManager.instance.myInfo;
        var friends = GameManager.instance.GetSortedPeople(ListType.friend);
        foreach (var user in friends)
        {
            // The sorted list can include the player, who is left out.
            if (user.userid != me.userid)
            {
                AddFriend(user);
            }
        }
        // Committed once, after every row has been added.
        listbox.Commit();
    }


    public void OnSelect(UserInfo_Simple user)
    {
        Dialog.Close(gameObject);
        onSelected.Invoke(user);

    }

    private void AddFriendItem(KakaoFriends.Friend friend)
    {
        GameObject o = (GameObject)Instantiate(listitemPrefab);

        ListItemPresent li = o.GetComponent<ListItemPresent>();
        li.setFriendInfoKakao(friend);

        listbox.AddItem(o);
    }

    #region kakao.2016-06-03

    private void UpdateFriendList()
    {
        listbox.Clear();

        // Kakao is queried only while its cache is empty. Otherwise rows are built straight from
        // the cache.
        if (!KakaoFriends.Instance.hasFriends())
        {
            KakaoNativeExtension.Instance.Friends(onFriendsComplete, onFriendsError);
        }
        else
        {
            SetKakaoFriendItem();
        }


    }

    private void onFriendsComplete()
    {
        SetKakaoFriendItem();
    }

    /// <summary>
    /// On failure the list stays empty.
    /// </summary>
    private void onFriendsError(string status, string message)
    {
        // noop
    }

    private void SetKakaoFriendItem()
    {
        //app 친구 리스트 
        int friendCount = KakaoFriends.Instance.appFriends.Count;
        int accountFriendCount = KakaoFriends.Instance.friends.Count;

        KakaoFriends.Friend kakaoFriend = null;
        for (int i = 0; i < friendCount; i++)
        {
            kakaoFriend = KakaoFriends.Instance.appFriends[i];

            // Only app friends whose Kakao id GameManager also knows get a row.
            var friend = GameManager.instance.GetFriendbykakaId(kakaoFriend.userid);
            if (friend != null)
            {
                this.AddFriendItem(kakaoFriend);

            }

        }
    }

    #endregion

}
