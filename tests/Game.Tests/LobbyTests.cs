/*
 * Checks the lobby reached after login: the HUD values, the chain of popups opened on entry,
 * notices, options, coupons and account actions. Each test seeds server state through SignedIn's
 * prepare callback, or directly under the state's lock. It then drives the UI with send, type and
 * key commands and compares dialogs, texts and server fields. The static import of GameSession
 * gives the tests SignedIn and Text.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameSession;

namespace Game.Tests
{
    public class LobbyTests
    {
        static GameSession Lobby(Action<GameServer.ServerState, GameServer.User> prepare = null)
        {
            return SignedIn(prepare, "wait 4");
        }

        static void AddNotice(GameServer.ServerState state, string title)
        {
            // NextNoticeId is post-incremented, so each notice gets its own id; the content is the
            // title plus " content", which the notice test reads back.
            state.Notices.Add(new GameServer.Notice { Id = state.NextNoticeId++, Title = title, Content = title + " content", Date = DateTime.UtcNow });
        }

        [Fact]
        public void J8_LobbyStartShowsTheHudAndRunsItsChecksToTheServerMessage()
        {
            // A static field, so it is set before the session starts; later it is checked to be
            // cleared once shown.
            MainMenuGUI.servermsg = "welcome back";
            using (GameSession s = Lobby((state, user) =>
            {
                user.Coin = 1234;
                user.Cash = 56;
                // A week one behind makes the week-ranking dialog due; adding the user's picture
                // URL to WebViews makes the web view show that picture.
                user.WeekRankCheckedWeek = state.CurrentWeek - 1;
                state.Settings.WebViews.Add(user.PictureUrl);
                AddNotice(state, "Hello");
            }))
            {
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal("1234", Text("MainMenu/Coin"));
                Assert.Equal("56", Text("MainMenu/Cash"));
                Assert.Equal("5", Text("MainMenu/lifeBar/Count"));
                Assert.True(s.Shows("WebWiew"));
                Assert.Equal(64, Player.Host.Find("MainMenu/WebWiew/Picture").GetComponent<Renderer>().material.mainTexture.width);
                // Closing each popup opens the next: web view, week ranking, daily reward, lobby
                // help, notices and finally the server message.
                s.Do("send WebWiew Btn_NoViewToday_Pressed", "wait 1");
                Assert.Equal("weekRankDlg", s.Dialog);
                s.Do("send weekRankDlg BtnClose_Pressed", "wait 1");
                // Closing the week ranking records the current week on the server.
                Assert.Equal(s.Server.State.CurrentWeek, s.User("dalle").WeekRankCheckedWeek);
                Assert.Equal("dailyRewardDlg", s.Dialog);
                s.Do("send dailyRewardDlg BtnClose_Pressed", "wait 1");
                Assert.True(s.Shows("MainMenu/helpLobby_ch"));
                s.Do("send helpLobby_ch Help_Pressed", "send helpLobby_ch Help_Pressed", "send helpLobby_ch Help_Pressed", "wait 1");
                Assert.False(s.Shows("MainMenu/helpLobby_ch"));
                Assert.Equal("noticedlg", s.Dialog);
                Assert.Equal("Hello", Text("noticedlg/listitemPrefab(Clone)/Title"));
                s.Do("send noticedlg BtnClose_Pressed", "wait 1");
                Assert.Equal("welcome back", s.Message);
                Assert.Null(MainMenuGUI.servermsg);
                // No exception may have been caught in the client loop during the whole chain.
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J8_KoreanLobbyAsksForAReviewAtLevelTwo()
        {
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.CHINA, LocalSettings.LOCAL.KR))
            {
                // The user is created under the device identifier that the client reports, so
                // pressing OMGLogIn signs into it.
                s.Server.State.CreateUser(SystemInfo.deviceUniqueIdentifier, "dalle").Level = 2;
                // These are written after the constructor wiped the preferences, so the client
                // reads them at login; reveiwpopup is checked again at the end.
                PlayerPrefs.SetInt("reveiwpopup", 1);
                PlayerPrefs.SetInt("firstHelp_Lobby", 0);
                PlayerPrefs.SetInt("helpLobby3", 0);
                PlayerPrefs.SetString("viewdate", DateTime.UtcNow.ToString("yyyy-MM-dd"));
                s.Do("wait 2", "send Logo OMGLogIn_Pressed", "wait 6");
                Assert.Equal(STable.GetString("@reviewpopup"), s.Message);
                s.Do("send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Assert.Equal(STable.GetString("@reviewthx"), s.Message);
                // Accepting the review records ReviewOk 2 on the server and resets the reveiwpopup
                // preference to 0.
                Assert.Equal(2, s.User("dalle").ReviewOk);
                Assert.Equal(0, PlayerPrefs.GetInt("reveiwpopup"));
            }
        }

        [Fact]
        public void J9_TimePanelShowsTheNextLifeOrFull()
        {
            using (GameSession s = Lobby((state, user) =>
            {
                // Life 3 with a timestamp 16.5 minutes old: logging in credits one life, and the
                // panel still counts 13 minutes to the next one.
                user.Life = 3;
                user.LifeTime = DateTime.UtcNow.AddMinutes(-16.5).ToBinary();
            }))
            {
                Assert.Equal(4, s.User("dalle").Life);
                Assert.Equal("4", Text("MainMenu/lifeBar/Count"));
                Assert.Equal("13", Text("MainMenu/lifeBar/TimePanel/Time/Min"));
                Assert.True(s.Shows("MainMenu/lifeBar/TimePanel/ChargingText"));
                Assert.False(s.Shows("MainMenu/lifeBar/TimePanel/FullText"));
                DalleRix.UserInfo me = GameManager.instance.myInfo;
                // Moving the client's own timestamp back 14 more minutes lets its timer add the
                // last life within a short wait, and the panel switches to full.
                me.lifetime = DateTime.FromBinary(me.lifetime).AddMinutes(-14).ToBinary();
                s.Do("wait 0.1");
                Assert.Equal("5", Text("MainMenu/lifeBar/Count"));
                Assert.True(s.Shows("MainMenu/lifeBar/TimePanel/FullText"));
                Assert.False(s.Shows("MainMenu/lifeBar/TimePanel/Time"));
            }
        }

        [Fact]
        public void J10_NoticesAreListedAndRead()
        {
            using (GameSession s = Lobby((state, user) => AddNotice(state, "First")))
            {
                // Added after login, under the lock because the server is running; the notice list
                // still shows it when opened.
                lock (s.Server.State.Sync)
                {
                    AddNotice(s.Server.State, "Second");
                }
                s.Do("send MainMenu BtnFamily_Pressed", "wait 1");
                Assert.Equal("noticedlg", s.Dialog);
                s.Do("send listitemPrefab(Clone) Notice_Pressed", "wait 1");
                Assert.Equal("noticecontentdlg", s.Dialog);
                Assert.Equal("First", Text("noticecontentdlg/ContnetTitle"));
                Assert.Equal("First content", Text("noticecontentdlg/listitemPrefab(Clone)"));
                s.Do("send noticecontentdlg BtnClose_Pressed", "wait 1");
                Assert.Equal("noticedlg", s.Dialog);
                // Closing the content returns to the list, whose second item is the notice added
                // later.
                Assert.Equal("Second", Text("noticedlg/listitemPrefab(Clone)#2/Title"));
            }
        }

        [Fact]
        public void J11_OptionsAreSavedAndLogOutOrDeleteReturnsToLogo()
        {
            // Uses a different platform setting, whose login button creates the only server user
            // found below.
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO))
            {
                s.Do("wait 2", "send Logo KakaoLogin_Pressed", "wait 8", "send MainMenu BtnOption_Pressed");
                // Toggles music, effect sound and push, then checks the preference, the listener
                // volume and the server's Notification flag.
                s.Do("send optionDlg/listitemPrefab(Clone)/btnbgm BtnPressed", "send optionDlg/listitemPrefab(Clone)/btneffectsound BtnPressed", "send optionDlg/listitemPrefab(Clone)/BtnPush BtnPressed", "wait 1");
                Assert.Equal(0, PlayerPrefs.GetInt("bgm"));
                Assert.Equal(0f, AudioListener.volume);
                GameServer.User user = s.Server.State.Users.Single();
                Assert.False(user.Notification);
                // Logging out returns to the logo scene; after logging in again, deleting the
                // account removes the user from the server.
                s.Do("send listitemPrefab(Clone) BtnLogoutKakao_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Assert.Equal("Logo", s.Scene);
                s.Do("wait 2", "send Logo KakaoLogin_Pressed", "wait 8", "send MainMenu BtnOption_Pressed");
                s.Do("send listitemPrefab(Clone) BtnDeleteAccount_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Assert.Equal("Logo", s.Scene);
                Assert.Empty(s.Server.State.Users);
            }
        }

        [Fact]
        public void J12_ACouponIsUsedOnceAndShortOrWrongOnesAreRefused()
        {
            // The coupon object is kept so its UsedBy list can be checked after each redemption.
            GameServer.Coupon coupon = new GameServer.Coupon { Code = "DALLERIXCOUPON01", Type = (int)DalleRix.MsgType.Coin, Amount = 500 };
            using (GameSession s = Lobby((state, user) => state.Coupons.Add(coupon)))
            {
                Func<string, string> redeem = code =>
                {
                    s.Do("send MainMenu BtnOption_Pressed", "send listitemPrefab(Clone) BtnCoupon_Ch_Pressed", "type textfield1 " + code, "send CouponBox(Clone) BtnOk_Pressed", "wait 1");
                    return s.Message;
                };
                // A code that is too short gets the length message and an unknown one the
                // wrong-coupon message; neither marks the coupon used.
                Assert.Equal(STable.GetString("@couponlength"), redeem("DALLERIX"));
                Assert.Equal(STable.GetString("@wrongcoupon"), redeem("DALLERIXCOUPON99"));
                Assert.Empty(coupon.UsedBy);
                Assert.Equal(STable.GetString("@couponokzzim"), redeem("DALLERIXCOUPON01"));
                // A valid code creates one server message carrying 500, which the client lists
                // with the same id; a second use is refused as a duplicate.
                GameServer.Message gift = s.User("dalle").Messages.Single();
                Assert.Equal(500, gift.Info);
                Assert.Equal(gift.MsgId, GameManager.instance.messages.Single().msgid);
                Assert.Equal(STable.GetString("@duplicatecoupon"), redeem("DALLERIXCOUPON01"));
                Assert.Single(coupon.UsedBy);
                // Restarting the client while the server keeps the message makes the lobby show
                // the admin alert, which opens the message dialog.
                s.Restart();
                s.Do("wait 9");
                Assert.True(s.Shows("MainMenu/adminAlert"));
                s.Do("send adminAlert BtnMessageGo_Pressed");
                Assert.Equal("messageDlg", s.Dialog);
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J13_PhoneNumberAndPhotoUrlAreSaved()
        {
            using (GameSession s = Lobby())
            {
                // Confirming an empty phone box yields a failure message and leaves the phone
                // blank.
                s.Do("send MainMenu BtnOption_Pressed", "send listitemPrefab(Clone) BtnMyPhone_Ch_Pressed", "send PhoneBox(Clone) BtnOk_Pressed", "wait 1");
                Assert.Equal(STable.GetString("@failedtoconnecttoserver"), s.Message);
                Assert.Equal("", s.User("dalle").Phone);
                s.Do("type PhoneBox(Clone)/textfield1 13800138000", "send PhoneBox(Clone) BtnOk_Pressed", "wait 1");
                Assert.Equal(STable.GetString("@okinsert"), s.Message);
                Assert.Equal("13800138000", s.User("dalle").Phone);
                s.Do("send MainMenu BtnOption_Pressed", "send listitemPrefab(Clone) BtnPhotoUrl_Pressed");
                s.Do("type PhotoUrlBox(Clone)/textfield1 http://photos.example/dalle.png", "send PhotoUrlBox(Clone) BtnOk_Pressed", "wait 1");
                Assert.Equal("http://photos.example/dalle.png", s.User("dalle").PictureUrl);
                Assert.Equal("http://photos.example/dalle.png", GameManager.instance.myInfo.pictureurl);
            }
        }

        [Fact]
        public void J14_LobbyHelpCanBeTurnedOffAndBackAsksBeforeQuitting()
        {
            using (GameSession s = Lobby())
            {
                // The lobby help shows its first page after the daily reward closes, and one press
                // turns to the second page.
                s.Do("send dailyRewardDlg BtnClose_Pressed", "wait 1");
                Assert.True(s.Shows("MainMenu/helpLobby_ch/imgs0"));
                s.Do("send helpLobby_ch Help_Pressed");
                Assert.True(s.Shows("MainMenu/helpLobby_ch/imgs1"));
                // NoViewAgain sets helpLobby3 to 0; the help then closes after two more pages and
                // stays hidden after a restart.
                s.Do("send helpLobby_ch NoViewAgain_Pressed", "send helpLobby_ch Help_Pressed", "send helpLobby_ch Help_Pressed");
                Assert.False(s.Shows("MainMenu/helpLobby_ch"));
                Assert.Equal(0, PlayerPrefs.GetInt("helpLobby3"));
                s.Restart();
                s.Do("wait 9");
                Assert.Equal("MainMenu", s.Scene);
                Assert.False(s.Shows("MainMenu/helpLobby_ch"));
                // Escape in the lobby asks before quitting, and confirming sets
                // Application.isQuit.
                s.Do("key Escape");
                Assert.Equal(STable.GetString("@confirmtoexit"), s.Message);
                s.Do("send MsgBox(Clone) BtnYes_Pressed");
                Assert.True(Application.isQuit);
            }
        }
    }
}
