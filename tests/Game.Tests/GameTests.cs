/*
 * Drives full rounds of the match game through the client UI and checks the board, the scores and
 * the server's copy of the user. Lobby signs in and opens the pre-game screen. Play picks a pet
 * and items, starts the round and pages past the in-game help. Cells, Tap and TapMatch then find
 * empty grid cells that would or would not match and turn them into screen taps. Most checks read
 * the static Board and GameManager singletons of the running scene, and server values through
 * GameSession.User.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Adapts the (user, state) setup order to SignedIn's (state, user) callback; the second
        /// step opens the screen where pets and items are chosen.
        /// </summary>
        static GameSession Lobby(Action<GameServer.User, GameServer.ServerState> setup = null)
        {
            GameSession s = GameSession.SignedIn((state, user) => setup?.Invoke(user, state), "wait 5");
            s.Do("send MainMenu BtnStart_Pressed", "wait 1");
            return s;
        }

        static GameSession Play(GameSession s, params string[] picks)
        {
            // A pick starting with SelectedPet is passed to PetBtn_Pressed as it is; any other
            // pick is an item path, so "Item_Func/1" becomes "send subChrDlg GameItemBtn_Pressed
            // subChrDlg/Item_Func/1".
            s.Do(picks.Select(p => "send subChrDlg " + (p.StartsWith("SelectedPet") ? "PetBtn_Pressed " : "GameItemBtn_Pressed subChrDlg/") + p).ToArray());
            s.Do("send MainMenu BtnStartInven_Pressed", "wait 4");
            s.Do(Enumerable.Repeat("send helpDlg_Ch Help_Pressed", 3).Append("wait 4").ToArray());
            return s;
        }

        static Board Board => Board.instance;

        /// <summary>
        /// Yields the empty cells whose tap would (match true) or would not (match false) score, in
        /// row-major order: cell number c maps to x = c % NumX and y = c / NumX, so with NumX 10,
        /// cell 23 is (3, 2).
        /// </summary>
        static IEnumerable<(int x, int y)> Cells(bool match)
        {
            Grid grid = Board.Grid;
            return Enumerable.Range(0, grid.NumX * grid.NumY).Select(c => (x: c % grid.NumX, y: c / grid.NumX))
                .Where(c => grid.GetStackedBall(c.x, c.y) == null && grid.CheckSuccess(c.x, c.y, new List<Ball>(), out Grid.DirFlag flag) == match);
        }

        static string Tap((int x, int y) cell)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(Board.Grid.IndexToPos(cell.x, cell.y));
            return "tap " + at.x + " " + at.y;
        }

        static void TapMatch(GameSession s)
        {
            // When no matching cell is left, it waits instead of tapping, so loops that call it
            // still let time pass.
            s.Do(Cells(true).Any() ? Tap(Cells(true).First()) : "wait 0.3", "wait 0.2");
        }

        [Fact]
        public void J15_ChoosingPetAndItemStartsAGameForALifeAndTheirPrice()
        {
            using (GameSession s = Play(Lobby(), "SelectedPet1", "Item_Func/1", "Item_FuncSpecail/1", "Item_FuncSpecail/2", "Item_FuncSpecail/3", "Item_FuncSpecail/4", "Item_FuncSpecail/5"))
            {
                Assert.Equal("Game", s.Scene);
                GameServer.User user = s.User("dalle");
                // Starting the round takes one of the five lives.
                Assert.Equal(4, user.Life);
                // Coin falls from 3000 by two charges of 500, and cash falls from 10 by 6, for the
                // chosen pet and items.
                Assert.Equal((3000 - 500 - 500, 10 - 6), (user.Coin, user.Cash));
                Assert.Equal(65, Board.totalTime);
                Assert.Equal(user.Pets[0].PetId, GameManager.instance.selectedPet);
            }
            // Period items are written into the user before login, to check that they reach the
            // client's user info.
            using (GameSession s = Lobby((u, _) => { u.PeriodItems[3] = "2030-01-04"; u.PeriodItems[4] = "2030-01-05"; }))
            {
                Assert.Equal(("2030-01-04", "2030-01-05"), (GameManager.instance.myInfo.PeriodItem_04, GameManager.instance.myInfo.PeriodItem_05));
                // The pet start button is pressed twice, yet the life check below shows that only
                // one life was spent.
                s.Do("send subChrDlg PetBtn_Pressed SelectedPet1", "send MainMenu BtnStartPet_Pressed", "send MainMenu BtnStartPet_Pressed", "wait 4");
                Assert.Equal(4, s.User("dalle").Life);
            }
        }

        [Fact]
        public void J15_NoLifeTiredPetAndTooLittleMoneyAreRefused()
        {
            // 400 coin is too little for the pet and 0 cash too little for the special item; each
            // refusal is a message box, closed before the next try.
            using (GameSession s = Lobby((u, _) => { u.Coin = 400; u.Cash = 0; }))
            {
                s.Do("send subChrDlg PetBtn_Pressed SelectedPet1");
                Assert.Equal(STable.GetString("@insufficientcoin"), s.Message);
                s.Do("send MsgBox(Clone) BtnNo_Pressed", "send subChrDlg GameItemBtn_Pressed subChrDlg/Item_FuncSpecail/1");
                Assert.Equal(STable.GetString("@insufficientcash"), s.Message);
            }
            using (GameSession s = Lobby((u, _) => u.Pets[0].Joy = 20))
            {
                s.Do("send subChrDlg PetBtn_Pressed SelectedPet1");
                Assert.Equal(STable.GetString("@petcantplaygamejoy"), s.Message);
            }
            using (GameSession s = Lobby())
            {
                s.Do("send subChrDlg PetBtn_Pressed SelectedPet1");
                // The pet passes the client check first; setting Awake on the server afterwards
                // makes the start fail there, so the scene stays in the lobby and no life is
                // taken.
                lock (s.Server.State.Sync)
                {
                    s.User("dalle").Pets[0].Awake = 10;
                }
                s.Do("send MainMenu BtnStartInven_Pressed", "wait 3");
                Assert.Equal(STable.GetString("@cannotplaystatepet"), s.Message);
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal(5, s.User("dalle").Life);
            }
            using (GameSession s = Lobby((u, _) => u.Life = 0))
            {
                s.Do("send MainMenu BtnStartInven_Pressed", "wait 3");
                Assert.Equal(STable.GetString("@nogamepoint"), s.Message);
                Assert.Equal("MainMenu", s.Scene);
            }
        }

        [Fact]
        public void J16_TapsMatchScoreComboFeverAndClearTheStage()
        {
            using (GameSession s = Play(Lobby()))
            {
                (int x, int y) cell = Cells(true).First();
                int balls = Board.Grid.ballsParent.GetComponentsInChildren<Ball>().Length;
                s.Do(Tap(cell), "wait 0.2");
                Assert.Equal(balls - 2, Board.Grid.ballsParent.GetComponentsInChildren<Ball>().Length);
                Assert.Equal(505, Board.score);
                Assert.True(s.Shows("scoreText"));
                TapMatch(s);
                // The second match raises the combo to 2 and the score from 505 to 1655, and the
                // combo digit sprite shows the 2.
                Assert.Equal((2, 1655), (Board.comboCount, Board.score));
                Assert.Equal("D_Num_Style04_2", Board.combo.num_0.CurrentSprite.name);
                // Each match in the loop must keep the combo between 2 and 6; fever mode starts
                // when it reaches 7.
                while (Board.feverMode == 0)
                {
                    Assert.InRange(Board.comboCount, 2, 6);
                    TapMatch(s);
                }
                Assert.Equal(7, Board.comboCount);
                int stage = Board.stage;
                // Tapping every match away ends the stage; after 3 seconds the stage number rises
                // and new balls fill the grid.
                while (Cells(true).Any())
                {
                    TapMatch(s);
                }
                s.Do("wait 3");
                Assert.Equal(stage + 1, Board.stage);
                Assert.NotEmpty(Board.Grid.ballsParent.GetComponentsInChildren<Ball>());

                s.Do("wait 5");
                // The 5-second idle wait has let the combo lapse back to 0.
                Assert.Equal(0, Board.comboCount);
                float time = Board.remainTime;
                // The first tap on an empty non-matching cell costs only the elapsed time, under
                // 0.5 s; the second one also takes penaltyTime.
                s.Do(Tap(Cells(false).First()), "wait 0.2");
                Assert.InRange(time - Board.remainTime, 0f, 0.5f);
                time = Board.remainTime;
                s.Do(Tap(Cells(false).First()), "wait 0.2");
                Assert.InRange(time - Board.remainTime, Board.penaltyTime, Board.penaltyTime + 0.5f);
                balls = Board.Grid.ballsParent.GetComponentsInChildren<Ball>().Length;
                // Tapping on a ball instead of an empty cell removes nothing, even after 6
                // seconds.
                Vector3 onBall = Camera.main.WorldToScreenPoint(Board.Grid.ballsParent.GetComponentsInChildren<Ball>()[0].transform.position);
                s.Do("tap " + onBall.x + " " + onBall.y, "wait 6");
                Assert.Equal(balls, Board.Grid.ballsParent.GetComponentsInChildren<Ball>().Length);
            }
        }

        [Fact]
        public void J17_SpItemSkillAndHint()
        {
            using (GameSession s = Play(Lobby(), "SelectedPet1", "Item_FuncSpecail/1"))
            {
                Func<string> uses = () => Player.Host.Find("Game/Board/SpItems/Btns/ItemS_01/UseCount").GetComponent<UITextMesh>().text;
                // Special item 1 was bought, and its button starts with two uses.
                Assert.Equal("2", uses());
                s.Do("send ItemS_01 Bubble_Pressed");
                Assert.Equal("1", uses());
                Assert.False(s.Shows("Game/Board/SpItems/Btns/ItemS_02/UseCount"));
                Assert.True(s.Shows("Eff_Items1(Clone)"));

                s.Do("wait 5");
                // After 5 idle seconds a hint effect appears; its position, mapped back to a grid
                // index, must be a matching cell.
                Board.Grid.PosToIndex(Player.Host.Find("guideCenterEffect(Clone)").transform.position, out int x, out int y);
                Assert.Contains((x, y), Cells(true));

                int taps = 0;
                // Keeps matching until a ball child named specialPrefabs0(Clone) appears. taps
                // grows only after each pass, so the bound is checked before every tap, and the
                // final range demands at least 10 matches.
                for (; !Board.Grid.ballsParent.GetComponentsInChildren<Transform>().Any(t => t.name == "specialPrefabs0(Clone)"); taps++)
                {
                    Assert.InRange(taps, 0, 40);
                    TapMatch(s);
                }
                Assert.InRange(taps, 10, 40);
            }
        }

        [Fact]
        public void J18_PauseResumeHelpAndBackToTheLobby()
        {
            using (GameSession s = Play(Lobby()))
            {
                s.Do("send pauseBtn Btn_Pause_Pressed");
                // remainTime is read after pausing and must be unchanged after 2 seconds; resuming
                // lets it run again.
                float time = Board.remainTime;
                s.Do("wait 2");
                Assert.Equal("GameMenu", s.Dialog);
                Assert.True(Board.paused);
                Assert.True(s.Shows("Game/Board/pauseBtn/Btn_Replay"));
                Assert.Equal(time, Board.remainTime);
                s.Do("send GameMenu BtnResume_Pressed", "wait 1");
                Assert.False(Board.paused);
                Assert.True(s.Shows("Game/Board/pauseBtn/Btn_Pause"));
                Assert.True(Board.remainTime < time);

                // Help opened from the pause menu hides the pause button; Escape closes it and
                // restores the button, and on a second opening three presses page through and
                // close it.
                s.Do("send pauseBtn Btn_Pause_Pressed", "send GameMenu BtnHelp_Pressed", "wait 0.5");
                Assert.Equal("helpDlg", s.Dialog);
                Assert.False(s.Shows("pauseBtn"));
                s.Do("key Escape", "wait 0.5");
                Assert.NotEqual("helpDlg", s.Dialog);
                Assert.True(s.Shows("pauseBtn"));
                Assert.False(s.Shows("Game/Board/backEffect"));
                s.Do("send pauseBtn Btn_Pause_Pressed", "send GameMenu BtnHelp_Pressed", "wait 0.5");
                s.Do("send helpDlg Help_Pressed", "send helpDlg Help_Pressed", "send helpDlg Help_Pressed");
                Assert.Null(s.Dialog);
                Assert.True(s.Shows("pauseBtn"));

                // Going back to the lobby from the pause menu does not refund the life spent on
                // starting.
                s.Do("send pauseBtn Btn_Pause_Pressed", "send GameMenu BtnLobby_Pressed", "wait 3");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal(4, s.User("dalle").Life);
            }
        }

        [Fact]
        public void J19_MoreTimeForCashAndTooLittleCashRefused()
        {
            using (GameSession s = Play(Lobby()))
            {
                s.Do("wait 60");
                Assert.True(s.Shows("moreTimeDlg"));
                // Buying leaves 5 of the starting cash on both server and client and adds time, so
                // remainTime lies between 13 and 15 one second later.
                s.Do("send moreTimeDlg BtnBuy_Pressed", "wait 1");
                Assert.Equal(5, s.User("dalle").Cash);
                Assert.Equal(5, GameManager.instance.myInfo.cash);
                Assert.False(s.Shows("moreTimeDlg"));
                Assert.InRange(Board.remainTime, 13f, 15f);
            }
            // With cash 4 the purchase is refused: the offer stays open, and once the message is
            // closed the round ends in game over with no charge.
            using (GameSession s = Play(Lobby((u, _) => u.Cash = 4)))
            {
                s.Do("wait 60", "send moreTimeDlg BtnBuy_Pressed", "wait 0.5");
                Assert.Equal(STable.GetString("@nocashmoretime"), s.Message);
                Assert.True(s.Shows("moreTimeDlg"));
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "wait 5");
                Assert.Equal(4, s.User("dalle").Cash);
                Assert.Equal("gameOverDlg", s.Dialog);
            }
        }

        [Fact]
        public void J20_GameOverPostsTheResultShowsItAndReturnsToTheLobby()
        {
            // The server message set here appears after the result is posted, and again when the
            // lobby loads.
            using (GameSession s = Play(Lobby((u, state) => state.Settings.ServerMessage = "welcome back")))
            {
                TapMatch(s);
                s.Do("wait 60", "send moreTimeDlg BtnNo_Pressed", "wait 8");
                Assert.Equal("welcome back", s.Message);
                s.Do("send MsgBox(Clone) BtnOk_Pressed");
                Assert.Equal("gameOverDlg", s.Dialog);
                GameServer.User user = s.User("dalle");
                int shown = int.Parse(Player.Host.Find("gameOverDlg/score").GetComponent<UITextMesh>().text);
                // The shown score adds 2000 and 1100 to the board score, so a board score of 505
                // shows 3605; the server stores it as total score, round score and stage.
                Assert.Equal(Board.score + 2000 + 1100, shown);
                Assert.Equal((shown, shown, Board.stage), (user.TotalScore, user.Score, user.Stage));
                Assert.Equal(Board.score, GameManager.instance.dailymissionInfo.nDailyPoint);
                Assert.Equal(1, GameManager.instance.dailymissionInfo.nDailyPlayCount);
                s.Do("send gameOverDlg BtnGameoverBoast_Pressed", "send BoastDlg Phone_Pressed");
                // Boasting by phone is checked through the recorded native calls, one of which
                // must send an SMS containing the score.
                Assert.Contains(AndroidJavaObject.calls, c => c.Contains("sendSMS") && c.Contains(shown.ToString()));
                s.Do("send BoastDlg BtnGameoverEndMiddle_Pressed", "wait 4");
                Assert.Equal("MainMenu", s.Scene);
                Assert.Equal(4, GameManager.instance.myInfo.life);
                Assert.Equal(shown, GameManager.instance.myInfo.totalscore);
                Assert.Equal("welcome back", s.Message);

                // A second round starts from the lobby; Play with no picks only starts the game,
                // and the server's round score becomes the new shown score.
                s.Do("send MsgBox(Clone) BtnOk_Pressed", "send MainMenu BtnStart_Pressed", "wait 1");
                Play(s);
                TapMatch(s);
                TapMatch(s);
                s.Do("wait 60", "send moreTimeDlg BtnNo_Pressed", "wait 8", "send MsgBox(Clone) BtnOk_Pressed");
                shown = int.Parse(Player.Host.Find("gameOverDlg/score").GetComponent<UITextMesh>().text);
                Assert.Equal((Board.score + 2000 + 1100, shown), (shown, user.Score));
            }
        }

        [Fact]
        public void J20_RankingUpLevelUpAndRetry()
        {
            // Exp 4 and a befriended rival scoring 3000 make game over lead to the ranking-up
            // dialog, and then to level-up with Level 1.
            using (GameSession s = Play(Lobby((u, state) =>
            {
                u.Exp = 4;
                GameServer.User rival = state.CreateUser("device-rival", "rival");
                rival.Score = 3000;
                state.AddFriend(u, rival);
            })))
            {
                s.Do("wait 60", "send moreTimeDlg BtnNo_Pressed", "wait 8", "send gameOverDlg BtnGameoverOk_Pressed");
                Assert.Equal("RankingUpDlg", s.Dialog);
                s.Do("send RankingUpDlg BtnGameoverShowLevelUp_Pressed");
                Assert.Equal("LevelUpDlg", s.Dialog);
                Assert.Equal(1, s.User("dalle").Level);
                s.Do("send LevelUpDlg BtnGameoverEnd_Pressed", "wait 4");
                Assert.Equal("MainMenu", s.Scene);
            }
            using (GameSession s = Play(Lobby((u, _) => u.Score = u.TotalScore = 1000000)))
            {
                TapMatch(s);
                s.Do("wait 60", "send moreTimeDlg BtnNo_Pressed", "wait 8");
                int points = GameManager.instance.dailymissionInfo.nDailyPoint;
                Assert.True(points > 0);
                Assert.True(s.Shows("gameOverDlg/BtnGameoverRetry"));
                // Retry restarts at stage 1 with score 0 without closing the scene, and the server
                // total stays unchanged.
                s.Do("send gameOverDlg BtnGameoverRetry_Pressed", "wait 2");
                Assert.Null(s.Dialog);
                Assert.Equal((1, 0), (Board.stage, Board.score));
                Assert.Equal(1000000, s.User("dalle").TotalScore);
                s.Do("wait 60", "send moreTimeDlg BtnNo_Pressed", "wait 8");
                Assert.Equal("gameOverDlg", s.Dialog);
                // A round played through Retry leaves the daily points where the first round put
                // them.
                Assert.Equal(points, GameManager.instance.dailymissionInfo.nDailyPoint);
            }
        }
    }
}
