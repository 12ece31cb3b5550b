/*
 * Checks the lobby's friend features: ranking lists, hearts, the weekly top three, adding friends,
 * invitations and friend pictures. Lobby seeds the server through a prepare callback under the
 * Sync lock, then logs in. China uses an id and password with the CH locale; other platforms use
 * the device account with the KR locale. Friend, Row and Rank build friends and read list rows.
 * Posted polls the server for effects that may arrive after the script's waits. Several tests
 * restart the client and wait so it reads changed PlayerPrefs or server data again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameSession;

namespace Game.Tests
{
    public class FriendTests
    {
        static GameSession Lobby(Action<GameServer.ServerState, GameServer.User> prepare, PlatformSetting.PLATFORM platform = PlatformSetting.PLATFORM.CHINA)
        {
            GameSession s = new GameSession(platform, platform == PlatformSetting.PLATFORM.CHINA ? LocalSettings.LOCAL.CH : LocalSettings.LOCAL.KR);
            PlayerPrefs.SetString("viewdate", DateTime.UtcNow.ToString("yyyy-MM-dd"));
            lock (s.Server.State.Sync)
            {
                // Outside China the account is keyed to the device's unique identifier, so the
                // Logo log-in button finds it without credentials.
                GameServer.User me = platform == PlatformSetting.PLATFORM.CHINA ? s.AddUser("dalle", "dalleid", "pw1") : s.Server.State.CreateUser(SystemInfo.deviceUniqueIdentifier, "dalle");
                prepare(s.Server.State, me);
            }
            if (platform == PlatformSetting.PLATFORM.CHINA)
            {
                s.LogIn("dalleid", "pw1");
                s.Do("wait 5");
            }
            else
            {
                s.Do("wait 2", "send Logo OMGLogIn_Pressed", "wait 6");
            }
            return s;
        }

        static GameServer.User Friend(GameServer.ServerState state, GameServer.User me, string nickname, int score)
        {
            // Each nickname gets its own device id. Only me gets the new user as a friend here.
            GameServer.User friend = state.CreateUser("device-" + nickname, nickname);
            friend.Score = score;
            state.AddFriend(me, friend);
            return friend;
        }

        static void Posted(GameSession s, Func<bool> done)
        {
            // Re-checks done under the Sync lock for up to 5000 ms, and fails the test if it never
            // becomes true.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => { lock (s.Server.State.Sync) { return done(); } }, 5000));
        }

        static string Row(string list, int n)
        {
            return "MainMenu/" + list + "/listitemPrefab(Clone)#" + n;
        }

        static string Rank(string row)
        {
            // Looks for rankingIcon0 to rankingIcon2 under the row and takes the first one found.
            // For example, "rankingIcon1" gives "medal1". If there is no medal icon, the rankNum
            // label text such as "4" is returned.
            GameObject medal = Enumerable.Range(0, 3).Select(i => Player.Host.Find(row + "/rankingIcon" + i)).FirstOrDefault(m => m != null);
            return medal != null ? "medal" + medal.name.Last() : Text(row + "/rankNum");
        }

        [Fact]
        public void J34_ListsShowFriendsTotalAndRecommendedRankedByScoreAndSwipe()
        {
            // Me has score 200, friend mimi 300, and coco 900. Coco is on the server but is not a
            // friend.
            using (GameSession s = Lobby((state, me) =>
            {
                me.Score = 200;
                Friend(state, me, "mimi", 300);
                state.CreateUser("device-coco", "coco").Score = 900;
            }))
            {
                string mimi = Row("listDlg_ch/listItems0.list", 1), me = Row("listDlg_ch/listItems0.list", 2);
                // In the friend list mimi (300) is first with the gold medal and dalle (200)
                // second. Only dalle's own row has the heart-accept toggle.
                Assert.Equal(("mimi", "300", "medal0"), (Text(mimi + "/nameText"), Text(mimi + "/scoreNumber"), Rank(mimi)));
                Assert.Equal(("dalle", "medal1"), (Text(me + "/nameText"), Rank(me)));
                Assert.True(s.Shows(me + "/Btn/BtnAcceptOnPoint_Me"));
                s.Do("send listDlg_ch Right_Pressed", "wait 1");
                Assert.False(s.Shows("MainMenu/listDlg_ch/listItems0.list"));
                string total = "MainMenu/listDlg_ch/listItems1.list/rankingitemPrefab(Clone)#";
                // The total list, one swipe to the right, ranks everyone by score: coco 900, mimi
                // 300, dalle 200. Dalle's own third row has no buttons.
                Assert.Equal(new[] { "coco", "mimi", "dalle" }, Enumerable.Range(1, 3).Select(i => Text(total + i + "/nameText")));
                Assert.False(s.Shows(total + "3/Btn"));
                s.Do("send listDlg_ch Right_Pressed", "wait 1");
                Assert.Equal("coco", Text("MainMenu/listDlg_ch/listItems2.list/recommendPrefeb(Clone)/nameText"));
                // Adding the recommended coco makes coco a friend on the server, hides the
                // recommendation and sends coco a type 13 message.
                s.Do("send MainMenu/listDlg_ch/listItems2.list/recommendPrefeb(Clone) BtnFriendAdd_Pressed", "wait 1");
                Assert.Contains(s.User("coco").UserId, s.User("dalle").Friends);
                Assert.False(s.Shows("MainMenu/listDlg_ch/listItems2.list/recommendPrefeb(Clone)"));
                Assert.Equal(13, s.User("coco").Messages.Single().Type);
                s.Do("send listDlg_ch Right_Pressed", "wait 1");
                // A third swipe returns to the friend list, where coco, now a friend at 900, comes
                // first.
                Assert.Equal("coco", Text(Row("listDlg_ch/listItems0.list", 1) + "/nameText"));
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J34_RanksAreSharedOnEqualScoresOutsideChinaAndMyRowIsPinnedBelowFourHigher()
        {
            Action<GameServer.ServerState, GameServer.User> five = (state, me) =>
            {
                // ToList forces the lazy Select. Without it, Friend would never run and no friends
                // would exist.
                new[] { 500, 500, 300, 100 }.Select((score, i) => Friend(state, me, "f" + i, score)).ToList();
            };
            using (GameSession s = Lobby(five, PlatformSetting.PLATFORM.DALNOTIA))
            {
                string list = "listDlg/listItems0.list";
                // Outside China, with four friends ahead, dalle's row is pinned at row 1 showing
                // rank 5. Rows 2 to 6 follow as Range(2, 5) reads them. The two 500s share medal0,
                // and 300 gets medal2 because rank 2 is skipped.
                Assert.Equal(("dalle", "5"), (Text(Row(list, 1) + "/nameText"), Rank(Row(list, 1))));
                Assert.Equal(new[] { "medal0", "medal0", "medal2", "4", "5" }, Enumerable.Range(2, 5).Select(i => Rank(Row(list, i))));
            }
            using (GameSession s = Lobby(five))
            {
                Assert.Equal("dalle", Text("MainMenu/listDlg_ch/listItems0.list/rankingitemPrefab(Clone)/nameText"));
                // In China the same scores get distinct ranks 1 to 5 in order, and dalle appears
                // in a separate rankingitemPrefab row.
                Assert.Equal(new[] { "medal0", "medal1", "medal2", "4", "5" }, Enumerable.Range(1, 5).Select(i => Rank(Row("listDlg_ch/listItems0.list", i))));
            }
            using (GameSession s = Lobby((state, me) => Friend(state, me, "f0", 100)))
            {
                // With only one friend ahead, the separate own-rank row is not shown.
                Assert.False(s.Shows("MainMenu/listDlg_ch/listItems0.list/rankingitemPrefab(Clone)"));
            }
        }

        [Fact]
        public void J35_AHeartBecomesTheFriendsMessageAndRefusingHeartsIsSaved()
        {
            using (GameSession s = Lobby((state, me) => { Friend(state, me, "mimi", 300); state.CreateUser("device-nemo", "nemo"); }))
            {
                string mimi = Row("listDlg_ch/listItems0.list", 1);
                s.Do("send " + mimi + " BtnSendPoint_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Posted(s, () => s.User("mimi").Messages.Count == 1);
                GameServer.Message heart = s.User("mimi").Messages.Single();
                // The heart arrives as message type 1 with Info 1 and dalle as sender. Mimi's
                // button switches from send to sent.
                Assert.Equal((1, 1, s.User("dalle").UserId), (heart.Type, heart.Info, heart.From));
                Assert.True(s.Shows(mimi + "/Btn/BtnSentPoint"));
                Assert.False(s.Shows(mimi + "/Btn/BtnSendPoint"));
                string me = Row("listDlg_ch/listItems0.list", 2);
                // Turning hearts off and on again goes through a confirm box each time. The
                // server's AllowMsg follows each change.
                s.Do("send " + me + " BtnAcceptOnPoint_Me_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Posted(s, () => !s.User("dalle").AllowMsg);
                Assert.True(s.Shows(me + "/Btn/BtnAcceptOffPoint_Me"));
                s.Do("send " + me + " BtnAcceptOffPoint_Me_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Posted(s, () => s.User("dalle").AllowMsg);
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J35_TheHeartWaitsTwoHoursAndAFriendRefusingHeartsGetsNone()
        {
            using (GameSession s = Lobby((state, me) => Friend(state, me, "mimi", 300)))
            {
                string mimi = Row("listDlg_ch/listItems0.list", 1) + "/Btn/";
                string key = "lastsenddate_" + s.User("mimi").UserId;
                // The last send time is stored as a float OADate. A float holds a value of this
                // size only to within about three minutes, which is less than the 10-minute
                // margins around two hours. 110 minutes ago still shows "sent"; 130 minutes ago
                // would allow a new heart.
                PlayerPrefs.SetFloat(key, (float)DateTime.UtcNow.AddMinutes(-110).ToOADate());
                s.Restart();
                s.Do("wait 9");
                Assert.True(s.Shows(mimi + "BtnSentPoint"));
                PlayerPrefs.SetFloat(key, (float)DateTime.UtcNow.AddMinutes(-130).ToOADate());
                // Past the two hours, a friend with AllowMsg off shows the refusing button instead
                // of send. Allowing hearts again restores send.
                s.User("mimi").AllowMsg = false;
                s.Restart();
                s.Do("wait 9");
                Assert.True(s.Shows(mimi + "BtnAcceptOffPoint_Friend"));
                Assert.False(s.Shows(mimi + "BtnSendPoint"));
                s.User("mimi").AllowMsg = true;
                s.Restart();
                s.Do("wait 9");
                Assert.True(s.Shows(mimi + "BtnSendPoint"));
            }
        }

        [Fact]
        public void J36_TheWeeklyTopThreeShowsOnceAWeek()
        {
            using (GameSession s = Lobby((state, me) =>
            {
                // The last checked week is the one before the current week, so the weekly dialog
                // is due at log-in.
                me.WeekRankCheckedWeek = state.CurrentWeek - 1;
                me.LastWeekScore = 500;
                me.PictureUrl = "5";
                Friend(state, me, "mimi", 0).LastWeekScore = 900;
                Friend(state, me, "coco", 0).LastWeekScore = 700;
                Friend(state, me, "dodo", 0).LastWeekScore = 300;
                state.FindByNickname("mimi").PictureUrl = "3";
            }))
            {
                Assert.Equal("weekRankDlg", s.Dialog);
                string[] shown = Enumerable.Range(1, 3).Select(i => Text("weekRankDlg/LastRanking/ListItem0" + i + "/Name") + " " + Text("weekRankDlg/LastRanking/ListItem0" + i + "/Score")).ToArray();
                // The top three is taken from last week's scores: mimi 900, coco 700, dalle 500.
                // Dodo's 300 drops out.
                Assert.Equal(new[] { "mimi 900", "coco 700", "dalle 500" }, shown);
                Func<int, string> photo = i => Player.Host.Find("weekRankDlg/LastRanking/ListItem0" + i + "/Photo_ch").GetComponent<tk2dSprite>().CurrentSprite.name;
                Assert.Equal(("Photo_China_01_03", "Photo_China_02_02"), (photo(1), photo(3)));
                // Dalle shows third, and myweekrank is 2, so that value counts from zero in this
                // case.
                Assert.Equal(2, GameManager.instance.myweekrank);
                s.Do("send weekRankDlg BtnClose_Pressed", "wait 1");
                // Closing the dialog stores the current week, so after a restart the dialog stays
                // hidden.
                Assert.Equal(s.Server.State.CurrentWeek, s.User("dalle").WeekRankCheckedWeek);
                s.Restart();
                s.Do("wait 9");
                Assert.False(s.Shows("MainMenu/weekRankDlg"));
                Assert.Equal("5", GameManager.instance.myInfo.pictureurl);
            }
        }

        [Fact]
        public void J37_AFriendAddedByNicknameJoinsTheListUnknownOrExistingOnesAreRefused()
        {
            using (GameSession s = Lobby((state, me) => state.CreateUser("device-mimi", "mimi").Score = 300))
            {
                Func<string, string> add = name =>
                {
                    // Each call opens the invitation dialog, types the nickname and presses OK. It
                    // captures the message box text, then closes every box so the next call starts
                    // again from the lobby.
                    s.Do("send MainMenu BtnInvitation_Pressed", "send invitationDlg_ohmygot FriendAdd_Pressed", "type FriendAddBox(Clone)/textfield1 " + name, "send FriendAddBox(Clone) BtnOk_Pressed", "wait 1");
                    string message = s.Message;
                    s.Do("send MsgBox(Clone) BtnOk_Pressed", "send FriendAddBox(Clone) BtnClose_Pressed", "send invitationDlg_ohmygot BtnClose_Pressed", "wait 1");
                    return message;
                };
                Assert.Equal(STable.GetString("@notfinduser"), add("nobody"));
                Assert.Equal(STable.GetString("@friendaddok"), add("mimi"));
                Assert.Equal("mimi", Text(Row("listDlg_ch/listItems0.list", 1) + "/nameText"));
                GameServer.Message added = s.User("mimi").Messages.Single();
                // A successful add also sends mimi a type 13 message from dalle.
                Assert.Equal(("dalle", 13), (added.FromName, added.Type));
                Assert.Equal(STable.GetString("@alreadyfriend"), add("mimi"));
                // The repeated add is refused with the already-friend message, and dalle still has
                // one friend.
                Assert.Single(s.User("dalle").Friends);
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J38_InvitationsGoBySmsWeChatAndKakaoAndAreCounted()
        {
            using (GameSession s = Lobby((state, me) => { }))
            {
                s.Do("send MainMenu BtnInvitation_Pressed", "send invitationDlg_ohmygot Phone_Pressed", "send invitationDlg_ohmygot WeChate_Pressed");
                // The SMS and WeChat buttons are checked only through the Android calls recorded
                // in AndroidJavaObject.calls.
                Assert.Contains("com.lorlevia.miming.MainActivity.sendSMS(" + STable.GetString("@smsmsg") + ")", AndroidJavaObject.calls);
                Assert.Contains("com.lorlevia.miming.MainActivity.sendWeChatLinkWithImg()", AndroidJavaObject.calls);
            }
            // A Guid makes the Kakao friend's id unique. The finally block removes it, logs out
            // and clears the friend list, because these Kakao objects are static and shared with
            // other tests.
            KakaoFriends.Friend mimi = new KakaoFriends.Friend { userid = "friendtest-" + Guid.NewGuid(), nickname = "mimi" };
            KakaoNativeExtension.Instance.accountFriends.Add(mimi);
            try
            {
                using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO))
                {
                    s.Do("wait 2", "send Logo KakaoLogin_Pressed", "wait 10", "send MainMenu BtnInvitation_Pressed", "wait 1");
                    string item = "invitationDlg_kakao/List/listitemPrefab(Clone)";
                    Assert.Equal("mimi", Text(item + "/nameText"));
                    s.Do("send " + item + " BtnInvitation_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                    Assert.Equal(STable.GetString("@kakaomessagesent"), s.Message);
                    Assert.Contains(KakaoNativeExtension.calls, c => c.StartsWith("KakaoNativeExtension.SendInviteImageMessage(974, " + mimi.userid));
                    // The Kakao log-in created the only server user, and the invitation raised its
                    // InviteCount to 1. The dialog count shows 1, and that friend's invite button
                    // is hidden.
                    Assert.Equal(1, s.Server.State.Users.Single().InviteCount);
                    s.Do("send MsgBox(Clone) BtnOk_Pressed");
                    Assert.Equal("1", Text("invitationDlg_kakao/Img/CountNow"));
                    Assert.False(s.Shows(item + "/BtnInvitation"));
                }
            }
            finally
            {
                KakaoNativeExtension.Instance.accountFriends.Remove(mimi);
                KakaoNativeExtension.Instance.Logout(null, null);
                KakaoFriends.Instance.clearFriends();
            }
        }

        [Fact]
        public void J39_FriendPicturesAreDownloadedFromTheServerAndCached()
        {
            using (GameSession s = Lobby((state, me) =>
            {
                Friend(state, me, "mimi", 300);
                // Appending "x" changes nopic's picture URL, so no cached file exists for it and
                // the read gives null.
                Friend(state, me, "nopic", 200).PictureUrl += "x";
            }, PlatformSetting.PLATFORM.DALNOTIA))
            {
                // Maps a URL to its cache file name by replacing every character not allowed in
                // file names with '_'. For example, each '/' becomes '_'.
                Func<string, string> file = u => Path.GetInvalidFileNameChars().Aggregate(u, (name, c) => name.Replace(c, '_'));
                Assert.Null(UnityHelperStatic.ReadTextureFromFile(file(s.User("nopic").PictureUrl)));
                string url = s.User("mimi").PictureUrl;
                Assert.StartsWith("http://127.0.0.1:", url);
                Texture shown = Player.Host.Find(Row("listDlg/listItems0.list", 1) + "/photo").GetComponent<Renderer>().material.mainTexture;
                Assert.Equal(64, shown.width);
                // The 64-pixel picture is both shown in mimi's row and found in the cache file.
                Assert.Equal(64, UnityHelperStatic.ReadTextureFromFile(file(url)).width);
            }
        }
    }
}
