// Stand-in for the Kakao SDK's KakaoFriends: the friend lists loaded by KakaoNativeExtension.Friends.
using System.Collections.Generic;

public class KakaoFriends
{
    public class Friend
    {
        public string userid;
        public string nickname;
        public string profileImageUrl = string.Empty;
        public bool messageBlocked;
    }

    public static readonly KakaoFriends Instance = new KakaoFriends();

    public readonly List<Friend> appFriends = new List<Friend>();
    public readonly List<Friend> friends = new List<Friend>();

    public bool hasFriends()
    {
        return appFriends.Count > 0 || friends.Count > 0;
    }

    public void clearFriends()
    {
        appFriends.Clear();
        friends.Clear();
    }
}
