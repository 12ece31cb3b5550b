// Stand-in for the Kakao SDK's KakaoResponseHandler: the callback types and the log-in callbacks the SDK answers through.
public class KakaoResponseHandler
{
    public delegate void delegateComplete();
    public delegate void delegateError(string status, string message);
    public delegate void delegateTokens(string accessToken, string refreshToken);
    public delegate void delegateAuthorized(bool authorized);
    public delegate void delegateFriendsComplete();
    public delegate void delegateFriendsError(string status, string message);

    public static readonly KakaoResponseHandler Instance = new KakaoResponseHandler();

    public delegateComplete loginComplete;
    public delegateError loginError;
}
