// Stand-in for the DalleRix game server: accepting inbox messages (account/acceptmessage), a mission's reward (account/getreward), and its mission tables (Resources/txt/mission_ch.csv, dailymission.csv) with the progress a game result makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class MissionRow
    {
        public int Index, Next, Content, RewardPoint, RewardType, First;
        public string Type = string.Empty;
    }

    public static class Missions
    {
        public const int Complete = 1, Proceed = 2, RewardWait = 3;
        public const int RewardCash = 1, RewardCoin = 2, RewardCoupon = 3;

        static List<MissionRow> all, daily;

        public static List<MissionRow> All
        {
            get { return all ?? (all = Load("mission_ch.csv")); }
        }

        public static List<MissionRow> Daily
        {
            get { return daily ?? (daily = Load("dailymission.csv")); }
        }

        public static MissionRow Find(int index)
        {
            return All.Find(m => m.Index == index);
        }

        public static SortedDictionary<int, int> States(User user)
        {
            if (string.IsNullOrEmpty(user.Mission))
            {
                return new SortedDictionary<int, int>(All.Where(m => m.First == 1).ToDictionary(m => m.Index, m => Proceed));
            }
            Dictionary<string, string> saved = JsonSerializer.Deserialize<Dictionary<string, string>>(user.Mission);
            return new SortedDictionary<int, int>(saved.ToDictionary(e => int.Parse(e.Key, CultureInfo.InvariantCulture), e => int.Parse(e.Value, CultureInfo.InvariantCulture)));
        }

        public static void Save(User user, SortedDictionary<int, int> states)
        {
            user.Mission = Answers.Json(states.ToDictionary(e => e.Key.ToString(CultureInfo.InvariantCulture), e => e.Value.ToString(CultureInfo.InvariantCulture)));
        }

        public static void Advance(ServerState state, User user, Request r)
        {
            SortedDictionary<int, int> states = States(user);
            foreach (MissionRow m in All.Where(m => states.TryGetValue(m.Index, out int st) && st == Proceed))
            {
                bool done = m.Type == "gameScore" ? r.Int("score") >= m.Content
                    : m.Type == "friendsCount" ? r.Int("friendscount") >= m.Content
                    : m.Type == "hasPet" ? r.Int("pet" + (m.Content + 1)) >= 3
                    : m.Type == "hasAllPet" && user.Pets.Count >= m.Content;
                if (done)
                {
                    states[m.Index] = RewardWait;
                }
            }
            Save(user, states);
            DailyMission d = user.DailyMission;
            MissionRow today = d == null ? null : Daily.Find(m => m.Index == d.MissionId);
            if (today == null || d.Rewarded)
            {
                return;
            }
            int progress = today.Type == "gameScore" ? d.Point : today.Type == "playCount" ? d.PlayCount : today.Type == "playCountWithPet" ? d.PlayWithPetCount : today.Type == "stageCount" ? d.StageCount : today.Type == "coinCount" ? d.Coin : 0;
            int type = today.RewardType == RewardCash ? 2 : today.RewardType == RewardCoin ? 3 : 0;
            if (progress >= today.Content && type != 0)
            {
                d.Rewarded = true;
                state.AddMessage(user, null, type, today.RewardPoint, string.Empty).FromName = "mission";
            }
        }

        static List<MissionRow> Load(string name)
        {
            var rows = new List<MissionRow>();
            foreach (string line in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "txt", name)).Replace("\r", string.Empty).Split('\n').Skip(1).Where(l => l.Length > 0))
            {
                string[] c = line.Split(',');
                int N(int i) => int.Parse(c[i], CultureInfo.InvariantCulture);
                rows.Add(new MissionRow { Index = N(0), Next = N(1), Type = c[2], Content = N(3), RewardPoint = N(4), RewardType = N(5), First = N(6) });
            }
            return rows;
        }
    }

    public class MessageHandlers
    {
        public const int Life = 1, Cash = 2, Coin = 3, PetGift = 4, PetHomeGift = 14;

        readonly ServerState State;

        public MessageHandlers(ServerState state)
        {
            State = state;
        }

        public string AcceptMessage(Request r, User user)
        {
            long id = r.Long("msgid");
            List<Message> accepted = user.Messages.Where(m => id == -1 || m.MsgId == id).ToList();
            if (id != -1 && accepted.Count == 0)
            {
                return "ERROR NOMESSAGE";
            }
            var pets = new List<Dictionary<string, object>>();
            bool overlapped = false, home = false;
            foreach (Message m in accepted)
            {
                user.Messages.Remove(m);
                switch (m.Type)
                {
                    case Life: user.Life += m.Info; break;
                    case Cash: user.Cash += m.Info; break;
                    case Coin: user.Coin += m.Info; break;
                    case PetGift:
                        if (user.FindPet(m.Info) != null || m.Info < 0 || m.Info > 4)
                        {
                            overlapped = true;
                            pets.Add(Answers.Pet(new Pet { PetNum = m.Info }));
                        }
                        else
                        {
                            pets.Add(Answers.Pet(State.AddPet(user, m.Info)));
                        }
                        break;
                    case PetHomeGift:
                        home = true;
                        string had = user.Home.HaveHomeIndexes, index = m.Info.ToString(CultureInfo.InvariantCulture);
                        user.Home.HaveHomeIndexes = had.Split(',').Contains(index) ? had : had.Length == 0 ? index : had + "," + index;
                        break;
                }
            }
            var answer = new Dictionary<string, object>
            {
                ["life"] = user.Life,
                ["cash"] = user.Cash,
                ["coin"] = user.Coin,
                ["ownedpets"] = user.OwnedPets,
                ["petoverlapped"] = overlapped,
            };
            if (pets.Count > 0)
            {
                answer["petinfos"] = pets;
            }
            if (home)
            {
                answer["pethomeInfo"] = Answers.Home(user.Home);
            }
            return Answers.Json(answer);
        }

        public string GetReward(Request r, User user)
        {
            int index = r.Int("missionIndex");
            SortedDictionary<int, int> states = Missions.States(user);
            MissionRow mission = Missions.Find(index);
            if (mission == null || !states.TryGetValue(index, out int state) || state != Missions.RewardWait)
            {
                return "ERROR NOREWARD";
            }
            states[index] = Missions.Complete;
            if (mission.Next != 0 && !states.ContainsKey(mission.Next))
            {
                states[mission.Next] = Missions.Proceed;
            }
            switch (mission.RewardType)
            {
                case Missions.RewardCash: user.Cash += mission.RewardPoint; break;
                case Missions.RewardCoin: user.Coin += mission.RewardPoint; break;
                case Missions.RewardCoupon: user.Coupon += mission.RewardPoint; break;
            }
            Missions.Save(user, states);
            return Answers.Json(new Dictionary<string, object> { ["userinfo"] = Answers.Info(user, State) });
        }
    }
}
