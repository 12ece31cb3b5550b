// Stand-in for the DalleRix game server: the paths of a game (item events, start, more time, result, daily mission).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public class GameHandlers
    {
        static readonly int[] GameItemFuncs = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };

        readonly ServerState State;

        public GameHandlers(ServerState state)
        {
            State = state;
        }

        public string ItemEvent(Request r, User user)
        {
            ServerSettings s = State.Settings;
            var answer = new Dictionary<string, object> { ["eventitemok"] = s.EventItemOk };
            for (int i = 0; i < s.EventItems.Length; i++)
            {
                answer["eventitem_" + (i + 1).ToString("00") + "_ok"] = s.EventItems[i];
            }
            for (int i = 0; i < user.PeriodItems.Length; i++)
            {
                answer["perioditem_0" + (i + 1)] = user.PeriodItems[i];
            }
            return Answers.Json(answer);
        }

        public string StartGame(Request r, User user)
        {
            ServerSettings s = State.Settings;
            if (user.Life < 1)
            {
                return "ERROR NOLIFE";
            }
            string challenge = ChallengeHandlers.Start(State, r, user);
            if (challenge != null)
            {
                return challenge;
            }
            Pet pet = user.Pets.Find(p => p.PetId == r.Long("petid") && p.PetId != 0);
            if (pet != null)
            {
                PetRules.Update(pet, user.Home, State.Now);
                if (!PetRules.CanPlay(pet))
                {
                    return "ERROR CANNOTPLAYSTATE";
                }
            }
            int items = r.Int("funcitems");
            int coin = pet == null ? 0 : s.PetUsePrices[pet.PetNum];
            int cash = 0;
            for (int i = 0; i < GameItemFuncs.Length; i++)
            {
                Item item = Items.Find(i < 10 ? 22 + i : 62 + i);
                if ((items & 1 << GameItemFuncs[i]) == 0 || item == null)
                {
                    continue;
                }
                bool eventFree = s.EventItemOk == 1 || (i < s.EventItems.Length && s.EventItems[i] == 1);
                coin += eventFree ? 0 : item.Coin;
                cash += InPeriod(user.PeriodItems[1]) ? 0 : item.Cash;
            }
            if (user.Coin < coin || user.Cash < cash)
            {
                return "ERROR NOMONEY";
            }
            user.Coin -= coin;
            user.Cash -= cash;
            if (user.Life >= user.MaxLife)
            {
                user.LifeTime = State.Now.ToBinary();
            }
            user.Life--;
            var answer = new Dictionary<string, object>
            {
                ["coin"] = user.Coin,
                ["cash"] = user.Cash,
                ["life"] = user.Life,
                ["lifetime"] = user.LifeTime,
                ["hasPeriodItem_05"] = InPeriod(user.PeriodItems[4]),
            };
            if (pet != null)
            {
                answer["petInfo"] = Answers.Pet(pet);
            }
            return Answers.Json(answer);
        }

        public string MoreTime(Request r, User user)
        {
            if (user.Cash < State.Settings.MoreTimeCash)
            {
                return "ERROR INSUFFICIENTCASH";
            }
            user.Cash -= State.Settings.MoreTimeCash;
            return Answers.Json(new Dictionary<string, object> { ["cash"] = user.Cash });
        }

        public string GameResult(Request r, User user)
        {
            ServerSettings s = State.Settings;
            int stage = r.Int("stage");
            user.SessionBest += r.Int("score");
            int final = user.SessionBest + (int)(50 * Math.Pow(user.Level, 2) + 2000) + (int)(100 * Math.Pow(stage, 2.5) + 1000);
            bool highScore = final > user.TotalScore;
            user.Score = Math.Max(user.Score, final);
            user.WeekScore = Math.Max(user.WeekScore, final);
            user.TotalScore = Math.Max(user.TotalScore, final);
            user.Stage = stage;
            user.HighStage = Math.Max(user.HighStage, stage);
            user.HighCombo = Math.Max(user.HighCombo, r.Int("highcombo"));
            user.Coin += r.Int("coin") * (InPeriod(user.PeriodItems[0]) ? 2 : 1);

            int level = user.Level;
            user.Exp += s.ExpPerGame;
            user.Level = s.LevelExps.Count(e => user.Exp >= e);
            int coupons = (user.Nam + 1) / s.NamPerCoupon;
            user.Nam = (user.Nam + 1) % s.NamPerCoupon;
            user.Coupon += coupons;

            Pet pet = user.Pets.Find(p => p.PetId == r.Long("petid") && p.PetId != 0);
            if (pet != null)
            {
                pet.Exp += float.TryParse(r["pet_exp"], NumberStyles.Float, CultureInfo.InvariantCulture, out float exp) ? exp : 0;
                if (highScore)
                {
                    user.PetHighScore = r["pet_highscore"];
                }
            }

            DailyMission daily = user.DailyMission;
            if (daily != null)
            {
                daily.Point += r.Int("score");
                daily.PlayCount++;
                daily.PlayWithPetCount += pet == null ? 0 : 1;
                daily.StageCount = Math.Max(daily.StageCount, stage);
                daily.Coin = Math.Max(daily.Coin, r.Int("coin"));
            }
            Missions.Advance(State, user, r);
            ChallengeHandlers.Result(State, r, user, final);

            var answer = new Dictionary<string, object>
            {
                ["myInfo"] = Answers.Info(user, State),
                ["rank"] = State.RankOf(user),
                ["coupon"] = coupons,
                ["levelup"] = user.Level > level,
                ["nam"] = user.Nam,
                ["messageList"] = user.Messages.Select(Answers.Message).ToList(),
                ["challangeList"] = Answers.Challenges(user, State),
                ["servermsg"] = s.ServerMessage,
            };
            if (pet != null)
            {
                answer["petInfo"] = Answers.Pet(pet);
            }
            return Answers.Json(answer);
        }

        public string CheckDailyMission(Request r, User user)
        {
            var answer = new Dictionary<string, object>();
            if (user.DailyMission != null)
            {
                answer["dailymissioninfo"] = Answers.DailyMission(user.DailyMission);
            }
            return Answers.Json(answer);
        }

        bool InPeriod(string until)
        {
            return DateTime.TryParse(until, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime end) && end >= State.Now;
        }
    }
}
