/*
 * Checks start-up and login flows from the logo scene to the main menu for several platform and
 * locale settings. Each test creates a GameSession, optionally seeds server users, drives the
 * client with commands and waits, and checks the scene, dialog, message and server users. Restart
 * runs the client again on the same server, so state stored by an earlier start, such as a saved
 * login, carries into the next one. Settings and state that the server thread also reads are
 * changed under the state's Sync lock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Logs in and waits one second for the server reply; callers wait further when the next
        /// scene has to load.
        /// </summary>
        static void LogInWithId(GameSession s, string id, string password)
        {
            s.LogIn(id, password);
            s.Do("wait 1");
        }

        [Fact]
        public void J1_StartShowsTheLogInButtonsForThePlatform()
        {
            // The default platform offers id login only, with no guest button.
            using (GameSession s = new GameSession())
            {
                s.Do("wait 2");
                Assert.Equal("Logo", s.Scene);
                Assert.True(s.Shows("Logo/Btn/LogInId"));
                Assert.False(s.Shows("Logo/Btn/GuestLogIn"));
            }
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO))
            {
                s.Do("wait 2");
                Assert.True(s.Shows("Logo/Btn/KakaoLogin"));
                Assert.True(s.Shows("Logo/Btn/GuestLogIn"));
                // Turning off GuestOk on the server hides the guest button after a restart, while
                // the KAKAO button stays.
                lock (s.Server.State.Sync)
                {
                    s.Server.State.Settings.GuestOk = 0;
                }
                s.Restart();
                s.Do("wait 2");
                Assert.True(s.Shows("Logo/Btn/KakaoLogin"));
                Assert.False(s.Shows("Logo/Btn/GuestLogIn"));
            }
        }

        [Fact]
        public void J2_LogInWithIdAndPasswordReachesTheLobby()
        {
            using (GameSession s = new GameSession())
            {
                s.AddUser("dalle", "dalleid", "pw1");
                LogInWithId(s, "dalleid", "pw1");
                s.Do("wait 4");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal("dalle", GameManager.instance.myInfo.nickname);
                // A nonzero session id shows the server issued a session.
                Assert.NotEqual(0, GameManager.instance.myInfo.sessionid);
            }
        }

        [Fact]
        public void J2_EmptyOrWrongIdAndPasswordAreRefused()
        {
            using (GameSession s = new GameSession())
            {
                s.AddUser("dalle", "dalleid", "pw1");
                LogInWithId(s, "", "pw1");
                Assert.Equal(STable.GetString("@idempty"), s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed");
                LogInWithId(s, "dalleid", "");
                Assert.Equal(STable.GetString("@passempty"), s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed");
                // Typing thirteen characters into the password box is refused at once, and after
                // Ok the id login dialog is still open.
                s.Do("type TxtBoxPASS 1234567890abc", "wait 0.2");
                Assert.Equal(STable.GetString("@idpasslengthover"), s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "wait 0.2");
                Assert.Equal("LogInIdDlg", s.Dialog);
                LogInWithId(s, "dalleid", "wrong");
                // A wrong password shows the error, and the client goes back to the Logo scene
                // after four seconds.
                Assert.Equal(STable.GetString("@idpasserror"), s.Message);
                s.Do("wait 4");
                Assert.Equal("Logo", s.Scene);
            }
        }

        [Fact]
        public void J3_NewIdCreatesAnAccountWithANickname()
        {
            using (GameSession s = new GameSession())
            {
                s.AddUser("taken", "otherid", "pw");
                // An id unknown to the server stays on Logo; the restart below reuses this id and
                // password to ask for a nickname.
                LogInWithId(s, "newid", "pw2");
                Assert.Equal("Logo", s.Scene);

                s.Restart();
                s.Do("wait 6");
                Assert.Equal("NickNameDlg", s.Dialog);
                s.Do("send NickNameDlg Btn_Ok_Pressed");
                Assert.Equal(STable.GetString("@nickempty"), s.Message);

                s.Restart();
                // A nickname already taken is refused and no user is created.
                s.Do("wait 6", "type TxtBox taken", "send NickNameDlg Btn_Ok_Pressed", "wait 1");
                Assert.Equal(STable.GetString("@nicknameduplication"), s.Message);
                Assert.Single(s.Server.State.Users);

                s.Restart();
                // A new nickname creates the account with the id and password given earlier and
                // one starting pet.
                s.Do("wait 6", "type TxtBox 新人", "send NickNameDlg Btn_Ok_Pressed", "wait 4");
                Assert.Equal("MainMenu", s.Scene);
                GameServer.User user = s.User("新人");
                Assert.Equal("newid", user.LoginId);
                Assert.Equal("pw2", user.Password);
                Assert.Single(user.Pets);
            }
        }
    
        [Fact]
        public void J4_GuestLogInAndAutomaticLogInOnTheNextStart()
        {
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO))
            {
                // A guest login creates one server user tied to the device id.
                s.Do("wait 2", "send Logo GuestLogIn_Pressed", "wait 6");
                Assert.Equal("MainMenu", s.Scene);
                GameServer.User guest = s.Server.State.Users.Single();
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, guest.DeviceUid);

                s.Restart();
                // On the restart the client logs in on its own, so the server still holds one user
                // with the same id.
                s.Do("wait 9");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Single(s.Server.State.Users);
                Assert.Equal(guest.UserId, GameManager.instance.myInfo.userid);
            }
            using (GameSession s = new GameSession())
            {
                s.AddUser("dalle", "dalleid", "pw1");
                LogInWithId(s, "dalleid", "pw1");
                // A saved id login also logs in on its own after a restart.
                s.Restart();
                s.Do("wait 9");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal("dalle", GameManager.instance.myInfo.nickname);
            }
        }

        [Fact]
        public void J5_KakaoLogInCreatesTheKakaoUser()
        {
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO))
            {
                // A user with the KAKAO nickname exists before the login; the last user afterwards
                // must carry the KAKAO id and nickname.
                s.Server.State.CreateUser("88000009", KakaoLocalUser.Instance.nickName);
                s.Do("wait 2", "send Logo KakaoLogin_Pressed", "wait 8");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal(KakaoLocalUser.Instance.userId, s.Server.State.Users.Last().KakaoId);
                Assert.Equal(KakaoLocalUser.Instance.nickName, s.Server.State.Users.Last().Nickname);
            }
        }

        [Fact]
        public void J5_OMGLogInAsksANicknameForANewUser()
        {
            // The CHINA platform with the KR locale offers the OMGLogIn button.
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.CHINA, LocalSettings.LOCAL.KR))
            {
                s.Do("wait 2");
                Assert.True(s.Shows("Logo/Btn/OMGLogIn"));
                s.Do("send Logo OMGLogIn_Pressed", "wait 4");
                // The login goes through the platform call loginOMG, and a new user must then pick
                // a nickname.
                Assert.Contains(AndroidJavaObject.calls, c => c.EndsWith("loginOMG()"));
                Assert.Equal("NickNameDlg", s.Dialog);
                s.Do("type TxtBox dalle", "send NickNameDlg Btn_Ok_Pressed", "wait 6");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, s.User("dalle").DeviceUid);
            }
        }

        [Fact]
        public void J6_TermsCloseOnlyOnceTicked()
        {
            using (GameSession s = new GameSession())
            {
                // Ok without the tick leaves the terms shown.
                s.Do("send Term Btn_Ok_Pressed");
                Assert.True(s.Shows("Term"));
                Assert.True(s.Shows("Term/Terms1/TxtGameService"));
                s.Do("send Term Btn_Chk_Pressed", "send Term Btn_Ok_Pressed");
                Assert.False(s.Shows("Term"));
                Assert.Equal("createAccountDlg", s.Dialog);
            }
        }

        [Fact]
        public void J7_LoadingShowsATipAndFetchesMessagesAndFriends()
        {
            using (GameSession s = new GameSession())
            {
                GameServer.User me = s.AddUser("dalle", "dalleid", "pw1");
                GameServer.User friend = s.AddUser("friend", "friendid", "pw");
                lock (s.Server.State.Sync)
                {
                    // A message waiting on the server must reach the client during loading.
                    s.Server.State.AddMessage(me, friend, 1, 1, "hello");
                }
                s.LogIn("dalleid", "pw1");
                s.Do("wait 0.5");
                Assert.Equal("Loading", s.Scene);
                // The tip shown while loading must be text found in the loadingtext_ch data.
                Assert.Contains(Player.Host.Find("Loading/Txt").GetComponent<UITextMesh>().text, DataTests.ReadData("loadingtext_ch"));
                s.Do("wait 3");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Single(GameManager.instance.messages);
                Assert.True(GameManager.instance.friendListInited);
                Assert.Contains(GameManager.instance.recommend_friends, f => f.nickname == "friend");
            }
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO))
            {
                s.Do("wait 2", "send Logo KakaoLogin_Pressed", "wait 1");
                // The failStatus applies only during this wait and is cleared afterwards; the
                // client must still reach the lobby, with the last native call naming Friends.
                KakaoNativeExtension.Instance.failStatus = "-500";
                s.Do("wait 8");
                KakaoNativeExtension.Instance.failStatus = null;
                Assert.Equal("MainMenu", s.Scene);
                Assert.Contains("Friends", KakaoNativeExtension.calls.Last());
            }
        }

        [Fact]
        public void J7_EnglishStartShowsAnEnglishTipAndReachesTheLobby()
        {
            using (GameSession s = new GameSession(PlatformSetting.PLATFORM.KAKAO, LocalSettings.LOCAL.EN))
            {
                s.Do("wait 2", "send Logo GuestLogIn_Pressed", "wait 3");
                Assert.Equal("Loading", s.Scene);
                // With the EN locale the tip comes from loadingtext_en.
                Assert.Contains(Player.Host.Find("Loading/Txt").GetComponent<UITextMesh>().text, DataTests.ReadData("loadingtext_en"));
                s.Do("wait 6");
                Assert.Equal("MainMenu", s.Scene);
                // The whole start must run without any exception in the player loop.
                Assert.Empty(PlayerLoop.exceptions);
            }
        }
    }
}
