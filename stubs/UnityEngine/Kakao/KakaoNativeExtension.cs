// Stand-in for the Kakao SDK's KakaoNativeExtension: signs in the local user (its token kept in a file beside the PlayerPrefs, as the SDK's token cache), loads the account's friends and sends messages, recording each call in KakaoNativeExtension.calls and answering at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class KakaoNativeExtension
{
    public static readonly KakaoNativeExtension Instance = new KakaoNativeExtension();
    public static readonly List<string> calls = new List<string>();

    public bool authorized;
    public string failStatus;
    public readonly List<KakaoFriends.Friend> accountAppFriends = new List<KakaoFriends.Friend>();
    public readonly List<KakaoFriends.Friend> accountFriends = new List<KakaoFriends.Friend>();

    string accessToken = string.Empty;

    public void Init(KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateTokens onTokens)
    {
        Record("Init");
        string cache = TokenCachePath;
        if (failStatus == null && cache != null && File.Exists(cache))
        {
            authorized = true;
            onTokens?.Invoke(File.ReadAllText(cache), string.Empty);
        }
        onComplete?.Invoke();
    }

    public void Authorized(KakaoResponseHandler.delegateAuthorized onAuthorized)
    {
        Record("Authorized");
        onAuthorized?.Invoke(authorized);
    }

    public void updateTokenCache(string accessToken, string refreshToken)
    {
        Record("updateTokenCache", accessToken, refreshToken);
        this.accessToken = accessToken ?? string.Empty;
        KeepTokens();
    }

    public bool hasValidTokenCache()
    {
        return authorized && accessToken.Length > 0;
    }

    public void Login(KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateError onError)
    {
        Record("Login");
        KakaoResponseHandler handler = KakaoResponseHandler.Instance;
        handler.loginComplete = onComplete;
        handler.loginError = onError;
        if (failStatus == null)
        {
            authorized = true;
            accessToken = "access-" + KakaoLocalUser.Instance.userId;
            KeepTokens();
        }
        Answer(() => handler.loginComplete?.Invoke(), (status, message) => handler.loginError?.Invoke(status, message));
    }

    public void Logout(KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateError onError)
    {
        Record("Logout");
        SignOut();
        Answer(() => onComplete?.Invoke(), (status, message) => onError?.Invoke(status, message));
    }

    public void Unregister(KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateError onError)
    {
        Record("Unregister");
        SignOut();
        Answer(() => onComplete?.Invoke(), (status, message) => onError?.Invoke(status, message));
    }

    public void LocalUser(KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateError onError)
    {
        Record("LocalUser");
        if (!authorized)
        {
            onError?.Invoke("-1", "not logged in");
            return;
        }
        Answer(() => onComplete?.Invoke(), (status, message) => onError?.Invoke(status, message));
    }

    public void Friends(KakaoResponseHandler.delegateFriendsComplete onComplete, KakaoResponseHandler.delegateFriendsError onError)
    {
        Record("Friends");
        if (failStatus == null)
        {
            KakaoFriends friends = KakaoFriends.Instance;
            friends.clearFriends();
            friends.appFriends.AddRange(accountAppFriends);
            friends.friends.AddRange(accountFriends);
        }
        Answer(() => onComplete?.Invoke(), (status, message) => onError?.Invoke(status, message));
    }

    public void SendImageMessage(string templateId, string receiverId, string imageUrl, string executeUrl, Dictionary<string, string> metaInfo,
        KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateError onError)
    {
        Record("SendImageMessage", templateId, receiverId, imageUrl, executeUrl, Format(metaInfo));
        Answer(() => onComplete?.Invoke(), (status, message) => onError?.Invoke(status, message));
    }

    public void SendInviteImageMessage(string templateId, string receiverId, string imageUrl, Dictionary<string, string> metaInfo,
        KakaoResponseHandler.delegateComplete onComplete, KakaoResponseHandler.delegateError onError)
    {
        Record("SendInviteImageMessage", templateId, receiverId, imageUrl, Format(metaInfo));
        Answer(() => onComplete?.Invoke(), (status, message) => onError?.Invoke(status, message));
    }

    public void ShowAlertMessage(string message)
    {
        Record("ShowAlertMessage", message);
    }

    void SignOut()
    {
        if (failStatus == null)
        {
            authorized = false;
            accessToken = string.Empty;
            KeepTokens();
        }
    }

    static string TokenCachePath
    {
        get { return string.IsNullOrEmpty(PlayerPrefs.filePath) ? null : PlayerPrefs.filePath + ".kakao"; }
    }

    void KeepTokens()
    {
        string cache = TokenCachePath;
        if (cache == null)
        {
            return;
        }
        if (authorized && accessToken.Length > 0)
        {
            File.WriteAllText(cache, accessToken);
        }
        else
        {
            File.Delete(cache);
        }
    }

    /// <summary>
    /// The callback runs at once, inside the calling method, and failStatus alone picks success or
    /// error, while the real SDK answers later, after the native side replies.
    /// </summary>
    void Answer(Action onComplete, Action<string, string> onError)
    {
        if (failStatus == null)
        {
            onComplete();
        }
        else
        {
            onError(failStatus, "failed");
        }
    }

    static string Format(Dictionary<string, string> metaInfo)
    {
        return metaInfo == null ? string.Empty : string.Join("&", metaInfo.Select(e => e.Key + "=" + e.Value));
    }

    static void Record(string method, params string[] args)
    {
        lock (calls)
        {
            calls.Add("KakaoNativeExtension." + method + "(" + string.Join(", ", args) + ")");
        }
    }
}
