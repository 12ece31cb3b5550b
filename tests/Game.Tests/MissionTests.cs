/*
 * Exercises the lobby's gift messages, missions, achievements, daily reward and daily mission.
 * Each test seeds the signed-in user through the prepare callback (messages, a mission JSON string
 * or login dates). It then opens the matching dialog and compares list contents and sprites with
 * server fields. Soon polls for server changes that may land after a wait command returns.
 * Alerting reports whether the mission button's animation is playing, which the tests treat as the
 * sign that a mission can be claimed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameSession;

namespace Game.Tests
{
    public class MissionTests
    {
        static GameSession Lobby(Action<GameServer.ServerState, GameServer.User> prepare = null)
        {
            return SignedIn(prepare, "wait 5");
        }

        static string Sprite(string path)
        {
            return Player.Host.Find(path).GetComponent<tk2dSprite>().CurrentSprite.name;
        }

        /// <summary>
        /// Polls done every 10 ms up to 300 times, about 3 seconds, and returns one last check, so
        /// a condition met at the limit still counts.
        /// </summary>
        static bool Soon(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        static bool Alerting()
        {
            return Player.Host.Find("MainMenu/BtnMission").GetComponent<Animation>().isPlaying;
        }

        [Fact]
        public void J40_AFriendsMessageShowsUnreadAndAcceptingGivesItsReward()
        {
            using (GameSession s = Lobby((state, user) =>
            {
                GameServer.User mimi = state.CreateUser("device-mimi", "mimi");
                state.AddFriend(user, mimi);
                user.Life = 3;
                // The first message renders with the life format and amount 1, the second with the
                // coin format and 500; accepting them raises life from 3 to 4 and coin from 3000
                // to 3500.
                state.AddMessage(user, mimi, 1, 1, "");
                state.AddMessage(user, mimi, 3, 500, "");
            }))
            {
                Assert.True(s.Shows("MainMenu/BtnMessage/NewIcon"));
                s.Do("send MainMenu BtnMessage_Pressed", "wait 1");
                Assert.Equal("messageDlg", s.Dialog);
                Assert.Equal(string.Format(STable.GetString("@lifeformat"), "mimi", 1), Text("messageDlg/listitemPrefab(Clone)/Msg"));
                // Sending a reward back to the friend is confirmed in a message box; the friend's
                // new message is polled for, since it is stored on the server side.
                s.Do("send listitemPrefab(Clone) BtnRewardOn_Pressed", "send MsgBox(Clone) BtnYes_Pressed", "wait 1");
                Assert.True(Soon(() => s.User("mimi").Messages.Count == 1));
                Assert.Equal((1, "dalle"), s.User("mimi").Messages.Select(m => (m.Type, m.FromName)).Single());
                Assert.True(s.Shows("messageDlg/listitemPrefab(Clone)/BtnRewardOff"));
                Assert.False(s.Shows("messageDlg/listitemPrefab(Clone)/BtnRewardOn"));
                s.Do("send listitemPrefab(Clone) BtnAccept_Pressed", "wait 1");
                Assert.Equal(4, s.User("dalle").Life);
                Assert.Equal(4, GameManager.instance.myInfo.life);
                Assert.Equal(string.Format(STable.GetString("@coinformat"), "mimi", 500), Text("messageDlg/listitemPrefab(Clone)/Msg"));
                // Accept-all takes the remaining coin message, empties the server list and clears
                // the new icon.
                s.Do("send messageDlg BtnAllAccept_Pressed", "wait 1");
                Assert.Equal(3500, s.User("dalle").Coin);
                Assert.Equal("3500", Text("MainMenu/Coin"));
                Assert.Empty(s.User("dalle").Messages);
                Assert.False(s.Shows("MainMenu/BtnMessage/NewIcon"));
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J40_AcceptingAllGivesPetsAndHomesAndAPetAlreadyOwnedIsReported()
        {
            using (GameSession s = Lobby((state, user) =>
            {
                // Two pet messages (pet 2, and pet 0, which the user already has) and one home
                // message for home 126, all without a sender.
                state.AddMessage(user, null, 4, 2, "");
                state.AddMessage(user, null, 4, 0, "");
                state.AddMessage(user, null, 14, 126, "");
            }))
            {
                s.Do("send MainMenu BtnMessage_Pressed", "wait 1", "send messageDlg BtnAllAccept_Pressed", "wait 1");
                GameServer.User dalle = s.User("dalle");
                // Only pet 2 is added beside pet 0, home 126 joins the home list, and the client
                // records both.
                Assert.Equal(new[] { 0, 2 }, dalle.Pets.Select(p => p.PetNum));
                Assert.Equal("125,126", dalle.Home.HaveHomeIndexes);
                Assert.True(GameManager.instance.myPetHomeInfo.hasPetHome(126));
                Assert.Contains(GameManager.instance.pets, p => p.petnum == 2 && p.petid == dalle.Pets[1].PetId);
                Assert.Equal("petboxDlg", s.Dialog);
                // The pet box is closed twice before the duplicate pet is reported in a message
                // box.
                s.Do("send petboxDlg BtnClose_Pressed", "wait 1", "send petboxDlg BtnClose_Pressed", "wait 1");
                Assert.Equal(STable.GetString("@petoverlapped"), s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "wait 1");
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J41_AFinishedMissionIsClaimedFirstAndTheNextOneAppears()
        {
            // Maps mission index to state as JSON; mission 8 carries state 3, and the dialog lists
            // it first with a reward button.
            using (GameSession s = Lobby((state, user) => user.Mission = "{\"1\":\"2\",\"6\":\"1\",\"8\":\"3\"}"))
            {
                Assert.True(Alerting());
                s.Do("send MainMenu BtnMission_Pressed", "wait 1");
                Assert.Equal("missionDlg", s.Dialog);
                Assert.Equal(new[] { 8, 1, 6 }, Player.Host.Find("missionDlg/listbox").GetComponentsInChildren<MissionItem>().Select(m => m.missionIndex));
                Assert.Equal(string.Format(STable.GetString("@missionfriends"), 3), Text("missionDlg/listbox/missonItemPrefab(Clone)/nameText"));
                Assert.True(s.Shows("missionDlg/listbox/missonItemPrefab(Clone)/BtnReward"));
                // The third item, mission 6, is shown checked.
                Assert.True(s.Shows("missionDlg/listbox/missonItemPrefab(Clone)#3/Check"));
                s.Do("send missonItemPrefab(Clone) onClickReward", "wait 1");
                GameServer.User dalle = s.User("dalle");
                // Claiming sets mission 8 to 1, adds mission 9 with 2, gives 5 coin and reorders
                // the list to 1, 9, 6, 8, and the alert stops.
                Assert.Equal("{\"1\":\"2\",\"6\":\"1\",\"8\":\"1\",\"9\":\"2\"}", dalle.Mission);
                Assert.Equal(3005, dalle.Coin);
                Assert.Equal("3005", Text("MainMenu/Coin"));
                Assert.Equal(new[] { 1, 9, 6, 8 }, Player.Host.Find("missionDlg/listbox").GetComponentsInChildren<MissionItem>().Select(m => m.missionIndex));
                Assert.False(Alerting());
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void J41_AGameFinishesMissionsAndTheDailyMissionSendsItsReward()
        {
            using (GameSession s = Lobby((state, user) =>
            {
                user.Mission = "{\"1\":\"2\",\"7\":\"2\"}";
                // Adds four more pets and a daily mission already played twice today, so one
                // finished round advances both.
                Enumerable.Range(1, 4).ToList().ForEach(n => state.AddPet(user, n));
                user.DailyMission = new GameServer.DailyMission { MissionId = 2, Date = DateTime.UtcNow.Date, PlayCount = 2 };
            }))
            {
                s.Do("send MainMenu BtnStart_Pressed", "wait 1", "send MainMenu BtnStartInven_Pressed", "wait 4");
                // The round is left to time out, more time is declined and the result is closed,
                // which returns to the lobby.
                s.Do("send helpDlg_Ch Help_Pressed", "send helpDlg_Ch Help_Pressed", "send helpDlg_Ch Help_Pressed", "wait 64");
                s.Do("send moreTimeDlg BtnNo_Pressed", "wait 8", "send gameOverDlg BtnGameoverEnd_Pressed", "wait 6");
                Assert.Equal("MainMenu", s.Scene);
                // The round moves mission 7 from 2 to 3 and, through the daily mission, queues a
                // 5-coin message announced by the admin alert.
                Assert.Equal("{\"1\":\"2\",\"7\":\"3\"}", s.User("dalle").Mission);
                Assert.True(Alerting());
                Assert.True(s.Shows("MainMenu/adminAlert"));
                s.Do("send adminAlert BtnMessageGo_Pressed", "wait 1");
                Assert.Equal(string.Format(STable.GetString("@missioncoinformat"), 5), Text("messageDlg/listitemPrefab(Clone)/Msg"));
                int coin = s.User("dalle").Coin;
                s.Do("send listitemPrefab(Clone) BtnAccept_Pressed", "wait 1");
                Assert.Equal(coin + 5, s.User("dalle").Coin);
            }
        }

        [Fact]
        public void J41_ANewPlayerHasTheFirstMissionsAndCannotClaimOneInProgress()
        {
            using (GameSession s = Lobby())
            {
                Assert.False(Alerting());
                s.Do("send MainMenu BtnMission_Pressed", "wait 1");
                // A new user lists missions 1, 6 and 8, with no reward button.
                Assert.Equal(new[] { 1, 6, 8 }, Player.Host.Find("missionDlg/listbox").GetComponentsInChildren<MissionItem>().Select(m => m.missionIndex));
                Assert.False(s.Shows("missionDlg/listbox/missonItemPrefab(Clone)/BtnReward"));
                // Forcing the claim anyway gets a failure message and changes neither the coin nor
                // the empty mission string.
                s.Do("send missonItemPrefab(Clone) onClickReward", "wait 1");
                Assert.Equal(STable.GetString("@failedtoconnecttoserver"), s.Message);
                Assert.Equal(3000, s.User("dalle").Coin);
                Assert.Equal("", s.User("dalle").Mission);
            }
        }

        [Fact]
        public void J42_AchievementsShowTheTierReachedForEachRecord()
        {
            using (GameSession s = Lobby((state, user) =>
            {
                user.Stage = 600;
                user.HighStage = 25;
                user.HighCombo = 9;
                user.TotalScore = 3000000;
            }))
            {
                s.Do("send MainMenu BtnAchive_Pressed", "wait 1");
                Assert.Equal("AchiveDlg", s.Dialog);
                // Each of the four record slots shows the sprite for the tier reached, or Blank.
                Assert.Equal(new[] { "1", "12", "Blank", "33" }, new[] { "01", "02", "03", "04" }.Select(n => Sprite("AchiveDlg/MyAchive/" + n)));
                // The first achievement shows stage 600 against its goal of 500 and is checked;
                // the second is not; the list holds 24 items.
                Assert.Equal("600/500", Text("AchiveDlg/listbox/achivePrefab(Clone)/Score"));
                Assert.True(s.Shows("AchiveDlg/listbox/achivePrefab(Clone)/Check"));
                Assert.False(s.Shows("AchiveDlg/listbox/achivePrefab(Clone)#2/Check"));
                Assert.Equal(24, Player.Host.Find("AchiveDlg/listbox").GetComponentsInChildren<ListItem_Achive>().Length);
            }
        }

        [Fact]
        public void J43_TheDailyRewardShowsTheDaysOnceADay()
        {
            using (GameSession s = Lobby((state, user) =>
            {
                // Last login was yesterday with three days counted, so login advances the count to
                // 4 and the day's reward brings coin from 3000 to 3400.
                user.LastLoginTime = DateTime.UtcNow.AddDays(-1);
                user.DayCount = 3;
            }))
            {
                Assert.Equal("dailyRewardDlg", s.Dialog);
                Assert.Equal(4, s.User("dalle").DayCount);
                Assert.Equal("3400", Text("MainMenu/Coin"));
                // Slots count from 0 here: slots 2 and 3 are checked, slot 3 is today, and slot 4
                // shows the next reward of 1 cash, unchecked.
                Assert.True(s.Shows("dailyRewardDlg/dailyListObj2/Check"));
                Assert.True(s.Shows("dailyRewardDlg/dailyListObj2/Bg_No"));
                Assert.True(s.Shows("dailyRewardDlg/dailyListObj3/Bg_Today"));
                Assert.True(s.Shows("dailyRewardDlg/dailyListObj3/Check"));
                Assert.False(s.Shows("dailyRewardDlg/dailyListObj4/Check"));
                Assert.Equal("1", Text("dailyRewardDlg/dailyListObj4/RewardCount"));
                Assert.True(s.Shows("dailyRewardDlg/dailyListObj4/Icons/Cash"));
                s.Do("send dailyRewardDlg BtnClose_Pressed", "wait 1");
                // A restart on the same day does not show the dialog again.
                s.Restart();
                s.Do("wait 9");
                Assert.Equal("MainMenu", s.Scene);
                Assert.False(s.Shows("MainMenu/dailyRewardDlg"));
            }
        }

        [Fact]
        public void J44_TheDailyMissionShowsTodaysProgress()
        {
            using (GameSession s = Lobby((state, user) => user.DailyMission = new GameServer.DailyMission { MissionId = 2, Date = DateTime.UtcNow.Date, PlayCount = 3 }))
            {
                s.Do("send dailyRewardDlg BtnClose_Pressed", "wait 1");
                // With three plays today, the title puts the count before the formatted play goal,
                // and the mission shows as checked with a coin reward icon.
                Assert.Equal("3 / " + string.Format(STable.GetString("@dailymissionplay"), 3), Text("listDlg_ch/dailyMission/titleText"));
                Assert.True(s.Shows("listDlg_ch/dailyMission/Check"));
                Assert.True(s.Shows("listDlg_ch/dailyMission/RewardIcon/Coin"));
            }
        }
    }
}
