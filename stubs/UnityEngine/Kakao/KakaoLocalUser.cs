// Stand-in for the Kakao SDK's KakaoLocalUser: the one local user signed in on this device.
public class KakaoLocalUser
{
    public static readonly KakaoLocalUser Instance = new KakaoLocalUser();

    public string userId = "88000001";
    public string nickName = "KakaoUser";
    public string hashedTalkUserId = "talk88000001";
    public string profileImageUrl = string.Empty;
    public string countryIso = "KR";
    public bool messageBlocked;
    public bool verified = true;
}
