/*
 * Drives the client through scripted session commands against an in-process game server, then
 * checks both the server's Challenge, Family and User objects and what the client shows. Users
 * seeds two mutual friends and logs in as ann. Switch restarts the client as another user while
 * the server state stays. Row turns a nickname into a list-row path, and Play runs one full round
 * and returns to the lobby. The challenge tests pass the lobby between ann and bob in a fixed
 * order, since each step needs the state the previous user left.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using static Game.Tests.GameSession;

namespace Game.Tests
{
    public class ChallengeTests
    {
        /// <summary>
        /// Ann gets annCoin coins (3000 unless a test needs more) and bob gets level 2. The client
        /// is left in the lobby as ann, with the daily reward and the lobby help already dismissed.
        /// </summary>
        static GameSession Users(int annCoin = 3000)
        {
            GameSession s = new GameSession();
            User ann = s.AddUser("ann", "annid", "pw"), bob = s.AddUser("bob", "bobid", "pw");
            ann.Coin = annCoin;
            bob.Level = 2;
            // Friendship is added in both directions, because later steps look up bob in ann's
            // list and ann in bob's list.
            s.Server.State.AddFriend(ann, bob);
            s.Server.State.AddFriend(bob, ann);
            s.LogIn("annid", "pw");
            s.Do("wait 5", "send dailyRewardDlg BtnClose_Pressed", "wait 1");
            s.Do("send helpLobby_ch NoViewAgain_Pressed", "send helpLobby_ch Help_Pressed", "send helpLobby_ch Help_Pressed", "send helpLobby_ch Help_Pressed", "wait 1");
            return s;
        }

        /// <summary>
        /// Stores the id the client logs in with at start-up, then restarts it. The server state,
        /// and any Challenge or Family object a test holds, carries over to the next user.
        /// </summary>
        static void Switch(GameSession s, string id)
        {
            PlayerPrefs.SetString("LogInId", id);
            s.Restart();
            s.Do("wait 6");
        }

        /// <summary>
        /// Counts only the active children named listitemPrefab(Clone) and finds the one whose
        /// FriendItem user has that nickname. For example, if ann's active rows are mimi then bob,
        /// bob's index is 1 and the path ends in "#2". An unknown nickname gives FindIndex -1, so
        /// the path ends in "#0".
        /// </summary>
        static string Row(string nickname)
        {
            const string list = "MainMenu/listDlg_ch/listItems0.list";
            Transform t = Player.Host.Find(list).transform;
            int n = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf && c.name == "listitemPrefab(Clone)").ToList().FindIndex(c => c.GetComponent<FriendItem>().user.nickname == nickname);
            return list + "/listitemPrefab(Clone)#" + (n + 1);
        }

        /// <summary>
        /// Starts a game from the main menu and pages through its help. It waits out the round
        /// until the more-time offer can be refused, then leaves through the game-over boast dialog
        /// back to the lobby.
        /// </summary>
        static void Play(GameSession s)
        {
            s.Do("send MainMenu BtnStartInven_Pressed", "wait 4", "send helpDlg_Ch Help_Pressed", "send helpDlg_Ch Help_Pressed", "send helpDlg_Ch Help_Pressed", "wait 62", "send moreTimeDlg BtnNo_Pressed", "wait 8");
            s.Do("send gameOverDlg BtnGameoverBoast_Pressed", "send BoastDlg BtnGameoverEndMiddle_Pressed", "wait 6");
        }

        [Fact]
        public void J45_ChallengeIsPlayedByBothAndConfirmedOnBothSides()
        {
            using (GameSession s = Users())
            {
                User ann = s.User("ann"), bob = s.User("bob");
                // Ann opens bob's challenge from his row and starts it. The character-choice
                // dialog must appear before the game does.
                s.Do("send " + Row("bob") + " BtnChallege_Pressed", "send Challange BtnChallgerGameStart_Pressed", "wait 1");
                Assert.Equal("subChrDlg", s.Dialog);
                Play(s);
                // The test keeps this same object and reads it again after later steps, so the
                // server's changes to the challenge happen on this instance.
                Challenge c = s.Server.State.Challenges.Single();
                // After ann's round only the challenger side is filled in: her score,
                // ChallengerViewOk 10 and AccepterReviewOk still 0.
                Assert.Equal((ann.UserId, bob.UserId, ann.Score, 10, 0), (c.ChallengerId, c.AccepterId, c.ChallengerScore, c.ChallengerViewOk, c.AccepterReviewOk));
                Assert.True(s.Shows(Row("bob") + "/Btn/BtnChalleged"));

                Switch(s, "bobid");
                s.Do("send " + Row("ann") + " BtnChallegeAccept_Pressed");
                Assert.Equal(ann.Score.ToString(), Text("MainMenu/Dlg/Challange/Challager/ChallagerScore"));
                s.Do("send Challange BtnAccepterGameStart_Pressed", "wait 1");
                Play(s);
                // After bob plays, AccepterReviewOk also reaches 10.
                Assert.Equal((bob.Score, 10, 10), (c.AccepterScore, c.ChallengerViewOk, c.AccepterReviewOk));
                // The scores must differ, so the later score label check cannot pass by showing
                // ann's score in bob's place.
                Assert.NotEqual(ann.Score, bob.Score);
                Assert.Equal(bob.Score.ToString(), Text("MainMenu/Dlg/Challange/Accpter/AccpterScore"));
                s.Do("send Challange BtnConfirm_Pressed", "wait 1");
                // Bob's confirm moves his side from 10 to 11 and closes the dialog. The challenge
                // stays on the server until ann confirms too.
                Assert.Equal(11, c.AccepterReviewOk);
                Assert.False(s.Shows("MainMenu/Dlg/Challange"));

                Switch(s, "annid");
                Assert.True(s.Shows("MainMenu/Dlg/Challange/BtnConfirm"));
                s.Do("send Challange BtnConfirm_Pressed", "wait 1");
                // Ann's confirm, the second of the two, removes the challenge and counts one
                // challenge for each user. Her row again offers a new challenge.
                Assert.Empty(s.Server.State.Challenges);
                Assert.True(s.Shows(Row("bob") + "/Btn/BtnChallege"));
                Assert.Equal((1, 1), (ann.TotalChallenge, bob.TotalChallenge));
            }
        }

        [Fact]
        public void StaleChallengeIsRefusedAndARefusalIsConfirmedByTheChallenger()
        {
            using (GameSession s = Users())
            {
                User ann = s.User("ann"), bob = s.User("bob");
                // A challenge from bob to ann is placed straight on the server under the Sync
                // lock, as if bob had already played for 5000.
                var c = new Challenge { Id = 9, ChallengerId = bob.UserId, AccepterId = ann.UserId, ChallengerScore = 5000, ChallengerViewOk = 10 };
                lock (s.Server.State.Sync)
                {
                    s.Server.State.Challenges.Add(c);
                }
                // Ann still tries to start her own challenge against bob. The client refuses it
                // with the already-challenged message, and her life stays at 5.
                s.Do("send " + Row("bob") + " BtnChallege_Pressed", "send Challange BtnChallgerGameStart_Pressed", "wait 1", "send MainMenu BtnStartInven_Pressed", "wait 3");
                Assert.Equal(STable.GetString("@aleardychallange"), s.Message);
                Assert.Equal(5, ann.Life);
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "wait 1");
                Assert.True(s.Shows(Row("bob") + "/Btn/BtnChallegeAccept"));

                // Opening bob's pending challenge and cancelling it records a refusal:
                // AccepterReviewOk becomes 1 while ChallengerViewOk stays 10.
                s.Do("send " + Row("bob") + " BtnChallegeAccept_Pressed", "send Challange BtnAccepterCancle_Pressed", "wait 1");
                Assert.Equal((10, 1), (c.ChallengerViewOk, c.AccepterReviewOk));
                Assert.True(s.Shows(Row("bob") + "/Btn/BtnChalleged"));

                Switch(s, "bobid");
                // Bob, the challenger, is shown the confirm button for the refusal, and confirming
                // it deletes the challenge.
                Assert.True(s.Shows("MainMenu/Dlg/Challange/BtnConfirm"));
                s.Do("send Challange BtnConfirm_Pressed", "wait 1");
                Assert.Empty(s.Server.State.Challenges);
            }
        }

        [Fact]
        public void J46_FamilyIsCreatedFoundJoinedAndLeft()
        {
            // Ann gets 60000 coins so she can pay for the family.
            using (GameSession s = Users(60000))
            {
                // Makes family "Dalle" with mark 2. The server's Family must carry both values.
                s.Do("send BtnFamilyNoDlg Menu_Pressed", "send FamilyNoDlg FamilyMake_Pressed", "type FamilyMakeBox Dalle", "send FamilyMakeBox Mark2_Pressed", "send FamilyMakeBox BtnMake_Pressed", "wait 1");
                Assert.Equal("FamilyYesDlg", s.Dialog);
                Assert.Equal("ann", Text("FamilyYesDlg/FamilyInfo/FamilyMaker"));
                Family family = s.Server.State.Families.Single();
                Assert.Equal(("Dalle", 2), (family.Name, family.MarkId));

                Switch(s, "bobid");
                // Bob's search for "xy" lists nothing, while "al" lists Dalle, so the search
                // matches a part of the name.
                s.Do("send BtnFamilyNoDlg Menu_Pressed", "wait 1", "type FamilyNoDlg xy", "send FamilyNoDlg FamilySearch_Pressed", "wait 1");
                Assert.False(s.Shows("FamilyNoDlg/itemPrefab(Clone)"));
                s.Do("type FamilyNoDlg al", "send FamilyNoDlg FamilySearch_Pressed", "wait 1");
                Assert.Equal("Dalle", Text("FamilyNoDlg/itemPrefab(Clone)/FamilyName"));
                s.Do("send FamilyNoDlg/itemPrefab(Clone) Join_Pressed", "wait 1");
                Assert.Equal("FamilyYesDlg", s.Dialog);
                // After bob joins, the member count reads 2 and a second member row is shown.
                Assert.Equal("2", Text("FamilyYesDlg/FamilyInfo/FamilyNumber"));
                Assert.True(s.Shows("FamilyYesDlg/itemPrefab(Clone)#2"));
                Assert.Equal(family.FamilyId, s.User("bob").FamilyId);

                s.Do("send FamilyYesDlg FamilyWithdraw_Pressed", "wait 1");
                Assert.Equal("FamilyNoDlg", s.Dialog);
                Assert.True(s.Shows("FamilyNoDlg/itemPrefab(Clone)/Btn/Join"));
                // After bob withdraws, the family keeps only ann and bob's FamilyId returns to 0.
                Assert.Equal(new[] { s.User("ann").UserId }, family.Members);
                Assert.Equal(0, s.User("bob").FamilyId);

                // The family is deleted on the server while bob's client still shows it. Joining
                // then fails with the join-failure message, and the client keeps no family info.
                lock (s.Server.State.Sync)
                {
                    s.Server.State.Families.Clear();
                }
                s.Do("send FamilyNoDlg/itemPrefab(Clone) Join_Pressed", "wait 1");
                Assert.Equal("패밀리 가입에 실패했습니다.", s.Message);
                Assert.Null(GameManager.instance.familyInfo);
            }
        }

        [Fact]
        public void FamilyNeedsANameAFreeNameAndItsPriceInCoins()
        {
            // Ann gets 99999 coins, and a family named Dalle, owned by bob, already exists.
            using (GameSession s = Users(99999))
            {
                lock (s.Server.State.Sync)
                {
                    s.Server.State.Families.Add(new Family { FamilyId = 9, Name = "Dalle", MasterId = s.User("bob").UserId });
                }
                string make = "send FamilyNoDlg FamilyMake_Pressed";
                // An empty name is rejected with the bad-name message. No wait follows, so the
                // check happens before any server answer.
                s.Do("send BtnFamilyNoDlg Menu_Pressed", make, "type FamilyMakeBox", "send FamilyMakeBox BtnMake_Pressed");
                Assert.Equal("잘못된 패밀리 이름입니다.", s.Message);
                // The taken name Dalle fails on the server and ann's coins stay at 99999.
                s.Do("send BtnFamilyNoDlg Menu_Pressed", make, "type FamilyMakeBox Dalle", "send FamilyMakeBox BtnMake_Pressed", "wait 1");
                Assert.Equal("패밀리 생성에 실패했습니다.", s.Message);
                Assert.Equal(99999, s.User("ann").Coin);

                s.Do("send BtnFamilyNoDlg Menu_Pressed", make, "type FamilyMakeBox Mine", "send FamilyMakeBox BtnMake_Pressed", "wait 1");
                Assert.Equal("FamilyYesDlg", s.Dialog);
                // Making "Mine" costs 50000: 99999 - 50000 = 49999.
                Assert.Equal(49999, s.User("ann").Coin);
                // Ann withdraws from Mine and tries again. Her 49999 coins are short of 50000, so
                // she gets the not-enough-coins message. Mine is gone after she leaves, since only
                // Dalle remains.
                s.Do("send FamilyYesDlg FamilyWithdraw_Pressed", "wait 1", make, "type FamilyMakeBox Again", "send FamilyMakeBox BtnMake_Pressed", "wait 1");
                Assert.Equal("동전 포인트가 모자랍니다.\n충전해 주세요.", s.Message);
                Assert.Equal(new[] { "Dalle" }, s.Server.State.Families.Select(f => f.Name));
            }
        }
    }
}
