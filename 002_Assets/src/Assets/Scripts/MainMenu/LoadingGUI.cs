/*
 * Shows the loading screen between scenes and switches to the target scene once friend data is
 * ready. StartLoad stores the target in a static field and opens the Loading scene. That scene's
 * Start picks a background and a random tip, prepares item, pet and mission data, and starts
 * DoLoad. DoLoad sends platform-specific friend requests, waits until
 * GameManager.instance.friendListInited is true, then loads the target scene asynchronously. On
 * KAKAO the friend IDs come from KakaoFriends, either cached or after a native fetch, and are sent
 * to the server joined by semicolons.
 */
using UnityEngine;
using System.Collections;
using DalleRix;
using System.Collections.Generic;
using System.Text;

public class LoadingGUI : ScriptBase
{
    /// <summary>
    /// Static so it survives the scene change: StartLoad writes it, and the new Loading scene's
    /// Start and DoLoad read it.
    /// </summary>
    static string loadingScene;

    Link<Transform> Bg_lobby = new Link<Transform>("Bg_lobby");
    Link<Transform> Bg_game = new Link<Transform>("Bg_game");

    Link<UITextMesh> txt = new Link<UITextMesh>("Txt");

    public static void StartLoad(string sceneName)
    {
        // Unity's LoadLevel takes effect after the current frame, so the assignment on the next
        // line still happens before the Loading scene's Start reads loadingScene.
        Application.LoadLevel("Loading");
        loadingScene = sceneName;
    }

    void Start()
    {
        if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA ||
            PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA ||
            PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO )
        {
            // Only the MainMenu and Game targets choose a background; any other target leaves both
            // objects as the scene set them.
            if( loadingScene == "MainMenu")
            {
                Show(Bg_lobby, true);
                Show(Bg_game, false);
            }
            else if( loadingScene == "Game")
            {
                Show(Bg_lobby, false);
                Show(Bg_game, true);
            }
        }

        ItemTable.LoadIfNeeded();

        PetManager.Init();

        MissionTable.LoadIfNeeded();

        Dialog.Clear();

        // Seeding from the frame counter makes the tip picked below vary between loads.
        Random.seed = Time.renderedFrameCount;

        TextAsset ta = null;

        if( LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
        {
            ta = Resources.Load("txt/loadingtext_ch") as TextAsset;
        }
        else if( LocalSettings.localLanguage == LocalSettings.LOCAL.EN )
        {
            ta = Resources.Load("txt/loadingtext_en") as TextAsset;
        }
        else
        {
            ta = Resources.Load("txt/loadingtext") as TextAsset;
        }

        // Each line of the text asset is one tip. Random.Range with int bounds excludes the
        // maximum, so a file of 3 lines gives index 0, 1 or 2. A literal backslash-n inside a line
        // becomes a real line break.
        string[] txtArray = ta.text.Split('\n');
        int rand = UnityEngine.Random.Range(0, txtArray.Length);
        string loadingtext = txtArray[rand].Replace("\\n", "\n");

        Get(txt).text = loadingtext;
        Get(txt).Commit();

        StartCoroutine(DoLoad(loadingScene));
    }

    public void startdoload( string sceneName )
    {
        StartCoroutine(DoLoad(sceneName));
    }

	IEnumerator DoLoad(string sceneName)
	{
		yield return new WaitForSeconds (1.0f);

		// This keys off the static loadingScene, not the sceneName argument. Going to MainMenu
		// clears friendListInited so that the friend list is requested again.
		if (loadingScene == "MainMenu"){
			GameManager.instance.friendListInited = false;
			GameManager.instance.msgcheker();
		}

		if( !GameManager.instance.friendListInited )
		{
            if ((PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA) ||
                (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA))
            {
                Device.instance.GetFriendsPhoneNumber(
			        (string phonelist) =>{
				        // The error callbacks here and below do nothing, so a failed request
				        // leaves friendListInited as it was.
				        Request<FriendList>(null, new Req("account/getfriends", "phonelist", phonelist ),
					        res =>	{
						        GameManager.instance.InitFriends(res);
						        GameManager.instance.InitTotalRankings(res);
					        },
					        err => {
					        }
				        );
			        }
		        );

                if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
                {
                    Request<RecommendFriendResponse>(null, new Req("account/RecommendFriend"),
                        res =>
                        {
                            GameManager.instance.InitRecommendFriends(res);
                        },
                        err =>
                        {
                        }
                        );
                }
            }else if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO )
            {
                // A saved guest login on KAKAO asks for friends with an empty phone list instead
                // of using Kakao data.
                int loggedingeust = PlayerPrefs.GetInt("guestloggedin", 0);
                if (loggedingeust == 1)
                {
                    Request<FriendList>(null, new Req("account/getfriends", "phonelist", string.Empty),
                        res => {
                            GameManager.instance.InitFriends(res);
                        },
                        err => {
                        }
                        );
                }
                else
                {
                    // Uses the cached Kakao friend list if there is one; otherwise it fetches the
                    // list natively first, and both the success and error callbacks go on to the
                    // server request.
                    if (KakaoFriends.Instance.hasFriends())
                    {
                        RequestKakaoFriendInfoFromServer();
                    }
                    else
                    {
                        KakaoNativeExtension.Instance.Friends(onFriendsComplete, onFriendsError);
                    }
                }
            }		
		}
		
		// Holds the scene switch one frame at a time until friendListInited becomes true. This
		// file never sets the flag, and the loop has no timeout.
		while( !GameManager.instance.friendListInited )
		{
			yield return null;
		}
		
		// Polls the async load every frame; the coroutine ends when isDone reports the new scene
		// loaded.
		AsyncOperation loadingOper = Application.LoadLevelAsync(sceneName);
		while (!loadingOper.isDone)
		{
			yield return null;
		}
	}

    void onFriendsComplete()
    {
        RequestKakaoFriendInfoFromServer();
    }

    /// <summary>
    /// Also continues to the server request, which then sends whatever app friends KakaoFriends
    /// holds, possibly none.
    /// </summary>
    void onFriendsError(string status, string message)
    {
        RequestKakaoFriendInfoFromServer();
    }

    void AddFriendItem(KakaoFriends.Friend friend)
    {
    }

    /// <summary>
    /// Joins the user IDs of app friends with semicolons. For example, IDs 11, 22 and 33 give
    /// "11;22;33", and with no app friends an empty string is sent.
    /// </summary>
    void RequestKakaoFriendInfoFromServer()
    {
        int appFriendCnt = KakaoFriends.Instance.appFriends.Count;
        int nonAppFriendCnt = KakaoFriends.Instance.friends.Count;

        KakaoFriends.Friend friend = null;

        StringBuilder sb = null;

        for (int i = 0; i < appFriendCnt; ++i)
        {
            friend = KakaoFriends.Instance.appFriends[i];

            if (sb == null)
            {
                sb = new StringBuilder();
                sb.Append(friend.userid);
            }
            else
            {
                sb.Append(";");
                sb.Append(friend.userid);
            }
        }

        string friendInfo = string.Empty;
        if (sb != null)
        {
            friendInfo = sb.ToString();
        }

        Request<FriendList>(null, new Req("/account/getkakaofriends", "kakaoidlist", friendInfo),
            res =>
            {
                GameManager.instance.InitFriends(res);
            },
            err =>
            {
            }
        );
    }
}
