// Stand-in for the DalleRix game server: its in-memory database of users, notices, coupons, families and challenges.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class ServerState
    {
        public static readonly DateTime WeekBasis = new DateTime(2013, 3, 17, 16, 0, 0, DateTimeKind.Utc);

        public readonly object Sync = new object();
        public Func<DateTime> Clock = () => DateTime.UtcNow;
        public ServerSettings Settings = new ServerSettings();
        public string Url = string.Empty;

        public List<User> Users = new List<User>();
        public List<Notice> Notices = new List<Notice>();
        public List<Coupon> Coupons = new List<Coupon>();
        public List<Family> Families = new List<Family>();
        public List<Challenge> Challenges = new List<Challenge>();
        public Dictionary<string, string> PendingPasswords = new Dictionary<string, string>();

        public long NextUserId = 1000001;
        public long NextPetId = 1;
        public long NextMessageId = 1;
        public long NextNoticeId = 1;
        public long NextFamilyId = 1;
        public long NextChallengeId = 1;
        public int NextSessionId = 1;

        public DateTime Now
        {
            get { return Clock(); }
        }

        public int CurrentWeek
        {
            get { return (int)((Now - WeekBasis).TotalDays / 7); }
        }

        public void AddWelcome()
        {
            Notices.Add(new Notice { Id = NextNoticeId++, Title = "欢迎来到DalleRix", Content = "兑换码 DALLERIX2013OPEN：1000金币", Date = Now });
            Coupons.Add(new Coupon { Code = "DALLERIX2013OPEN", Type = MessageHandlers.Coin, Amount = 1000 });
            Settings.ServerMessage = "感谢您游玩DalleRix！";
        }

        public User FindById(long userId)
        {
            return Users.Find(u => u.UserId == userId);
        }

        public User FindByLoginId(string loginId)
        {
            return string.IsNullOrEmpty(loginId) ? null : Users.Find(u => u.LoginId == loginId);
        }

        public User FindByDevice(string deviceUid)
        {
            if (string.IsNullOrEmpty(deviceUid))
            {
                return null;
            }
            return FindByLoginId(deviceUid) ?? Users.Find(u => u.DeviceUid == deviceUid);
        }

        public User FindByNickname(string nickname)
        {
            return Users.Find(u => u.Nickname == nickname);
        }

        public Family FindFamily(long familyId)
        {
            return familyId == 0 ? null : Families.Find(f => f.FamilyId == familyId);
        }

        public List<User> FriendsOf(User user)
        {
            List<User> friends = user.Friends.Select(FindById).Where(f => f != null).ToList();
            friends.ForEach(Refresh);
            return friends;
        }

        public string Authorize(Request r, out User user)
        {
            user = FindByDevice(r.DeviceUid);
            if (user == null)
            {
                return "ERROR NOUSER";
            }
            if (user.SessionId == 0 || user.SessionId != r.SessionId)
            {
                return "ERROR EXPIREDSESSION";
            }
            Refresh(user);
            return null;
        }

        public User CreateUser(string deviceUid, string nickname)
        {
            DateTime now = Now;
            var user = new User
            {
                UserId = NextUserId++,
                DeviceUid = deviceUid ?? string.Empty,
                Nickname = nickname,
                Coin = Settings.StartCoin,
                Cash = Settings.StartCash,
                Life = Settings.MaxLife,
                MaxLife = Settings.MaxLife,
                LifeTime = now.ToBinary(),
                ScoreWeek = CurrentWeek,
                WeekRankCheckedWeek = CurrentWeek,
                CurrentPet = Settings.StartPet.PetNum,
            };
            user.PictureUrl = Url.Length == 0 ? string.Empty : Url + FriendHandlers.PhotoPath + user.UserId + ".png";
            AddPet(user, Settings.StartPet.PetNum);
            Users.Add(user);
            return user;
        }

        public Pet AddPet(User user, int petNum)
        {
            Pet start = Settings.StartPet;
            var pet = new Pet
            {
                PetId = NextPetId++,
                PetNum = petNum,
                Joy = start.Joy,
                Setiety = start.Setiety,
                Health = start.Health,
                Clean = start.Clean,
                Awake = start.Awake,
                LastUpdateTime = Now.ToBinary(),
            };
            user.Pets.Add(pet);
            return pet;
        }

        public Message AddMessage(User to, User from, int type, int info, string text)
        {
            var message = new Message
            {
                MsgId = NextMessageId++,
                From = from == null ? 0 : from.UserId,
                FromName = from == null ? string.Empty : from.Nickname,
                To = to.UserId,
                Type = type,
                Info = info,
                Text = text ?? string.Empty,
            };
            to.Messages.Add(message);
            return message;
        }

        public void AddFriend(User user, User friend)
        {
            if (friend != null && friend.UserId != user.UserId && !user.Friends.Contains(friend.UserId))
            {
                user.Friends.Add(friend.UserId);
            }
        }

        public void BeginSession(User user)
        {
            DateTime now = Now;
            Refresh(user);
            if (user.LastLoginTime.Date < now.Date)
            {
                bool consecutive = user.LastLoginTime.Date == now.Date.AddDays(-1);
                user.DayCount = consecutive ? user.DayCount % Settings.DailyRewardDays + 1 : 1;
                if (user.LastLoginTime != default(DateTime))
                {
                    int reward = Settings.DailyRewards[user.DayCount - 1];
                    if (user.DayCount % Settings.DailyCashEvery == 0)
                    {
                        user.Cash += reward;
                    }
                    else
                    {
                        user.Coin += reward;
                    }
                }
            }
            if (user.DailyMission == null || user.DailyMission.Date.Date != now.Date)
            {
                user.DailyMission = new DailyMission
                {
                    MissionId = now.DayOfYear % Settings.DailyMissionCount + 1,
                    Date = now.Date,
                };
            }
            user.LastLoginTime = now;
            user.SessionId = NextSessionId++;
            user.SessionBest = 0;
        }

        public void Refresh(User user)
        {
            int week = CurrentWeek;
            if (user.ScoreWeek != week)
            {
                user.LastWeekScore = user.ScoreWeek == week - 1 ? user.WeekScore : 0;
                user.WeekScore = 0;
                user.ScoreWeek = week;
            }
            if (user.Life < user.MaxLife)
            {
                DateTime since = DateTime.FromBinary(user.LifeTime);
                int respawned = (int)((Now - since).TotalMinutes / Settings.LifeRespawnMinutes);
                respawned = Math.Min(respawned, user.MaxLife - user.Life);
                if (respawned > 0)
                {
                    user.Life += respawned;
                    user.LifeTime = since.AddMinutes(Settings.LifeRespawnMinutes * respawned).ToBinary();
                }
            }
        }

        public List<User> Ranking()
        {
            foreach (User user in Users)
            {
                Refresh(user);
            }
            return Users.OrderByDescending(u => u.Score).ThenBy(u => u.UserId).ToList();
        }

        public int RankOf(User user)
        {
            return Ranking().IndexOf(user) + 1;
        }
    }
}
