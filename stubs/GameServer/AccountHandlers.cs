// Stand-in for the DalleRix game server: the account/... paths (guest check, log-in, account creation, push, messages, friends).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class AccountHandlers
    {
        static readonly char[] ListSeparators = { ',', ';', '\n', '\r' };

        readonly ServerState State;

        public AccountHandlers(ServerState state)
        {
            State = state;
        }

        public string Guest(Request r)
        {
            string digits = Digits(State.Settings.ClientVersion);
            return Answers.Json(new Dictionary<string, object>
            {
                ["guestok"] = State.Settings.GuestOk,
                ["versionchk"] = digits.Length == 0 ? 0 : int.Parse(digits),
            });
        }

        public string LogInIdChk(Request r)
        {
            string id = r["id"];
            User user = State.FindByLoginId(id);
            if (user == null)
            {
                if (id.Length > 0)
                {
                    State.PendingPasswords[id] = r["pass"];
                }
                return Answers.Json(new Dictionary<string, object> { ["loginchk"] = 0 });
            }
            if (user.Password != r["pass"])
            {
                return "ERROR LogInIDorPss";
            }
            return Answers.Json(new Dictionary<string, object> { ["loginchk"] = 1 });
        }

        public string LogIn(Request r)
        {
            User user = State.FindByDevice(r.DeviceUid);
            if (user == null)
            {
                return "ERROR USERINFONOTFOUND";
            }
            if (user.Blocked)
            {
                return "ERROR BLOCKUSER";
            }
            user.AccessToken = r["accesstoken"];
            user.Platform = r["platform"];
            user.ClientVersion = r["version"];
            if (r["pictureurl"].Length > 0)
            {
                user.PictureUrl = r["pictureurl"];
            }
            State.BeginSession(user);
            return Answers.Json(Answers.LogIn(user, State));
        }

        public string Create(Request r)
        {
            if (r.DeviceUid.Length == 0)
            {
                return "ERROR NODEVICEUID";
            }
            if (State.FindByDevice(r.DeviceUid) != null)
            {
                return "ERROR ALREADYUSER";
            }
            return CreateUser(r, r.DeviceUid, string.Empty, string.Empty);
        }

        public string CreateWithIdPass(Request r)
        {
            string id = r["id"];
            if (id.Length == 0 || State.FindByLoginId(id) != null)
            {
                return "ERROR LogInIDorPss";
            }
            string pass = r["pass"];
            if (pass.Length == 0 && State.PendingPasswords.TryGetValue(id, out string pending))
            {
                pass = pending;
            }
            string answer = CreateUser(r, r.DeviceUid.Length > 0 ? r.DeviceUid : id, id, pass);
            if (!answer.StartsWith("ERROR"))
            {
                State.PendingPasswords.Remove(id);
            }
            return answer;
        }

        string CreateUser(Request r, string deviceUid, string loginId, string password)
        {
            string nickname = r["nickname"];
            if (nickname.Length > 0 && nickname.Trim().Length == 0)
            {
                return "ERROR FORBIDDEN NICKNAME";
            }
            if (nickname.Any(char.IsWhiteSpace))
            {
                return "ERROR FORBIDDEN GAP";
            }
            if (r["kakaoid"].Length == 0 && nickname.Length > 0 && State.FindByNickname(nickname) != null)
            {
                return "ERROR NICKNAME DUPLICATION";
            }
            User user = State.CreateUser(deviceUid, nickname);
            user.LoginId = loginId;
            user.Password = password;
            user.Phone = r["phone"];
            if (r["pictureurl"].Length > 0)
            {
                user.PictureUrl = r["pictureurl"];
            }
            user.KakaoId = r["kakaoid"];
            State.BeginSession(user);
            return Answers.Json(Answers.LogIn(user, State));
        }

        public string SetPush(Request r, User user)
        {
            user.DeviceToken = r["devicetoken"];
            user.Notification = r.Bool("notification");
            return user.DeviceToken;
        }

        public string MsgList(Request r, User user)
        {
            return Answers.Json(new Dictionary<string, object> { ["msgs"] = user.Messages.Select(Answers.Message).ToList() });
        }

        public string GetFriends(Request r, User user)
        {
            foreach (string phone in SplitList(r["phonelist"]).Select(Digits).Where(p => p.Length > 0))
            {
                foreach (User match in State.Users.Where(u => Digits(u.Phone) == phone))
                {
                    State.AddFriend(user, match);
                }
            }
            return FriendListAnswer(user);
        }

        public string GetKakaoFriends(Request r, User user)
        {
            foreach (string kakaoId in SplitList(r["kakaoidlist"]))
            {
                State.AddFriend(user, State.Users.Find(u => u.KakaoId == kakaoId));
            }
            return FriendListAnswer(user);
        }

        public string RecommendFriend(Request r, User user)
        {
            IEnumerable<User> strangers = State.Users
                .Where(u => u.UserId != user.UserId && !user.Friends.Contains(u.UserId))
                .OrderByDescending(u => u.LastLoginTime)
                .ThenBy(u => u.UserId)
                .Take(State.Settings.RecommendCount);
            return Answers.Json(new Dictionary<string, object> { ["recommendfriendsList"] = Answers.SimpleList(strangers) });
        }

        string FriendListAnswer(User user)
        {
            return Answers.Json(new Dictionary<string, object>
            {
                ["friendList"] = Answers.SimpleList(State.FriendsOf(user)),
                ["rankingList"] = Answers.SimpleList(State.Ranking().Take(State.Settings.RankingSize)),
            });
        }

        static string Digits(string text)
        {
            return new string(text.Where(char.IsDigit).ToArray());
        }

        static IEnumerable<string> SplitList(string list)
        {
            return list.Split(ListSeparators, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }
    }
}
