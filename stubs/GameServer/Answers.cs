// Stand-in for the DalleRix game server: the JSON objects it answers, named as the game's Response and model classes read them.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
    public static class Answers
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

        public static string Json(object value)
        {
            return JsonSerializer.Serialize(value, Options);
        }

        public static Dictionary<string, object> Simple(User u)
        {
            Pet pet = u.FindPet(u.CurrentPet);
            return new Dictionary<string, object>
            {
                ["userid"] = u.UserId,
                ["nickname"] = u.Nickname,
                ["facebookid"] = u.FacebookId,
                ["phone"] = u.Phone,
                ["pictureurl"] = u.PictureUrl,
                ["kakaoid"] = u.KakaoId,
                ["oh"] = u.Oh,
                ["coupon"] = u.Coupon,
                ["score"] = u.Score,
                ["lastweekScore"] = u.LastWeekScore,
                ["pet"] = u.CurrentPet,
                ["petexp"] = pet == null ? 0 : pet.Exp,
                ["pet_highscore"] = u.PetHighScore,
                ["allowmsg"] = u.AllowMsg,
                ["photomark"] = u.PhotoMark,
            };
        }

        public static Dictionary<string, object> Info(User u, ServerState state)
        {
            Dictionary<string, object> info = Simple(u);
            info["devicetoken"] = u.DeviceToken;
            info["sessionid"] = u.SessionId;
            info["coin"] = u.Coin;
            info["cash"] = u.Cash;
            info["life"] = u.Life;
            info["lifetime"] = u.LifeTime;
            info["maxlife"] = u.MaxLife;
            info["level"] = u.Level;
            info["exp"] = u.Exp;
            info["totalscore"] = u.TotalScore;
            info["stage"] = u.Stage;
            info["upgrade0"] = u.Upgrades[0];
            info["upgrade1"] = u.Upgrades[1];
            info["upgrade2"] = u.Upgrades[2];
            info["ownedpets"] = u.OwnedPets;
            info["familyid"] = u.FamilyId;
            info["weekScore"] = u.WeekScore;
            info["lastlogintime"] = u.LastLoginTime.ToString(DateFormat, CultureInfo.InvariantCulture);
            info["weekrankingCheck"] = u.WeekRankCheckedWeek == state.CurrentWeek ? 1 : 0;
            info["dayCount"] = u.DayCount;
            info["blockuser"] = u.Blocked ? 1 : 0;
            info["invitecount"] = u.InviteCount;
            for (int i = 0; i < u.PeriodItems.Length; i++)
            {
                info["PeriodItem_0" + (i + 1)] = u.PeriodItems[i];
            }
            info["highstage"] = u.HighStage;
            info["highcombo"] = u.HighCombo;
            info["totalChallenge"] = u.TotalChallenge;
            info["friendswithme"] = state.Users.Count(o => o.Friends.Contains(u.UserId));
            info["buycashamount"] = u.BuyCashAmount;
            info["mission"] = u.Mission;
            return info;
        }

        public static Dictionary<string, object> Pet(Pet p)
        {
            return new Dictionary<string, object>
            {
                ["petid"] = p.PetId,
                ["petnum"] = p.PetNum,
                ["joy"] = p.Joy,
                ["setiety"] = p.Setiety,
                ["health"] = p.Health,
                ["clean"] = p.Clean,
                ["awake"] = p.Awake,
                ["sleeping"] = p.Sleeping,
                ["exp"] = p.Exp,
                ["lastupdatetime"] = p.LastUpdateTime,
                ["nowpetcolor"] = p.Color,
            };
        }

        public static Dictionary<string, object> Home(PetHome h)
        {
            return new Dictionary<string, object>
            {
                ["curhomeindex"] = h.CurHomeIndex,
                ["havehomeindexs"] = h.HaveHomeIndexes,
                ["equiphomeitems"] = h.EquipHomeItems,
                ["havehomeitems"] = h.HaveHomeItems,
            };
        }

        public static Dictionary<string, object> Message(Message m)
        {
            return new Dictionary<string, object>
            {
                ["msgid"] = m.MsgId,
                ["from"] = m.From,
                ["fromname"] = m.FromName,
                ["to"] = m.To,
                ["type"] = m.Type,
                ["info"] = m.Info,
                ["message"] = m.Text,
            };
        }

        public static Dictionary<string, object> Notice(Notice n)
        {
            return new Dictionary<string, object>
            {
                ["id"] = n.Id,
                ["title"] = n.Title,
                ["content"] = n.Content,
                ["datetime"] = n.Date.ToBinary(),
            };
        }

        public static Dictionary<string, object> Challenge(Challenge c)
        {
            return new Dictionary<string, object>
            {
                ["id"] = c.Id,
                ["challangeruserid"] = c.ChallengerId,
                ["accepteruserid"] = c.AccepterId,
                ["challangerscore"] = c.ChallengerScore,
                ["accepterscore"] = c.AccepterScore,
                ["challangerviewok"] = c.ChallengerViewOk,
                ["accpterreviewok"] = c.AccepterReviewOk,
                ["createdatetime"] = c.Created.ToString(DateFormat, CultureInfo.InvariantCulture),
            };
        }

        public static List<Dictionary<string, object>> Challenges(User u, ServerState state)
        {
            return state.Challenges.Where(c => c.ChallengerId == u.UserId || c.AccepterId == u.UserId).Select(Challenge).ToList();
        }

        public static Dictionary<string, object> DailyMission(DailyMission d)
        {
            return new Dictionary<string, object>
            {
                ["nDailyMissionID"] = d.MissionId,
                ["datetime"] = d.Date.ToString(DateFormat, CultureInfo.InvariantCulture),
                ["nDailyPoint"] = d.Point,
                ["nDailyPlayCount"] = d.PlayCount,
                ["nDailyPlayWithPetCount"] = d.PlayWithPetCount,
                ["nDailyStageCount"] = d.StageCount,
                ["nDailyCoin"] = d.Coin,
            };
        }

        public static Dictionary<string, object> FamilySimple(Family f, ServerState state)
        {
            List<User> members = f.Members.Select(state.FindById).Where(m => m != null).ToList();
            User master = state.FindById(f.MasterId);
            return new Dictionary<string, object>
            {
                ["familyId"] = f.FamilyId,
                ["familyname"] = f.Name,
                ["masterid"] = f.MasterId,
                ["mastername"] = master == null ? string.Empty : master.Nickname,
                ["membernum"] = members.Count,
                ["rank"] = FamilyRanking(state).IndexOf(f),
                ["score"] = FamilyScore(f, state),
                ["markid"] = f.MarkId,
                ["custommarkurl"] = f.CustomMarkUrl,
            };
        }

        public static Dictionary<string, object> FamilyInfo(Family f, ServerState state)
        {
            Dictionary<string, object> info = FamilySimple(f, state);
            info["members"] = f.Members.Select(state.FindById).Where(m => m != null).Select(m => Info(m, state)).ToList();
            return info;
        }

        public static int FamilyScore(Family f, ServerState state)
        {
            return f.Members.Select(state.FindById).Where(m => m != null).Sum(m => m.WeekScore);
        }

        public static List<Family> FamilyRanking(ServerState state)
        {
            return state.Families.OrderByDescending(f => FamilyScore(f, state)).ThenBy(f => f.FamilyId).ToList();
        }

        public static List<Dictionary<string, object>> SimpleList(IEnumerable<User> users)
        {
            return users.Select(Simple).ToList();
        }

        public static Dictionary<string, object> LogIn(User u, ServerState state)
        {
            var answer = new Dictionary<string, object>
            {
                ["myInfo"] = Info(u, state),
                ["friendList"] = SimpleList(state.FriendsOf(u)),
                ["petList"] = u.Pets.Select(Pet).ToList(),
                ["messageList"] = u.Messages.Select(Message).ToList(),
                ["challangeList"] = Challenges(u, state),
                ["PetHomeList"] = new List<object> { Home(u.Home) },
                ["rank"] = state.RankOf(u),
                ["familyList"] = FamilyRanking(state).Select(f => FamilySimple(f, state)).ToList(),
                ["notices"] = state.Notices.Select(Notice).ToList(),
                ["webviews"] = state.Settings.WebViews,
                ["viewphoneok"] = state.Settings.ViewPhoneOk,
                ["reportok"] = state.Settings.ReportOk,
                ["couponok"] = state.Settings.CouponOk,
                ["couponpageok"] = state.Settings.CouponPageOk,
                ["wechatopen"] = state.Settings.WechatOpen,
            };
            if (u.DailyMission != null)
            {
                answer["dailymissioninfo"] = DailyMission(u.DailyMission);
            }
            Family family = state.FindFamily(u.FamilyId);
            if (family != null)
            {
                answer["familyInfo"] = FamilyInfo(family, state);
            }
            return answer;
        }
    }
}
